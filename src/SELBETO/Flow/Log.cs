/*
 * Leaf node that writes LogContent to the Unity console once on entry and succeeds on that same
 * tick.
 */
using UnityEngine;

namespace SELBETO.Flow
{
	/// <summary>
	/// 打印节点
	/// </summary>
	[NodeClass("Log", NodeClassAttribute.NodeType.Leaf)]
	public class Log : ActionNode
	{
		//打印内容
		[NodeParameter("LogContent")]
		public string LogContent;

		public override void OnEnter()
		{
			base.OnEnter();
			Debug.Log(LogContent);
			nodeState = NodeState.Success;
		}

		public override NodeState OnRun()
		{
			return nodeState;
		}
	}
}
