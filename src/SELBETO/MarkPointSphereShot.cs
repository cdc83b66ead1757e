/*
 * Places one 3D marker per hot point. OnCreate instantiates the Marepoint/marker1 prefab for each
 * HotPointInfo, names it after the Id, and parents it under root at the parsed local position,
 * facing the parsed forward vector. The markers never move, so OnUpdate does nothing, and Clear
 * destroys every created marker.
 */
using SELBETO.Anatomy;
using System.Collections.Generic;
using UnityEngine;

namespace SELBETO
{
    public class MarkPointSphereShot : MarkPointBase
    {
        private GameObject markObject;

        /// <summary>
        /// Tracks the created instances so Clear can destroy them. The list is emptied afterwards,
        /// so a second Clear does nothing.
        /// </summary>
        private List<GameObject> markObjects = new List<GameObject>();

        public MarkPointSphereShot(Transform _root, List<HotPointInfo> hotPointInfoList)
            : base(_root, hotPointInfoList)
        {
        }

        public override void Clear()
        {
            foreach (GameObject item in markObjects)
            {
                Object.Destroy(item);
            }
            markObjects.Clear();
        }

        public override void OnUpdate()
        {
        }

        protected override void OnCreate()
        {
            // Resources.Load returns null if the prefab is missing, and Instantiate then throws.
            markObject = Resources.Load<GameObject>("Marepoint/marker1");
            foreach (HotPointInfo hotPointInfo in hotPointInfos)
            {
                GameObject gameObject = Object.Instantiate(markObject);
                gameObject.name = hotPointInfo.Id;
                // Setting parent keeps the world placement, but the localPosition line after it
                // replaces that, so Position is taken relative to root.
                gameObject.transform.parent = root;
                gameObject.transform.localPosition = StringToVector3(hotPointInfo.Position);
                gameObject.transform.forward = StringToVector3(hotPointInfo.Forward);
                markObjects.Add(gameObject);
            }
        }

        /// <summary>
        /// Parses text such as "(1.5, 2, -3)". It strips the parentheses, splits on commas and
        /// reads each part with the invariant culture, so '.' is the decimal mark whatever the
        /// system locale. Fewer than three parts throws IndexOutOfRangeException, and any parts
        /// after the third are ignored.
        /// </summary>
        private Vector3 StringToVector3(string _posStr)
        {
            _posStr = _posStr.Replace("(", "").Replace(")", "");
            string[] array = _posStr.Split(',');
            Vector3 zero = Vector3.zero;
            zero.x = float.Parse(array[0], System.Globalization.CultureInfo.InvariantCulture);
            zero.y = float.Parse(array[1], System.Globalization.CultureInfo.InvariantCulture);
            zero.z = float.Parse(array[2], System.Globalization.CultureInfo.InvariantCulture);
            return zero;
        }
    }
}
