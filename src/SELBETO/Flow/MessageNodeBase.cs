using UnityEngine;

namespace SELBETO.Flow
{
    /// <summary>
    /// 消息节点基类
    /// </summary>
    public class MessageNodeBase : Condition
    {
        /// <summary>
        /// 报名号 设置一个ClassMessageNameAttributePropertiy.cs 不允许修改枚举类型，只给予选择消息报名号
        /// </summary>
        [NodeParameter("EnumNodeMessageCode")]
        public string NodeMessageCode;

        /// <summary>
        ///  菜单下标
        /// </summary>
        [NodeParameter("NodeMessageCodeIndex"), HideInInspector]
        public int NodeMessageCodeIndex;

        /// <summary>
        /// 消息类
        /// </summary>
        [HideInInspector]
        public string NodeMessageClass;

        /// <summary>
        /// 消息类
        /// </summary>
        [NodeParameter("NodeMessageClassIndex"), HideInInspector]
        public int NodeMessageClassIndex;
        
    }
}
