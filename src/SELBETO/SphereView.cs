/*
 * Lets the user drag objects with the mouse by sending their new world position as SPHERE_MOVE
 * through SceneObjctManager. While not dragging, each frame picks the collider under the cursor
 * and records its screen depth and grab offset. Once the mouse is pressed on this object's
 * collider, each frame turns the cursor into a world point at that depth and dispatches it.
 */
using UnityEngine;

namespace SELBETO
{
        public class SphereView : ObjectViewBase
        {



                Camera cam;
                GameObject go;
                Vector3 screenSpace;
                Vector3 offset;
                /// <summary>
                /// Set while the mouse is held, so the picked object and offset stay fixed during
                /// the drag.
                /// </summary>
                bool isDrage;

                bool isMsDown;

                // Use this for initialization
                private void Awake()
                {
                }
                void Start()
                {
                        cam = Camera.main;
                }

                // Update is called once per frame
                void Update()
                {



                        Ray ray = cam.ScreenPointToRay(Input.mousePosition);
                        if (!isDrage)
                        {

                                RaycastHit hit;
                                if (Physics.Raycast(ray, out hit))
                                {
                                        Debug.DrawLine(ray.origin, hit.point);
                                        go = hit.collider.gameObject;
                                        screenSpace = cam.WorldToScreenPoint(go.transform.position);
                                        // The offset keeps the grab point. An object at (1, 0, 5)
                                        // and a cursor mapping to (0.8, 0, 5) give (0.2, 0, 0), so
                                        // a cursor later at (2, 0, 5) sends (2.2, 0, 5).
                                        offset = go.transform.position - cam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y,
                                                screenSpace.z));
                                }
                        }



                        if (isMsDown)
                        {
                                // screenSpace.z is the object's depth from the camera, so the
                                // dragged object stays at that depth.
                                Vector3 curscreenSpace = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenSpace.z);

                                Vector3 curPosition = cam.ScreenToWorldPoint(curscreenSpace) + offset;
                                Dispatch(SphereCommand.SPHERE_MOVE, curPosition);
                                isDrage = true;
                        }
                        else
                        {
                                isDrage = false;
                        }

                }


                private void OnTriggerEnter(Collider other)
                {
                        Debug.Log(other);
                }


                private void OnMouseDown()
                {
                        isMsDown = true;
                }


                private void OnMouseUp()
                {
                        isMsDown = false;
                }

        }
}
