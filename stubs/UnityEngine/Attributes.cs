// Stand-in for the Unity attributes the code puts on its fields and classes (inspector and serialization marks).
using System;

namespace UnityEngine
{
    // no usage limit: the code also puts it on classes and enums
    public sealed class SerializeField : Attribute
    {
        public SerializeField() { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
        public HideInInspector() { }
    }
}
