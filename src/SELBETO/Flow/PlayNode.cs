/*
 * Decorator that, with IsWait set, passes its child's OnRun result through on each tick, and
 * otherwise reports Success at once without running the child.
 */
using UnityEngine;

namespace SELBETO.Flow
{
    [NodeClass("PlayNode", NodeClassAttribute.NodeType.Leaf)]
    public class PlayNode : Decorator
    {
        /// <summary>
        /// 是否等待
        /// </summary>
        [NodeParameter("IsWait")]
        public bool IsWait;

        /// <summary>
        /// 运行节点
        /// </summary>
        /// <returns></returns>
        public override NodeState OnRun()
        {
            if (IsWait)
            {
                nodeState = Node.OnRun();
            }
            else
            {
                nodeState = NodeState.Success;
            }
            return nodeState;
        }
    }
}
