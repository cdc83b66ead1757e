using UnityEngine;

namespace SELBETO.Flow
{
    /// <summary>
    /// 设置位置
    /// </summary>
    [NodeClass("SetPosition", NodeClassAttribute.NodeType.Leaf)]
    public class SetPosition : ActionNode
    {
        /// <summary>
        /// 目标对象名字
        /// </summary>
        [NodeParameter("TargetObject")]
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
        /// 是否为局部坐标
        /// </summary>
        [NodeParameter("IsLocal")]
        public bool IsLocal;

        /// <summary>
        /// 目标位置
        /// </summary>
        [NodeParameter("TargetPosition")]
        public Vector3 TargetPosition;

        public SetPosition()
        {
            // Local coordinates are the default when no value is given.
            IsLocal = true;
        }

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
            TargetObject = GetSceneObject(TargetObjectName);
            RelativeObject = GetSceneObject(RelativeObjectName);
            // The target object must be found; when it is missing this only logs, and OnRun can
            // still run. The reference object is optional.
            if (TargetObject == null)
            {
                Debug.LogError(ID + "没有指定对应的对象或者参照物！");
                return;
            }
        }

        public override NodeState OnRun()
        {                   
            // When a reference object exists, the target jumps to its world position and
            // TargetPosition and IsLocal are ignored.
            if (RelativeObject != null)
            {
                TargetObject.transform.position = RelativeObject.transform.position;
            }
            else
            {
                if (IsLocal == false)
                {
                    TargetObject.transform.position = TargetPosition;
                }
                else
                {
                    // localPosition is measured from the target's own parent.
                    TargetObject.transform.localPosition = TargetPosition;
                }
            }
            return NodeState.Success;
        }
    }
}
