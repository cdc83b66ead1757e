/*
 * Action node that finds a legacy Animation component on a named scene object at Awake. With
 * IsWait it reports OnWait while any clip on it is playing and Success once none is; without
 * IsWait it succeeds on the first run. Stopping sets Success.
 */
using UnityEngine;

namespace SELBETO.Flow
{
    public class WaitAnimationCompleted : ActionNode
    {
        [NodeParameter("AnimObjectName")]
        public string AnimObjectName;

        private GameObject AnimObject;

        [HideInInspector]
        public Animation Anim;

        protected override void Awake()
        {
            base.Awake();
            AnimObject = GetSceneObject(AnimObjectName);
            if (AnimObject == null)
            {
                Debug.LogError(ID + ":上级节点未绑定动画对象");
                return;
            }
            Anim = AnimObject.GetComponent<Animation>();
            if (Anim == null)
            {
                Debug.LogError(ID + "没有绑定播放器组件！");
                return;
            }
        }

        public override NodeState OnRun()
        {
            if (IsWait == true)
            {
                // The node never starts playback itself, so a clip started elsewhere must already
                // be running by the first OnRun, otherwise the node succeeds at once.
                if (Anim.isPlaying)
                {
                    nodeState = NodeState.OnWait;
                }
                else
                {
                    nodeState = NodeState.Success;
                }
            }
            else
            {
                nodeState = NodeState.Success;
            }

            return nodeState;
        }
        public override void OnStop()
        {
            base.OnStop();
            nodeState = NodeState.Success;
        }
    }
}
