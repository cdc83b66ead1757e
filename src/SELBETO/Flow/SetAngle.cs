using UnityEngine;

namespace SELBETO.Flow
{
    /// <summary>
    /// 设置角度
    /// 相对位置为可选
    /// </summary>
    [NodeClass("SetAngle", NodeClassAttribute.NodeType.Leaf)]
    public class SetAngle : ActionNode
    {
        /// <summary>
        /// 目标对象名字
        /// </summary>
        [NodeParameter("TargetObjectName")]
        public string TargetObjectName;

        /// <summary>
        /// 目标对象
        /// </summary>
        [HideInInspector]
        public GameObject TargetObject;

        /// <summary>
        /// 目标对象相对位置名字
        /// </summary>
        [NodeParameter("RelativeObjectName")]
        public string RelativeObjectName;

        /// <summary>
        /// 目标对象相对位置
        /// </summary>
        [HideInInspector]
        public GameObject RelativeObject;

        /// <summary>
        /// 旋转角度
        /// </summary>
        [NodeParameter("Angle")]
        public Vector3 Angle;

        protected override void Awake()
        {
            base.Awake();
        }

        /// <summary>
        /// 进入节点
        /// </summary>
        public override void OnEnter()
        {
            base.OnEnter();
            // Both objects are looked up on each entry, so scene changes between runs are picked
            // up.
            TargetObject = GetSceneObject(TargetObjectName);
            RelativeObject = GetSceneObject(RelativeObjectName);
            // The target object is required; when it is missing nothing is rotated.
            if (TargetObject == null)
            {
                Debug.LogError(ID + "没有指定对应的对象或者旋转中心！");
                return;
            }
            // With a relative object Angle is added to the current local rotation; without one
            // Angle is applied as the absolute local rotation.
            if (RelativeObject != null)
            {
                // Adding in Euler space: rotation (0,90,0) plus Angle (0,45,0) gives (0,135,0).
                TargetObject.transform.localEulerAngles = TargetObject.transform.localEulerAngles + Angle;
            }
            else
            {
                TargetObject.transform.localEulerAngles = Angle;
            }
        }

        public override NodeState OnRun()
        {
            return NodeState.Success;
        }
    }
}
