/*
 * Attribute that tags a node class with a display name and marks it as a composite, decorator or
 * leaf node.
 */
using System;
namespace SELBETO.Flow
{
    /// <summary>
    /// 节点类别属性
    /// 代表节点的类型，有三大类，控制节点，辅助节点，叶子节点
    /// </summary>
    [AttributeUsage(
        AttributeTargets.Class)
    ]
    public class NodeClassAttribute : Attribute
    {
        public enum NodeType { Composite, Decorator, Leaf }

        public readonly string displayName;
        public readonly NodeType nodeType;

        public NodeClassAttribute(string name, NodeType type)
        {
            displayName = name;
            nodeType = type;
        }
    }
}
