/*
 * Marks a method with a string behaviour id, which callers read back from the public id field.
 */
using System;

namespace SELBETO.Flow
{
    /// <summary>
    /// 代码方法描述类
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class MethodAttribute : Attribute
    {
        public readonly string id;
        public MethodAttribute(string behaviorId)
        {
            id = behaviorId;
        }
    }
}
