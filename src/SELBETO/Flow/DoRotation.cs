/*
 * Leaf node that tweens an object's world rotation with DOTween, toward either the target object's
 * world Euler angles or TargetAngle when no target is set. Both objects are looked up by name
 * through the node manager in Awake. With IsWait the node stays Executing until the completion
 * callback sets Success; otherwise OnRun reports Success on the first tick.
 */
using DG.Tweening;
using UnityEngine;

namespace SELBETO.Flow
{
    /// <summary>
    /// 旋转对象
    /// </summary>
    public class DoRotation : ActionNode
    {
        //要移动的对象名字
        [NodeParameter("RotateObjectName")]
        public string RotateObjectName;

        //目标对象名字
        [NodeParameter("TargetObjectName")]
        public string TargetObjectName;

        //要移动的对象
        [HideInInspector]
        public GameObject RotateObject;

        //目标角度
        [NodeParameter("TargetAngle")]
        public Vector3 TargetAngle;

        //目标对象
        [HideInInspector]
        public GameObject TargetObject;

        //持续时间
        [NodeParameter("Duration")]
        public float Duration = 2;

        //动画运行类型
        [NodeParameter("EaseType")]
        public DG.Tweening.Ease EaseType = DG.Tweening.Ease.Linear;

        protected override void Awake()
        {
            base.Awake();
            RotateObject = GetSceneObject(RotateObjectName);
            TargetObject = GetSceneObject(TargetObjectName);
        }

        public override void OnEnter()
        {
            base.OnEnter();
            // Set before any tween starts, so in wait mode the node only leaves Executing through
            // the OnComplete callback.
            nodeState = NodeState.Executing;
            if (TargetObject != null)
            {
                if (IsWait)
                {
                    // DORotate sets world rotation and the goal here is the target's world angles.
                    RotateObject.transform.DORotate(TargetObject.transform.eulerAngles, Duration).SetEase(EaseType).OnComplete(() => { nodeState = NodeState.Success; });
                }
                else
                {
                    // Completion is not tracked in this branch, so the rotation can keep playing
                    // after the node has already succeeded.
                    Tweener t=RotateObject.transform.DORotate(TargetObject.transform.eulerAngles, Duration);
                }

            }
            else
            {
                if (IsWait)
                {
                    // TargetAngle is used here as world Euler angles, while DoLocalRotation
                    // applies the same field as local angles.
                    RotateObject.transform.DORotate(TargetAngle, Duration).SetEase(EaseType).OnComplete(() => { nodeState = NodeState.Success; });
                }
                else
                {
                    Tweener t=RotateObject.transform.DORotate(TargetAngle, Duration);
                }
            }
        }

        public override NodeState OnRun()
        {
            if (!IsWait)
                nodeState = NodeState.Success;
            return nodeState;
        }

        public override void OnStop()
        {
            base.OnStop();
            // Kills every tween on this transform, then forces Success so that a stopped node
            // never reads as Executing.
            RotateObject.transform.DOKill();
            nodeState = NodeState.Success;
        }
    }
}
