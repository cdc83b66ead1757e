/*
 * Condition node that registers itself with NodeManager as the listener for NodeMessageCode at
 * Awake and removes that registration when disabled. Excute forwards incoming data to Check, where
 * a null payload sets isSuccess, so the inherited OnRun turns Success on the next tick. OnStop
 * also clears the entered, running and exited flags.
 */
using UnityEngine;

namespace SELBETO.Flow
{
    /// <summary>
    /// 等待消息节点
    /// </summary>
    [NodeClass("WaitMessageNode", NodeClassAttribute.NodeType.Leaf)]
    public class WaitMessageNode : MessageNodeBase,IMessageNode
    {
        protected override void Awake()
        {
            base.Awake();
            Bind(NodeMessageCode);
        }

        /// <summary>
        /// 实现IMessageNode绑定接口
        /// </summary>
        protected void Bind(string _code)
        {
            // A blank or NONE code only triggers a warning; the listener is still registered under
            // that code.
            if (string.IsNullOrEmpty(_code) || _code.ToUpper() == "NONE")
            {
                Debug.LogWarning(gameObject.name + ":未选择等待的消息报名号！");
            }
            MonoSingleton<NodeManager>.Instance.RegistListener(_code, this);
        }

        /// <summary>
        /// 显隐时触发
        /// </summary>
        private void OnDisable()
        {
            UnBind();
        }

        /// <summary>
        /// 实行IMessageNode解除绑定接口
        /// </summary>
        protected void UnBind()
        {
            MonoSingleton<NodeManager>.Instance.RemoveListener(NodeMessageCode);
        }

        /// <summary>
        /// 因为会有字符串等待的节点，所以设置些virtual函数走分离的逻辑
        /// </summary>
        /// <param name="_data"></param>
        public override void Check(object _data = null)
        {
            base.Check();
            // Only a null payload counts as a match here. A flag set before entry has no lasting
            // effect, because Condition.OnEnter clears isSuccess.
            if (_data == null)
            {
                isSuccess = true;
            }
        }

        /// <summary>
        /// 此方法不能删，行为树通过此函数进行节点的计算
        /// </summary>
        /// <param name="_data"></param>
        public virtual void Excute(object _data = null)
        {
            Check(_data);
        }

        public override void OnStop()
        {
            base.OnStop();
            isOnRun = isOnEnter = isOnExit = false;
        }
    }
}
