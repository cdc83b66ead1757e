/*
 * Turns pointer events on a model part into selection and dragging. Awake picks the part's role by
 * whether it has a MeshCollider: without one it gets a ParentObjectView, with one a ShowObjectView
 * plus an ObjectTriggerEvent whose events are bound in OnEnable and unbound in OnDisable. OnInit
 * must run after Awake so its lookup finds the view added there, and SetLevel then derives depth
 * from the parent. A left press and release close together with no drag selects the object; a drag
 * moves it at a fixed camera depth and reports the move on release.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace SELBETO
{
    public class ShowObjectController : MonoBehaviour
    {
        /// <summary>
        /// Cached in Awake; Move and the drag handlers rely on it.
        /// </summary>
        private Transform trans;
        private ITriggerEvent objectEvent;
        private IShowObjectView clickObject;
        private bool isMsDown;
        private bool isDrag;
        private Vector3 msDownPos;
        private Vector3 msUpPos;

        private Vector2 msDPos;
        private Vector2 msUPos;

        private Vector3 screenSpace;
        private Vector3 offset;

        public ShowObjectController()
        {

        }

        protected void Awake()
        {
            trans = transform;
            // Without a MeshCollider no trigger event is added, so objectEvent stays null and
            // every binding below is skipped.
            if (gameObject.GetComponent<MeshCollider>() == null)
            {
                ParentObjectView obj= gameObject.AddComponent<ParentObjectView>();
            }
            else
            {
                ShowObjectView obj = gameObject.AddComponent<ShowObjectView>();
            }

            if (gameObject.GetComponent<MeshCollider>() != null)
            {
                objectEvent = gameObject.AddComponent<ObjectTriggerEvent>();
            }

        }

        public void OnInit(string _id,string _name)
        {
            // Every pointer handler reads clickObject, so this OnInit must have run first.
            clickObject = GetComponent<IShowObjectView>();
            clickObject.ID = _id;
            clickObject.Name = _name;
        }

        public void OnInit(ModelData _md)
        {

            clickObject = GetComponent<IShowObjectView>();
            clickObject.ID = _md.ID;
            clickObject.Index = _md.Index;
            clickObject.Name = _md.Name;

        }

        /// <summary>
        /// With a parent view at Level 2 this object gets Level 3; with no parent or no parent
        /// view, Level keeps its value, so parents need their Level set first.
        /// </summary>
        public void SetLevel()
        {
            if (transform.parent== null)
            {
                return;
            }
            if (transform.parent.GetComponent<IShowObjectView>() == null)
            {
                return;
            }
            clickObject.Level = transform.parent.GetComponent<IShowObjectView>().Level + 1;

        }

        public void SetLevel(ShowObjectController _parent)
        {
            if (_parent == null)
            {
                return;
            }
            if (_parent.clickObject == null)
            {
                return;
            }
            clickObject.Level = _parent.clickObject.Level + 1;

        }

        /// <summary>
        /// Handlers are removed again in OnDisable, so toggling the object does not bind them
        /// twice.
        /// </summary>
        private void OnEnable()
        {
            if (objectEvent == null)
            {
                return;
            }
            objectEvent.OnClick += Click;
            objectEvent.OnClickDown += ClickDown;
            objectEvent.OnClickUp += ClickUp;
            objectEvent.OnOver += OnOver;
            objectEvent.OnExit += OnExit;
            objectEvent.OnDragHandle += OnDrag;
            objectEvent.OnBeginDragHandle += OnBeginDrag;
            objectEvent.OnEndDragHandle += OnEndDrag;
        }

        private void OnDisable()
        {
            if (objectEvent == null)
            {
                return;
            }
            objectEvent.OnClick -= Click;
            objectEvent.OnClickDown -= ClickDown;
            objectEvent.OnClickUp -= ClickUp;
            objectEvent.OnOver -= OnOver;
            objectEvent.OnExit -= OnExit;
            objectEvent.OnDragHandle -= OnDrag;
            objectEvent.OnBeginDragHandle -= OnBeginDrag;
            objectEvent.OnEndDragHandle -= OnEndDrag;
        }

        private void OnDestroy()
        {
            if (objectEvent == null)
            {
                return;
            }
            objectEvent.OnClick -= Click;
            objectEvent.OnClickDown -= ClickDown;
            objectEvent.OnClickUp -= ClickUp;
            objectEvent.OnOver -= OnOver;
            objectEvent.OnExit -= OnExit;
        }

        private void Click(object _eventData = null)
        {

        }

        /// <summary>
        /// The press position is stored even when dragging is off, because ClickUp needs it for the
        /// click test.
        /// </summary>
        private void ClickDown(object eventData = null)
        {
            PointerEventData eventData_1 = eventData as PointerEventData;
            if (eventData_1.button == PointerEventData.InputButton.Left)
            {
                msDPos = eventData_1.position;


                if (!clickObject.IsDragEnable)
                {
                    return;
                }
                isMsDown = true;
                ManagerCenter.Dispatch(CmdConst.CMD_UI, ActionConst.HIDE, null);
                msDownPos = trans.position;
            }
        }

        private void ClickUp(object eventData = null)
        {
            PointerEventData eventData_1 = eventData as PointerEventData;
            if (eventData_1.button == PointerEventData.InputButton.Left)
            {
                msUPos = eventData_1.position;
                // Press at (100,100) and release at (103,104) is 5 pixels apart and counts as a
                // click; this test runs before the drag check so fixed objects can still be
                // selected.
                if (Vector2.Distance(msUPos, msDPos) < 10 && !isDrag)
                {
                    ShowObjectManager.Instance.SelectObject(clickObject.SceneObject.ObjectID);
                }


                if (!clickObject.IsDragEnable)
                {
                    return;
                }
                // Restores the UI hidden in ClickDown and hands the start and end world positions
                // to ShowObjectManager.MoveObject.
                isMsDown = false;
                ManagerCenter.Dispatch(CmdConst.CMD_UI, ActionConst.SHOW, null);
                msUpPos = trans.position;
                ShowObjectManager.Instance.MoveObject(trans, msDownPos, msUpPos);
            }

        }

        private void OnOver(object eventData = null)
        {

        }

        private void OnExit(object eventData = null)
        {

        }

        //拖拽处理
        public void Move(Vector3 _data)
        {
            trans.position = _data;
        }



        public void OnDrag(object eventData)
        {
            if (clickObject == null)
            {
                return;
            }
            if (!clickObject.IsDragEnable)
            {
                return;
            }
            PointerEventData eventData_1 = eventData as PointerEventData;
            if (eventData_1.button == PointerEventData.InputButton.Left)
            {
                // Uses the depth captured in OnBeginDrag so the object keeps its distance from the
                // camera; adding offset keeps the grab point under the pointer.
                Vector3 curScreenSpace = new Vector3(eventData_1.position.x, eventData_1.position.y, screenSpace.z);
                Vector3 curPosition = CameraManage.Instance.CurrentCamera.ScreenToWorldPoint(curScreenSpace) + offset;

                Move(curPosition);
            }
        }

        public void OnBeginDrag(object eventData)
        {
            if (clickObject == null)
            {
                return;
            }
            if (!clickObject.IsDragEnable)
            {
                return;
            }
            isDrag = true;

            PointerEventData eventData_1 = eventData as PointerEventData;
            // offset is the gap between the object and the world point under the pointer at that
            // depth, so the first OnDrag leaves the object in place.
            screenSpace = CameraManage.Instance.WorldToScreenPoint(trans.position);
            offset = trans.position - CameraManage.Instance.ScreenToWorldPoint(new Vector3(eventData_1.position.x, eventData_1.position.y, screenSpace.z));
        }

        public void OnEndDrag(object eventData)
        {
            // While isDrag is set, ClickUp treats a release as a drag and skips selection.
            isDrag = false;

        }
    }
}
