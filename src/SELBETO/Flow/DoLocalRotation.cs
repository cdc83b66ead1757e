/*
 * Leaf node that tweens an object's local rotation with DOTween, toward either the target object's
 * local Euler angles or TargetAngle when no target is set. Both objects are looked up by name
 * through the node manager in Awake. With IsWait the node stays Executing until the tween's
 * completion callback sets Success; otherwise OnRun reports Success on the first tick while the
 * tween keeps playing.
 */
using DG.Tweening;
using UnityEngine;


namespace SELBETO.Flow
{
	/// <summary>
	/// 旋转对象
	/// </summary>
	public class DoLocalRotation : ActionNode
	{
		//要移动的对象名字
		[NodeParameter("RotateObjectName")]
		public string RotateObjectName;

		//目标对象名字
		[NodeParameter("TargetObjectName")]
		public string TargetObjectName;

		//要移动的对象
		[UnityEngine.HideInInspector]
		public UnityEngine.GameObject RotateObject;

		//目标角度
		[NodeParameter("TargetAngle")]
		public UnityEngine.Vector3 TargetAngle;

		//目标对象
		[UnityEngine.HideInInspector]
		public UnityEngine.GameObject TargetObject;

		//持续时间
		[NodeParameter("Duration")]
		public float Duration = 2;

		//动画运行类型
		[NodeParameter("EaseType")]
		public DG.Tweening.Ease EaseType = DG.Tweening.Ease.Linear;


		protected override void Awake()
		{
			base.Awake();
			// Every later method uses RotateObject without a null check, so this name must
			// resolve.
			RotateObject = GetSceneObject(RotateObjectName);
			TargetObject = GetSceneObject(TargetObjectName);
		}
		public override void OnEnter()
		{
			base.OnEnter();
			// In wait mode the completion callback is the only path from here to Success.
			nodeState = NodeState.Executing;
			if (TargetObject != null)
			{
				if (IsWait)
				{
					RotateObject.transform.DOLocalRotate(TargetObject.transform.localEulerAngles, Duration).SetEase(EaseType).OnComplete(() => { nodeState = NodeState.Success; });
				}
				else
				{
					RotateObject.transform.DOLocalRotate(TargetObject.transform.localEulerAngles, Duration);
				}

			}
			else
			{
				if (IsWait)
				{
					RotateObject.transform.DOLocalRotate(TargetAngle, Duration).SetEase(EaseType).OnComplete(() => { nodeState = NodeState.Success; });
				}
				else
				{
					RotateObject.transform.DOLocalRotate(TargetAngle, Duration);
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
			// DOKill stops every tween on this transform, not only the one this node started, and
			// the node is then forced to Success.
			RotateObject.transform.DOKill();
			nodeState = NodeState.Success;
		}
	}
}
