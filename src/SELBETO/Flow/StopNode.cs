using UnityEngine;

namespace SELBETO.Flow
{
    /// <summary>
    /// 停止装饰节点
    /// 当链接装饰节点时，停止链接节点所有动作节点
    /// </summary>
    public class StopNode : Decorator
    {
        /// <summary>
        /// 运行节点
        /// </summary>
        /// <returns></returns>
        public override NodeState OnRun()
        {
            nodeState = NodeState.Success;
            return nodeState;
        }

        /// <summary>
        /// 节点退出
        /// </summary>
        public override void OnExit()
        {
            // Only the direct child is stopped, once, on exit.
            Node.OnStop();
        }
    }
}
