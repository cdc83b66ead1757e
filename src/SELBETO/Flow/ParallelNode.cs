namespace SELBETO.Flow
{
	/// <summary>
	/// 并行节点
	///
	/// </summary>
	[NodeClass("ParallelNode", NodeClassAttribute.NodeType.Composite)]
	public class ParallelNode : CompositeNode
	{
		/// <summary>
		/// Set in Awake but never read by OnRun.
		/// </summary>
		private int taskIndex;
		private int failCount;
		private int successCount;


		protected override void Awake()
		{
			base.Awake();
			taskIndex = 0;
		}
		

		public override NodeState OnRun()
		{
			if (ChildNodeList == null || ChildNodeList.Count <= 0)
			{
				nodeState = NodeState.Failure;
				return NodeState.Failure;
			}

			nodeState = NodeState.Executing;
			// Both counters start at the child count and drop per result; e.g. 3 children with 2
			// Success and 1 Executing leave successCount 1, so the node keeps Executing.
			failCount = ChildNodeList.Count;
			successCount = ChildNodeList.Count;

			// Every child is ticked each frame, including finished ones, which repeat their final
			// state.
			foreach (IBaseNode node in ChildNodeList)
			{
				NodeState result = node.Tick();
				if (result == NodeState.Success)
					successCount--;
				else if (result == NodeState.Failure)
					failCount--;
			}

			if (successCount <= 0)
				nodeState = NodeState.Success;
			// Checked after the success test; it wins when every child failed, or when all children
			// finished with a mix of Success and Failure.
			if (failCount <= 0 || (successCount > 0 && successCount + failCount <= ChildNodeList.Count))
				nodeState = NodeState.Failure;

			return nodeState;
		}

		public override void OnReset()
		{
			base.OnReset();
			// Runs after base.OnReset; an empty child list gives 0 here, as base.OnReset returns
			// early for it.
			failCount = ChildNodeList.Count;
			successCount = ChildNodeList.Count;
		}
	}
}
