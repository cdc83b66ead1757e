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
            foreach (IBaseNode  node in ChildNodeList)
            {
				if (node.Tick() == NodeState.Success)
				{
					nodeState= NodeState.Success;
					break;
				}
            }

            // If no child succeeds, the previous nodeState is returned, which Tick set to
            // Executing.
            return nodeState;
        }

		public override void OnReset()
		{
            base.OnReset();
			taskIndex = 0;
		}
	}
}
