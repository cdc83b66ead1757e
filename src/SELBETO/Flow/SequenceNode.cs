/*
 * Composite node that ticks its children in order on each tick and stops at the first one that
 * does not report Success; it succeeds once all children succeed in the same pass.
 */
using System;
using UnityEngine;


namespace SELBETO.Flow
{
	/// <summary>
	/// 序列节点（逐个执行目标节点）
	/// </summary>
	[NodeClass("SequenceNode", NodeClassAttribute.NodeType.Composite)]
	public class SequenceNode : CompositeNode
	{
		private int taskIndex = 0;//当前执行子节点的下标


		public override NodeState OnRun()
		{
			nodeState = NodeState.Executing;
			taskIndex = 0;
			while (taskIndex < ChildNodeList.Count)
			{
				if (ChildNodeList[taskIndex].Tick() != NodeState.Success)
				{
					break;
				}
				taskIndex++;
			}
			//所有的子节点都执行成功了
			if (taskIndex > ChildNodeList.Count - 1)
			{
				// An empty child list also reaches this point, since 0 > -1.
				nodeState = NodeState.Success;
			}

			return nodeState;
		}

		public override void OnReset()
		{
			base.OnReset();
			taskIndex = 0;
		}
	}
}
