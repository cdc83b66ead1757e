/*
 * Selector variant whose Awake skips the base setup and uses PCNode as its only child; VRNode is
 * never added.
 */
using UnityEngine;

namespace SELBETO.Flow
{
    /// <summary>
    /// 选择器节点（选择其任意一个子节点执行的节点）
    ///
    /// </summary>
    [NodeClass("VRPCSelectorNode", NodeClassAttribute.NodeType.Composite)]
	public class VRPCSelectorNode : SelectorNode
	{
		public MonoBaseNode VRNode;

		public MonoBaseNode PCNode;

		protected override void Awake()
		{
			SetNodeName();

			ChildNodeList.Add(PCNode);
		}
	}
}
