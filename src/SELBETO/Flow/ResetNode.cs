/*
 * Decorator that resets its child and then itself on entry; OnRun only returns the current
 * nodeState and never calls the child's OnRun.
 */
namespace SELBETO.Flow
{
    /// <summary>
    /// 节点重置装饰节点类
    /// </summary>
    public class ResetNode : Decorator
    {
        /// <summary>
        /// 节点进入
        /// </summary>
        public override void OnEnter()
        {
            base.OnEnter();
            //执行一次所有动作节点进入
            if (Node != null)
            {
                Node.OnReset();
            }
            // Its own reset runs after the child's, logging and then deferring to the base reset.
            OnReset();
        }

        /// <summary>
        /// 运行节点
        /// </summary>
        /// <returns></returns>
        public override NodeState OnRun()
        {
            return nodeState;
        }

        public override void OnReset()
        {
            UnityEngine.Debug.Log("重置节点重置方法！");
            base.OnReset();
        }
    }
}
