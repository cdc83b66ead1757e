/*
 * Leaf node that reparents Child under Parent in one tick, places it at the parent's world
 * position plus Offset, sets its local Euler angles to Angle, and reports Success.
 */
namespace SELBETO.Flow
{
	/// <summary>
	/// 绑定对象
	/// </summary>
	[NodeClass("BindObject", NodeClassAttribute.NodeType.Leaf)]
	[System.Obsolete]
	public class BindObject : ActionNode
	{
		//子物体名称
		[UnityEngine.HideInInspector]
		[NodeParameter("ChildName")]
		public string ChildName;

		//子物体
		public UnityEngine.GameObject Child;

		//新父物体的名称
		[UnityEngine.HideInInspector]
		[NodeParameter("ParentName")]
		public string ParentName;

		//新父物体
		public UnityEngine.GameObject Parent;

		//偏移值
		[NodeParameter("Offset")]
		public UnityEngine.Vector3 Offset;

		//欧拉角
		[NodeParameter("Angle")]
		public UnityEngine.Vector3 Angle;

		public override void OnEnter()
		{
			base.OnEnter();
		}

		public override NodeState OnRun()
		{
			Child.transform.SetParent(Parent.transform);
			// Offset is added in world space, so the parent's rotation and scale do not affect it.
			Child.transform.position = Parent.transform.position + Offset;
			Child.transform.localEulerAngles = Angle;
			return NodeState.Success;
		}
	}
}
