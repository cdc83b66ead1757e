/*
 * Object control that registers itself, binds SPHERE_MOVE and moves its transform to the Vector3
 * it receives.
 */
using SELBETO;
using UnityEngine;

namespace SELBETO
{
        public class SphereController: ObjectControlBase {


                public override void OnInit()
                {
                        // The base call registers the object before the event is bound.
                        base.OnInit();
                        string[] message = new string[]
                                {
                                        SphereCommand.SPHERE_MOVE
                                };
                        Bind(message);
                }




                /// <summary>
                /// Other event codes are ignored.
                /// </summary>
                public override void Excute(string eventCode, object message)
                {
                        switch (eventCode)
                        {
                                case SphereCommand.SPHERE_MOVE:
                                        // Unboxing needs a boxed Vector3. A null payload throws
                                        // NullReferenceException, and any other type throws
                                        // InvalidCastException.
                                        Vector3 pos = (Vector3)message;
                                        Move(pos);
                                        break;

                                default:
                                        break;
                        }

                }


                public void Move(Vector3 _data)
                {
                        // Position is used as given. A payload of (1, 0, 2) puts the object at (1,
                        // 0, 2).
                        transform.position = _data;
                }

        }
}
