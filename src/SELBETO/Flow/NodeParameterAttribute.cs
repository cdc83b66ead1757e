/*
 * Attribute that tags a field with a display name string, stored in the read-only displayName
 * field.
 */
using System;
namespace SELBETO.Flow
{
    /// <summary>
    /// 节点参数属性
    /// </summary>
    [AttributeUsage(
        AttributeTargets.Field)
    ]
    public class NodeParameterAttribute : Attribute
    {
        public readonly string displayName;

        public NodeParameterAttribute(string name)
        {
            displayName = name;
        }
    }
}
