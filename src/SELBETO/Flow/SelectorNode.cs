namespace SELBETO.Flow
{
    /// <summary>
    /// 选择器节点（选择其任意一个子节点执行的节点）
    ///
    /// </summary>
    [NodeClass("SelectorNode", NodeClassAttribute.NodeType.Composite)]
	public class SelectorNode : CompositeNode
	{
        /// <summary>
        /// Only reset in OnReset; OnRun goes through the children with foreach instead.
        /// </summary>
        private int taskIndex;

        public override NodeState OnRun()
        {
            if (ChildNodeList == null || ChildNodeList.Count <= 0)
            {
	            // An empty selector fails without changing nodeState.
	            return NodeState.Failure;
            }

            // Stops at the first child that succeeds; children after it are not ticked that frame.
            bool allFailed = true;
            foreach (IBaseNode  node in ChildNodeList)
            {
				NodeState childState = node.Tick();
				if (childState != NodeState.Failure)
				{
					allFailed = false;
				}
				if (childState == NodeState.Success)
				{
					nodeState= NodeState.Success;
					break;
				}
            }

            // If every child fails, Failure is returned; if none succeeds otherwise, the previous
            // nodeState is returned, which Tick set to Executing.
            if (allFailed)
            {
                nodeState = NodeState.Failure;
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
