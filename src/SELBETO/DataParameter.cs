/*
 * Attributes that attach a display name and a Type to a class, and a display name and a value to a
 * field.
 */
using System;

namespace SELBETO
{
    [AttributeUsage(AttributeTargets.Class)]
    public class CodeClassAttribute : Attribute
    {

        public Type Type;

        public string displayName;

        public CodeClassAttribute(string name,Type _type)
        {
            this.displayName = name;
            Type = _type;
        }
    }


    [AttributeUsage(AttributeTargets.Field)]
    public class CodeParameterAttribute:Attribute
    {
        public readonly string DisplayName;
        public readonly object DisplayValue;

        /// <summary>
        /// Although _value is typed object, attribute arguments must be compile-time constants,
        /// typeof expressions or arrays of those.
        /// </summary>
        public CodeParameterAttribute(string _name, object _value)
        {
            DisplayName = _name;
            DisplayValue = _value;
        }
    }
}
