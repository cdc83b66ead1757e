/*
 * Condition node that waits until isSuccess is set. Entry, reset and stop all clear the flag, and
 * OnRun reports OnWait until a subclass's Check override sets it, then Success. The base Check
 * itself only logs when the node has not been entered.
 */
namespace SELBETO.Flow
{
    /// <summary>
    /// 条件节点
    /// </summary>
    public class Condition : MonoBaseNode
    {
        /// <summary>
        /// 成功标识
        /// </summary>
        protected bool isSuccess;
        /// <summary>
        /// 检查成功
        /// </summary>
        public virtual void Check(object _data = null)
        {
            // This only logs; the return ends this base method, not an override that called it, so
            // subclasses decide for themselves whether to continue.
            if (isOnEnter == false)
            {
                UnityEngine.Debug.Log("没有进入节点！" + (this.gameObject.name));
                return;
            }
        }

        /// <summary>
        /// 节点进入检查成功标识
        /// </summary>
        public override void OnEnter()
        {
            base.OnEnter();
            isSuccess = false;
        }

        /// <summary>
        /// 运行节点
        /// </summary>
        /// <returns></returns>
        public override NodeState OnRun()
        {
            // Each tick maps the flag to a state: false gives OnWait and true gives Success.
            nodeState = isSuccess == false ? NodeState.OnWait : NodeState.Success;
            return nodeState;
        }

        /// <summary>
        /// 节点重置
        /// </summary>
        public override void OnReset()
        {
            base.OnReset();
            isSuccess = false;
        }

        public override void OnStop()
        {
            isSuccess =false;
            base.OnStop();
        }
    }
}
