/*
 * Decorator node that stores an ID string and one wrapped MonoBaseNode, and adds no run logic of
 * its own.
 */
using UnityEngine;


namespace SELBETO.Flow
{
    /// <summary>
    /// 辅助节点（逻辑节点）
    /// </summary>
    public class Decorator : MonoBaseNode
    {
        [NodeParameter("DecoratorNodeID")]
        public string DecoratorNodeID;

        [SerializeField]
        public MonoBaseNode Node;
    }

}
