/*
 * Event code that SphereController binds to move its object to a Vector3 payload.
 */
using UnityEngine;

namespace SELBETO
{
        public class SphereCommand
        {
                public const string SPHERE_MOVE = "SPHERE_MOVE";
        }
}
