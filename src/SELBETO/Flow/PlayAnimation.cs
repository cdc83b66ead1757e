/*
 * Leaf node that plays a named clip on a legacy Animation component, found by object name in
 * Awake. OnEnter rewinds the clip, applies AnimSpeed and starts it. With IsWait the node stays
 * Executing while the component is playing; otherwise it succeeds on the first tick.
 */
using UnityEngine;


namespace SELBETO.Flow
{
    /// <summary>
    /// 播放动画节点类
    /// </summary>
    [NodeClass("PlayAnimation", NodeClassAttribute.NodeType.Leaf)]
	public class PlayAnimation : ActionNode
	{
		//子物体名称
		[NodeParameter("AnimObjectName")]
		public string AnimObjectName;

		//子物体
		[HideInInspector]
        public GameObject AnimObject;
		[HideInInspector]
		public Animation Animation;

		//动画名称
		[NodeParameter("AnimName")]
		public string AnimName;

		[NodeParameter("AnimSpeed")]
		public float AnimSpeed = 1.0f;
		protected override void Awake()
		{
			base.Awake();
            AnimObject = NodeUtil.FindObject(AnimObjectName);
            if (AnimObject == null)
            {
                Debug.LogError("FindObjectWithReflect：为空");
                return;
            }
            Animation = AnimObject.GetComponent<Animation>();

            if (Animation == null)
            {
                Debug.LogError("找不到组件");
                return;
            }
		}
		/// <summary>
		/// Skips base.OnEnter and any null check, so the object and its component must have been
		/// found in Awake and AnimName must name a clip on that component.
		/// </summary>
		public override void OnEnter()
		{
			Animation[AnimName].speed = AnimSpeed;
			Animation[AnimName].normalizedTime = 0f;
			bool bSeccess = Animation.Play(AnimName);

		}

		public override NodeState OnRun()
		{
			// isPlaying covers every clip on the component, so another clip that is playing also
			// keeps the node Executing.
			if (IsWait)
			{
				//非阻塞，动画节点等动画播放完后返回动画的结果
				if (Animation.isPlaying)
				{
					nodeState = NodeState.Executing;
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

		public override void OnReset()
		{
			base.OnReset();
			// Skipped when Awake found no component, so a reset is allowed even after a failed
			// lookup.
			if (Animation != null)
			{
				Animation[AnimName].normalizedTime = 0f;
				Animation.Stop();
			}
		}

		public override void OnStop()
		{
			base.OnStop();
			if (Animation != null)
			{
				Animation.Stop();
			}
            nodeState = NodeState.Success;
		}
    }
}
