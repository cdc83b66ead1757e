/*
 * Decorator that succeeds immediately and, on exit, stops its child and then a set of action
 * nodes. That set is the assigned actionNodes, or, when the array is empty, every ActionNode under
 * the child whose IsWait is set.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace SELBETO.Flow
{
    /// <summary>
    /// 停止特定动作装饰节点
    /// </summary>
    public class StopSomeNode : Decorator
    {
        /// <summary>
        /// 需要停止的动作节点数组，不设置就全部关闭
        /// </summary>
        public ActionNode[] actionNodes;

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
            Node.OnStop();
            // The collected nodes are written back to actionNodes, so once any are found, later
            // exits reuse them instead of searching again.
            if (actionNodes.Length == 0)
            {
                ActionNode[] an = Node.GetComponentsInChildren<ActionNode>();
                List<ActionNode> TempAn = new List<ActionNode>();
                for (int i = 0; i < an.Length; i++)
                {
                    if (an[i].IsWait == true)
                    {
                        TempAn.Add(an[i]);
                    }
                }
                actionNodes = TempAn.ToArray(); 
            }
            for (int i = 0; i < actionNodes.Length; i++)
            {
                actionNodes[i].IsWait = true;
                actionNodes[i].OnStop();
            }

        }
    }
}
