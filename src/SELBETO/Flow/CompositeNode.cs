using System.Collections.Generic;
using UnityEngine;


namespace SELBETO.Flow
{
	/// <summary>
	/// 组合节点（逻辑节点）
	/// </summary>
	public class CompositeNode : MonoBaseNode
	{
		protected List<IBaseNode> ChildNodeList = new List<IBaseNode>();

		/// <summary>
		/// Collects only direct children: GetComponentsInChildren also returns components on this
		/// object and deeper descendants, which the two checks below drop.
		/// </summary>
		public List<IBaseNode> GetChildNodeList()
		{
			List<IBaseNode> childnode_list = new List<IBaseNode>();
			MonoBehaviour[] mono_behaviors = gameObject.GetComponentsInChildren<MonoBehaviour>();
			// Takes the first MonoBehaviour on this object; it is only used to compare
			// GameObjects.
			MonoBehaviour self_mono = gameObject.GetComponent<MonoBehaviour>();
			for (int i = 0; i < mono_behaviors.Length; i++)
			{
				if (mono_behaviors[i].gameObject != self_mono.gameObject)
				{
					if (mono_behaviors[i].transform.parent.gameObject == this.gameObject)
					{
						// A child MonoBehaviour that is not an IBaseNode is skipped, and a
						// child with several node components adds each of them.
						IBaseNode child_node = mono_behaviors[i] as IBaseNode;
						if (child_node != null) childnode_list.Add(child_node);
					}
				}
			}

			return childnode_list;
		}

		/// <summary>
		/// 添加子节点
		/// </summary>
		/// <param name="_node"></param>
		public void AddChild(IBaseNode _node)
		{
			(_node as MonoBehaviour).transform.SetParent(this.transform);
		}

		/// <summary>
		/// 添加子节点列表
		/// </summary>
		/// <param name="_nodes"></param>
		public void AddChild(List<IBaseNode> _nodes)
		{
			foreach (IBaseNode _node in _nodes)
			{
				AddChild(_node);
			}
		}

		protected override void Awake()
		{
			base.Awake();
			// The child list is built once in Awake; children added later with AddChild are not
			// ticked until SetNodeList runs again.
			SetNodeList();
		}

		public override void OnReset()
		{
			// Returns before base.OnReset, so a composite with no children keeps its own flags and
			// state.
			if (ChildNodeList == null || ChildNodeList.Count <= 0) return;
			foreach (IBaseNode node in ChildNodeList)
			{
				node.OnReset();
			}
			base.OnReset();
		}

		public override void OnStop()
		{
			foreach (IBaseNode node in ChildNodeList)
			{
				node.OnStop();
			}
			base.OnStop();
		}

		public override NodeState Tick()
		{
			return base.Tick();
		}
		
		/// <summary>
		/// 设置子节点列表
		/// </summary>
		public void SetNodeList()
		{
			ChildNodeList = GetChildNodeList();
		}
	}
}
