/*
 * Leaf action that rotates a named scene object by Angle over Duration seconds using a DOTween
 * tween. With IsWait, the node stays in OnWait until the tween's OnComplete callback sets Success.
 * Without it, OnRun reports Success on the first tick while the tween keeps running.
 */
using UnityEngine;
using DG.Tweening;

namespace SELBETO.Flow
{
    /// <summary>
    /// 旋转
    /// </summary>
    [NodeClass("Rotate", NodeClassAttribute.NodeType.Leaf)]
    public class Rotate : ActionNode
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
        /// 旋转角度
        /// </summary>
        [NodeParameter("Angle")]
        public Vector3 Angle;

        [NodeParameter("Duration")]
        public float Duration = 0.5f;

        protected override void Awake()
        {
            base.Awake();
            // The target is looked up once at Awake, so it must exist in the scene before the node
            // wakes.
            TargetObject = GetSceneObject(TargetName);
            if (TargetObject == null)
            {
                Debug.LogError(ID + " 场景没有旋转对象！");
                return;
            }
        }

        /// <summary>
        /// 进入节点
        /// </summary>
        public override void OnEnter()
        {
            base.OnEnter();
            if (IsWait)
            {
                nodeState = NodeState.OnWait;
                // WorldAxisAdd adds Angle around the world axes to the current rotation, so
                // repeated entries accumulate: an Angle of (0,90,0) entered twice turns the object
                // 180 degrees about world Y.
                TargetObject.transform.DORotate(Angle, Duration, RotateMode.WorldAxisAdd).OnComplete(() => nodeState = NodeState.Success);
            }
            else
            {
                TargetObject.transform.DORotate(Angle, Duration, RotateMode.WorldAxisAdd);
            }
        }

        /// <summary>
        /// 运行节点
        /// </summary>
        /// <returns></returns>
        public override NodeState OnRun()
        {
            if (IsWait == false)
            {
                nodeState = NodeState.Success;
            }
            return nodeState;
        }
    }
}
