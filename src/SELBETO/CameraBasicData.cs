/*
 * Serializable camera start data: an initial distance of 30 by default, an initial angle and a
 * position, with setters that write each component in place.
 */
using System;
using UnityEngine;

namespace SELBETO
{
    [Serializable]
    public class CameraBasicData
    {
        public float InitDis = 30f;
        public Vector3 InitAngle = Vector3.zero;
        public Vector3 Position = Vector3.zero;

        public void SetAngle(float _x, float _y, float _z = 0)
        {
            InitAngle.x = _x;
            InitAngle.y = _y;
            InitAngle.z = _z;
        }

        public void SetPosition(float _x, float _y, float _z)
        {
            Position.x = _x;
            Position.y = _y;
            Position.z = _z;
        }
    }
}
