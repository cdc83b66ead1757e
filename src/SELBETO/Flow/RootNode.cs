/*
 * Tree entry component. At Awake it registers RunNode under TreeID with the NodeManager singleton,
 * at Start it asks the manager to begin running, and a reset cascades down to RunNode.
 */
using UnityEngine;

namespace SELBETO.Flow
{
    /// <summary>
    /// 根节点
    /// </summary>
    public class RootNode : MonoBaseNode
    {
        /// <summary>
        /// 行为树ID
        /// </summary>
        public string TreeID;
        /// <summary>
        /// 运行节点
        /// </summary>
        public MonoBaseNode RunNode;

        protected override void Awake()
        {
            MonoSingleton<NodeManager>.Instance.AddNodeTree(TreeID, RunNode);
        }

        void Start()
        {
            MonoSingleton<NodeManager>.Instance.StartRunNode();
        }

        public override void OnReset()
        {
            base.OnReset();
            RunNode.OnReset();
        }
    }
}
