using UnityEngine;

namespace SELBETO.Flow {

    /// <summary>
    /// 行为节点
    /// </summary>
    public class ActionNode : MonoBaseNode
    {
        //是否等待Action执行完成，否则Action执行后立即返回执行结果
        [NodeParameter("EnumNodeMessageCode")]
        public bool IsWait = false;

        /// <summary>
        /// 初始化属性数据
        /// </summary>
        public virtual void SetAttribute()
        { }
    }
}
