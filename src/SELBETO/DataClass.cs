/*
 * Class-only attributes that pair a name with a Type. The three subclasses add nothing to the
 * base, so when the attributes are read through reflection, only the attribute's own type tells
 * scene, UI and state classes apart.
 */
using System;

namespace SELBETO
{
    //Core
    [AttributeUsage(AttributeTargets.Class)]
    public class CustomClassAttribute:Attribute
    {
        public string ClassName;

        public Type ClassType;

        /// <summary>
        /// 扩展属性类型基类，指引属性类别和属性对象对应的类
        /// </summary>
        public CustomClassAttribute(string name, Type type)
        {
            ClassName = name;

            ClassType = type;
        }
    }


    //Scene
    [AttributeUsage(AttributeTargets.Class)]
    public class CustomSceneClassAttribute : CustomClassAttribute
    {
        public CustomSceneClassAttribute(string name, Type type) : base(name, type)
        {
        }
    }
    //UI
    [AttributeUsage(AttributeTargets.Class)]
    public class CustomUIClassAttribute : CustomClassAttribute
    {
        public CustomUIClassAttribute(string name, Type type) : base(name, type)
        {
        }
    }
    //State
    [AttributeUsage(AttributeTargets.Class)]
    public class CustomStateClassAttribute : CustomClassAttribute
    {
        public CustomStateClassAttribute(string name, Type type) : base(name, type)
        {
        }
    }
}
