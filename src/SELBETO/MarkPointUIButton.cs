/*
 * Shows hot points as 2D buttons on a tagged canvas, each tracking a 3D anchor. OnCreate
 * instantiates one UIButton prefab per HotPointInfo under the canvas and stores its world anchor
 * in a list kept index-parallel with the buttons. OnUpdate must then run every frame: it projects
 * each anchor into canvas space through the main camera, or parks the button far off-screen when a
 * ray toward the anchor hits nothing. Clear destroys the buttons and empties both lists.
 */
using SELBETO.Anatomy;
using SELBETO.UI;
using System.Collections.Generic;
using UnityEngine;

namespace SELBETO
{
    public class MarkPointUIButton : MarkPointBase
    {
        private GameObject mCanvasObject;

        private Canvas canvas;

        private Camera mainCam;

        private GameObject markObject;

        /// <summary>
        /// This single result is reused by every raycast in OnUpdate, so only the latest hit is
        /// kept.
        /// </summary>
        private RaycastHit hit;

        private List<GameObject> markObjects = new List<GameObject>();

        private List<Vector3> markObjectPos = new List<Vector3>();

        /// <summary>
        /// Camera.main is read once here. A camera swapped in later is not picked up, and a scene
        /// with no MainCamera-tagged camera leaves this null for OnUpdate.
        /// </summary>
        public MarkPointUIButton(Transform _root, List<HotPointInfo> hotPointInfoList)
            : base(_root, hotPointInfoList)
        {
            mainCam = Camera.main;
        }

        public override void Clear()
        {
            foreach (GameObject item in markObjects)
            {
                Object.Destroy(item);
            }
            markObjectPos.Clear();
            markObjects.Clear();
        }

        public override void OnUpdate()
        {
            // OnCreate fills markObjects and markObjectPos together, so index i refers to the same
            // hot point in both lists.
            for (int i = 0; i < markObjects.Count; i++)
            {
                // Draws only in the Scene view, as a debugging aid.
                Debug.DrawLine(mainCam.transform.position, markObjectPos[i]);
                Vector3 vector = markObjectPos[i] - mainCam.transform.position;
                // The ray has no length limit and counts any collider it reaches, whether in front
                // of the anchor or beyond it. With no collider in that direction, the button is
                // hidden.
                if (Physics.Raycast(mainCam.transform.position, vector.normalized, out hit))
                {
                    if (hit.collider != null)
                    {
                        markObjects[i].transform.localPosition = UIUtil.WorldToUI(canvas, mainCam, markObjectPos[i]);
                    }
                    else
                    {
                        // Setting 99999 on each axis puts the button far outside any normal
                        // canvas, hiding it without deactivating it.
                        markObjects[i].transform.localPosition = new Vector3(99999f, 99999f, 99999f);
                    }
                }
                else
                {
                    markObjects[i].transform.localPosition = new Vector3(99999f, 99999f, 99999f);
                }
            }
        }

        protected override void OnCreate()
        {
            // FindGameObjectWithTag throws if the tag is not defined in the project. If the tag
            // exists but no object carries it, the result is null and no buttons are created,
            // which leaves OnUpdate with nothing to loop over.
            mCanvasObject = GameObject.FindGameObjectWithTag("Hotpointparent");
            Debug.Log(mCanvasObject);
            if (!(mCanvasObject == null))
            {
                canvas = mCanvasObject.GetComponent<Canvas>();
                markObject = Resources.Load<GameObject>("Marepoint/UIButton");
                foreach (HotPointInfo hotPointInfo in hotPointInfos)
                {
                    GameObject gameObject = Object.Instantiate(markObject);
                    UIUtil.AddChildForCanvas(mCanvasObject, gameObject);
                    gameObject.name = hotPointInfo.Id;
                    // The anchor is root's world position plus the raw offset, with root's
                    // rotation and scale not applied. For example, root at (10,0,0) and Position
                    // "(1,2,3)" give (11,2,3).
                    markObjectPos.Add(root.position + StringToVector3(hotPointInfo.Position));
                    markObjects.Add(gameObject);
                }
            }
        }

        /// <summary>
        /// This is the same parser as in MarkPointSphereShot. It strips the parentheses, splits on
        /// commas and reads three invariant-culture floats.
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
