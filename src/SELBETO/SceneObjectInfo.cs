/*
 * Plain data for a scene object: its ID, name and types, with each type listing attribute names
 * and values. ObjectAttributeValue holds a value and its type name as strings.
 */
using System.Collections.Generic;

namespace SELBETO
{
        public class ObjectAttributeValue
        {
                public string ValueType;
                public string Value;
        }

        public class ObjectTypeInfo
        {
                public string Type;
                public List<string> Attribute;
                public List<object> AttributeValue;

        }
        public class SceneObjectInfo
        {
                public string ID;
                public string Name;
                public List<ObjectTypeInfo> TypeList;
        }
}
