/*
 * Leaf node that moves an object in world space with DOTween, toward either a target object's
 * position or TargetPosition. Awake resolves both transforms by name through the node manager; a
 * missing target selects TargetPosition. The private state field carries the result: OnEnter
 * resets it to Executing, and then either the tween's completion callback or, without IsWait,
 * OnEnter itself sets it to Success. OnRun copies it into nodeState on each tick.
 */
using DG.Tweening;
using UnityEngine;


namespace SELBETO.Flow
{
	/// <summary>
	/// 移动对象
	/// </summary>
	[NodeClass("DoMove", NodeClassAttribute.NodeType.Leaf)]
	public class DoMove : ActionNode
	{
		//要移动的对象名字
		[NodeParameter("MoveObjectName")]
		public string MoveObjectName;

		//目标对象名字
		[NodeParameter("TargetObjectName")]
		public string TargetObjectName;

		//要移动的对象
		private Transform MoveObject;

		//参考对象
		private Transform TargetObject;

		//参考对象
		[NodeParameter("TargetPosition")]
		public Vector3 TargetPosition;

		//持续时间
		[NodeParameter("Duration")]
		public float Duration = 2;

		//动画运行类型
		[NodeParameter("EaseType")]
		public DG.Tweening.Ease EaseType = DG.Tweening.Ease.Linear;

        /// <summary>
        /// Written by OnEnter and by the tween callback, and published to nodeState only through
        /// OnRun.
        /// </summary>
        private NodeState state = NodeState.Executing;
		
		protected override void Awake()
		{
			base.Awake();
            // A missing move object name makes GetSceneObject return null, and .transform then throws
            // here in Awake. The target object is optional.
            MoveObject = GetSceneObject(MoveObjectName).transform;
            var target = GetSceneObject(TargetObjectName);
            TargetObject = target != null ? target.transform : null;
		}

		void Start()
		{
		}

		public override void OnEnter()
		{
			base.OnEnter();
			state = NodeState.Executing;
			if (TargetObject != null)
			{
                if (IsWait)
                {
                    // The target position is read once here, so if the target moves during the
                    // tween, the tween still ends at the old spot; false turns off integer
                    // snapping.
                    MoveObject.DOMove(TargetObject.position, Duration, false).SetEase(EaseType).OnComplete(() => { state = NodeState.Success; });
                }
                else
                {
                    MoveObject.DOMove(TargetObject.position, Duration, false).SetEase(EaseType);
                    state = NodeState.Success;
                }

			}
			else
			{
				if (IsWait)
				{
                    MoveObject.DOMove(TargetPosition, Duration, false).SetEase(EaseType).OnComplete(() => { state = NodeState.Success; });
				}
				else
				{
                    MoveObject.DOMove(TargetPosition, Duration, false).SetEase(EaseType);
                    state = NodeState.Success;
				}
			}
			
		}

        public override NodeState OnRun()
        {
            nodeState = state;
            return nodeState;
           
        }

		public override void OnStop()
		{
			base.OnStop();
			// DOKill stops every tween on the moved transform, and the node is then forced to
			// Success.
			MoveObject.DOKill();
			nodeState = NodeState.Success;
		}
	}
}
