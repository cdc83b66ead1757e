/*
 * Leaf action that finds a scene object by name at Awake and, each time it runs, sets that
 * object's active state to IsActive and reports Success at once.
 */
using UnityEngine;

namespace SELBETO.Flow
{
    /// <summary>
    /// 设置显示与隐藏
    /// </summary>
    [NodeClass("SetActive", NodeClassAttribute.NodeType.Leaf)]
    public class SetActive : ActionNode
    {
        /// <summary>
        /// 目标对象名称
        /// </summary>
        [NodeParameter("TargetName")]
        public string TargetName;

        /// <summary>
        /// 目标对象
        /// </summary>
        [HideInInspector]
        public GameObject TargetObject;

        /// <summary>
        /// 目标对象是否激活
        /// </summary>
        [NodeParameter("isActive")]

        public bool IsActive;


        protected override void Awake()
        {
            base.Awake();
            TargetObject = GetSceneObject(TargetName);
            if (TargetObject == null)
            {
                Debug.LogError(ID + " 场景没有显隐对象！");
                return;
            }
        }

        /// <summary>
        /// 进入节点
        /// </summary>
        public override void OnEnter()
        {
            base.OnEnter();
        }

        public override NodeState OnRun()
        {
            // The change happens in OnRun, not OnEnter, so it is applied on every tick the node
            // runs, and the node ends in Success on the same tick.
            TargetObject.SetActive(IsActive);
            return NodeState.Success;
        }
    }
}
