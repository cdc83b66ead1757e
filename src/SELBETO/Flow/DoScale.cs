/*
 * Leaf node that tweens the local scale of an object found by name in Awake to TargetScale over
 * Duration with DOTween. With IsWait it stays Executing until the tween completes; otherwise OnRun
 * reports Success on the first tick.
 */
using DG.Tweening;
using UnityEngine;


namespace SELBETO.Flow
{
    /// <summary>
    /// 缩放对象
    /// </summary>
    public class DoScale : ActionNode
    {
        //目标对象名字
        [NodeParameter("TargetObjectName")]
        public string TargetObjectName;

        //要缩放的对象
        [HideInInspector]
        public GameObject Target;

        //缩放倍数
        [NodeParameter("TargetScale")]
        public Vector3 TargetScale;

        //持续时间
        [NodeParameter("Duration")]
        public float Duration = 2;

        //动画运行类型
        [NodeParameter("EaseType")]
        public DG.Tweening.Ease EaseType = DG.Tweening.Ease.Linear;

        protected override void Awake()
        {
            base.Awake();
            Target = GetSceneObject(TargetObjectName);
        }

        public override void OnEnter()
        {
            base.OnEnter();
            nodeState = NodeState.Executing;
            // When Target is null, no tween starts and no completion callback ever fires.
            if (Target != null)
            {
                if (IsWait)
                {
                    // DOScale sets localScale to TargetScale as absolute values, so (2,2,2) means
                    // a scale of 2, not double the current size.
                    Target.transform.DOScale(TargetScale, Duration).SetEase(EaseType).OnComplete(() => { nodeState = NodeState.Success; });
                }
                else
                {
                    Target.transform.DOScale(TargetScale, Duration);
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
            // The null check lets the node be stopped even when the object was never found.
            if (Target != null)
            {
                Target.transform.DOKill();
            }
            nodeState = NodeState.Success;
        }
    }
}
