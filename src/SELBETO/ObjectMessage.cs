/*
 * Pairs two untyped values in one object, set through the constructor and read as public fields.
 */
using UnityEngine;

namespace SELBETO
{
        public class ObjectMessage
        {

                public object ObjectParm1;
                public object ObjectParm2;

                public ObjectMessage(object _objectParm1, object _objectParm2)
                {
                        ObjectParm1 = _objectParm1;
                        ObjectParm2 = _objectParm2;
                }
        }
}
