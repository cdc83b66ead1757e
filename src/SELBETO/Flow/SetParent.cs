/*
 * Leaf action that reparents a named child under a named parent, both found at Awake. It then
 * places the child and reports Success in a single run.
 */
using UnityEngine;

namespace SELBETO.Flow
{
    /// <summary>
    /// 设置父物体
    /// </summary>
    [NodeClass("SetParent", NodeClassAttribute.NodeType.Leaf)]
    public class SetParent : ActionNode
    {
        /// <summary>
        /// 子物体名称
        /// </summary>
        [NodeParameter("ChildName")]
        public string ChildName;

        /// <summary>
        /// 子物体
        /// </summary>
        [HideInInspector]
        public GameObject Child;

        /// <summary>
        /// 父物体名称
        /// </summary>
        [NodeParameter("ParentName")]
        public string ParentName;

        /// <summary>
        /// 父物体
        /// </summary>
        [HideInInspector]
        public GameObject Parent;

        /// <summary>
        /// 偏移值
        /// </summary>
        [NodeParameter("Offset")]
        public Vector3 Offset;
        /// <summary>
        /// 角度值
        /// </summary>
        [NodeParameter("Angle")]
        public Vector3 Angle;

        protected override void Awake()
        {
            base.Awake();
            Child = GetSceneObject(ChildName);
            Parent = GetSceneObject(ParentName);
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
            // SetParent keeps the child's world position by default, but the next two lines
            // override that. Position becomes the parent's world position plus Offset in world
            // units, and localEulerAngles sets rotation relative to the new parent. Example: with
            // the parent at (2,0,0) and an Offset of (0,1,0), the child lands at (2,1,0).
            Child.transform.SetParent(Parent.transform);
            Child.transform.position = Parent.transform.position + Offset;
            Child.transform.localEulerAngles = Angle;
            return NodeState.Success;
        }
    }
}
