/*
 * Leaf node that sends a message with one or two data values to ManagerCenter for an area code.
 * With IsWait it also passes a callback that sets Success, so the node waits until the receiver
 * invokes it; otherwise it succeeds right after dispatch. OnRun only returns the state set by
 * OnEnter or by that callback.
 */
using System;

namespace SELBETO.Flow
{
    [NodeClass("SendMessageNodeToCenter", NodeClassAttribute.NodeType.Leaf)]
    public class SendMessageToCenter : ActionNode
    {
        [NodeParameter("NodeMessageCodeIndex"), UnityEngine.HideInInspector]
        public int NodeMessageCodeIndex;

        [UnityEngine.SerializeField]
        public string NodeMessageClass;

        [NodeParameter("NodeMessageClassIndex")]
        public int NodeMessageClassIndex;
        [NodeParameter("AreaCode")]
        public AreaCode AreaCode;

        [NodeParameter("EnumNodeMessageCode")]
        public string NodeMessageCode;
        /// <summary>
        /// 发送的数据
        /// </summary>
        [UnityEngine.SerializeField]
        [NodeParameter("MessageData")]
        public SendMessageData Data1;
        public SendMessageData Data2;

        /// <summary>
        /// 等待时调用数据
        /// </summary>
        private Action _action;

        public override void OnEnter()
        {
            // A missing or NONE code returns without dispatching and leaves nodeState unchanged.
            if (string.IsNullOrEmpty(NodeMessageCode) || NodeMessageCode.ToUpper() == "NONE")
            {
                UnityEngine.Debug.LogWarning("请选择消息节点报名号");
                return;
            }


            if (this.IsWait)
            {
                // _action is a multicast delegate that += extends on each entry, so after two
                // entries invoking it runs both handlers; each handler only sets Success.
                _action += () => { nodeState = NodeState.Success; };
                // Data2 decides the payload shape: its value is an empty string when Data2.Value
                // is empty, so a blank Data2 sends the one-value form and a filled one sends both
                // values.
                if (!string.IsNullOrEmpty(Data2.GetDataValue().ToString()))
                {
                    ManagerCenter.Dispatch((int)this.AreaCode, NodeMessageCode, new MessageData<object, object, Action>(Data1.GetDataValue(), Data2.GetDataValue(), _action));
                }
                else
                {
                    ManagerCenter.Dispatch((int)this.AreaCode, NodeMessageCode, new MessageData<object, Action>(Data1.GetDataValue(), _action));
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(Data2.GetDataValue().ToString()))
                {
                    ManagerCenter.Dispatch((int)this.AreaCode, NodeMessageCode, new MessageData<object, object>(Data1.GetDataValue(), Data2.GetDataValue()));
                }
                else
                {
                    ManagerCenter.Dispatch((int)this.AreaCode, NodeMessageCode, new MessageData<object>(Data1.GetDataValue()));
                }
                nodeState = NodeState.Success;
            }
        }

        public override NodeState OnRun()
        {
            return nodeState;
        }
        public override void OnStop()
        {
            base.OnStop();
        }
    }
}
