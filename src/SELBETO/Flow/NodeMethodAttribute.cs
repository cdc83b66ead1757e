/*
 * Attribute that tags a method with a behavior ID string, read back through the public id field.
 */
using System;
namespace SELBETO.Flow
{
    /// <summary>
    /// 节点方法属性
    /// </summary>
    [AttributeUsage(
        AttributeTargets.Method)
    ]
    public class NodeMethodAttribute : Attribute
    {
        public readonly string id;
        public NodeMethodAttribute(string behaviorId)
        {
            id = behaviorId;
        }
    }
}
