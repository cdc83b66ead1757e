/*
 * Leaf node that, on entry, dispatches MessageData under NodeMessageCode through NodeManager and
 * marks itself Success; OnRun only returns that state.
 */
using System;

using UnityEngine;

namespace SELBETO.Flow
{
    /// <summary>
    /// 发送消息节点
    /// </summary>
    [NodeClass("SendMessageNode", NodeClassAttribute.NodeType.Leaf)]
    public class SendMessageNode : MessageNodeBase
    {
        /// <summary>
        /// 发送的数据
        /// </summary>
        public object MessageData;

        public override void OnEnter()
        {
            base.OnEnter();
            // A missing code, or one equal to NONE in any letter case, returns before dispatch and
            // leaves nodeState unchanged.
            if (string.IsNullOrEmpty(NodeMessageCode) || NodeMessageCode.ToUpper() == "NONE")
            {
                Debug.LogWarning("请选择消息节点报名号");
                return;
            }
            MonoSingleton<NodeManager>.Instance.Dispatch(NodeMessageCode, MessageData);
            nodeState = NodeState.Success;
        }

        public override NodeState OnRun()
        {
            return nodeState;
        }
    }
}
