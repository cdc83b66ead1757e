/*
 * Leaf action that fires an Animator trigger on a scene object found by name. With IsWait set, it
 * waits until layer 0 has played a state with the configured name to the end. Awake resolves the
 * object and its Animator once, OnEnter fires the trigger, and OnRun polls.
 */
using UnityEngine;

namespace SELBETO.Flow
{
    /// <summary>
    /// 播放动画
    /// </summary>
    [NodeClass("PlayAnimator", NodeClassAttribute.NodeType.Leaf)]
    public class PlayAnimator : ActionNode
    {
        [NodeParameter("AnimObjectName")]
        public string AnimObjectName;

        [HideInInspector]
        public GameObject AnimObject;

        [HideInInspector]
        public Animator Animator;

        [NodeParameter("AnimStateName")]
        public string AnimStateName;

        [NodeParameter("AnimTriggerName")]
        public string AnimTriggerName;

        private AnimatorStateInfo animatorInfo;

        protected override void Awake()
        {
            base.Awake();
            // The lookups run once at Awake, so the named object and its Animator must already be
            // in the scene then.
            AnimObject = NodeUtil.FindObject(AnimObjectName);
            if (AnimObject == null)
            {
                Debug.LogError("播放动画：场景不存在动画对象！");
                return;
            }
            Animator = AnimObject.GetComponent<Animator>();
            if (Animator == null)
            {
                Debug.LogError("播放动画节点：动画播放器元素为空！");
                return;
            }
        }

        public override void OnEnter()
        {
            Animator.SetTrigger(AnimTriggerName);
        }

        public override NodeState OnRun()
        {
            if (IsWait)
            {
                animatorInfo = Animator.GetCurrentAnimatorStateInfo(0);
                // normalizedTime counts completed loops plus the fraction of the current one, so
                // 1.0 or more means at least one full play; for example, 1.3 passes. Both the time
                // and the state name must match, otherwise nodeState keeps its previous value.
                if (animatorInfo.normalizedTime >= 1.0f)
                {
                    if (animatorInfo.IsName(AnimStateName))
                    {
                        nodeState = NodeState.Success;
                    }
                }
            }
            else
            {
                nodeState = NodeState.Success;
            }
            return nodeState;
        }
        public override void OnReset()
        {
            base.OnReset();
        }
        public override void OnStop()
        {
            base.OnStop();
            // Stopping marks the node Success, and OnRun never sets any other state, so the node
            // stays Success after a stop.
            nodeState = NodeState.Success;
        }
    }
}
