/*
 * Lets the user drag a model piece with the left mouse button and reports each finished move to
 * the anatomy operation. Awake adds a trigger-event component when the object has a MeshCollider,
 * and OnEnable, OnDisable and OnDestroy attach and detach the three drag handlers on it.
 * OnBeginDrag records the object's screen depth and its offset from the point under the pointer,
 * OnDrag keeps the object under the pointer at that depth, and OnEndDrag passes the start and end
 * positions to MoveObject. Every handler first reads EnableDrag from the operation, so the
 * operation must be assigned before any drag event arrives.
 */
using UnityEngine;

using UnityEngine.EventSystems;
using DG.Tweening;
using LuaInterface;
using UnityEngine.Rendering;

namespace SELBETO.Anatomy
{
    /// <summary>
    /// 解剖数据控制器
    /// </summary>
    public class AnatomyModelController : MonoBehaviour
    {
        /// <summary>
        /// Must be set through the AnatomyOperation property before dragging; each drag handler
        /// reads EnableDrag from it.
        /// </summary>
        AnatomyOperation mAnatomyOperation;//解剖数据管理器
        protected Transform trans;//对象trans;
        protected ITriggerEvent objectEvent;//当前对象的触发事件
        /// <summary>
        /// Set true in OnBeginDrag and false in OnEndDrag; no other code in this class reads it.
        /// </summary>
        protected bool isDrag;//当前是否拖拽
        //射线检测的事件
        protected Vector2 msDPos;
        protected Vector2 msUPos;
        /// <summary>
        /// Screen position of the object taken at drag start; its z, the depth from the camera, is
        /// reused for every pointer conversion so the object stays in the same depth plane while
        /// dragged.
        /// </summary>
        private Vector3 screenSpace;
        /// <summary>
        /// World-space gap between the object and the pointer's world point at drag start. For
        /// example, an object at (1,0,5) with the pointer mapping to (0.8,0.1,5) gives
        /// (0.2,-0.1,0), so the object keeps its grab point instead of jumping to centre on the
        /// cursor.
        /// </summary>
        private Vector3 offset;
        /// <summary>
        /// Position at drag start, compared with endPosition in OnEndDrag.
        /// </summary>
        private Vector3 startPosition;
        private Vector3 endPosition;
        public AnatomyOperation AnatomyOperation
        {
            get { return mAnatomyOperation; }
            set { mAnatomyOperation = value; }
        }
        protected virtual void Awake()
        {
            trans = transform;
            // The trigger event only exists on objects with a MeshCollider; without one
            // objectEvent stays null and the subscriptions in OnEnable and OnDisable are skipped.
            if (gameObject.GetComponent<MeshCollider>() != null)
            {
                this.objectEvent = gameObject.AddComponent<ObjectTriggerEvent>();
            }

        }
        protected void OnEnable()
        {
            if (objectEvent == null) return;
            objectEvent.OnDragHandle += OnDrag;
            objectEvent.OnBeginDragHandle += OnBeginDrag;
            objectEvent.OnEndDragHandle += OnEndDrag;
        }
        protected void OnDisable()
        {
            if (objectEvent == null) return;
            objectEvent.OnDragHandle -= OnDrag;
            objectEvent.OnBeginDragHandle -= OnBeginDrag;
            objectEvent.OnEndDragHandle -= OnEndDrag;
        }
        protected void OnDestroy()
        {
            if (objectEvent == null) return;
            objectEvent.OnDragHandle -= OnDrag;
            objectEvent.OnBeginDragHandle -= OnBeginDrag;
            objectEvent.OnEndDragHandle -= OnEndDrag;
        }
        /// <summary>
        /// 根据lun数据移动
        /// </summary>
        /// <param name="_data"></param>
        public void Move(Vector3 _data)
        {
            // Input is scaled by 0.01 when it is applied.
            trans.position = _data * 0.01f;
        }
        /// <summary>
        /// 拖拽中
        /// </summary>
        /// <param name="eventData"></param>
        public void OnDrag(object eventData)
        {
            if (!mAnatomyOperation.EnableDrag)
            {
                return;
            }
            // The payload is expected to be a PointerEventData; only left-button drags move the
            // object.
            PointerEventData pointerEventData = eventData as PointerEventData;
            if (pointerEventData.button == PointerEventData.InputButton.Left)
            {

                // Takes the new pointer x and y but keeps the depth saved at drag start.
                Vector3 curScreenSpace = new Vector3(pointerEventData.position.x, pointerEventData.position.y, screenSpace.z);
                // Adding the saved offset back keeps the same point of the object under the
                // pointer for the whole drag.
                Vector3 curPosition = CameraManage.Instance.CurrentCamera.ScreenToWorldPoint(curScreenSpace) + offset;
                trans.position = curPosition;
            }


        }
        /// <summary>
        ///开始拖拽
        /// </summary>
        /// <param name="eventData"></param>
        public void OnBeginDrag(object eventData)
        {
            if (!mAnatomyOperation.EnableDrag)
            {
                return;
            }
            isDrag = true;
            PointerEventData pointerEventData = eventData as PointerEventData;
            // Must run before the offset line, which uses this z to convert the pointer position.
            screenSpace = CameraManage.Instance.WorldToScreenPoint(trans.position);
            offset = trans.position - (CameraManage.Instance.ScreenToWorldPoint(new Vector3(pointerEventData.position.x, pointerEventData.position.y, screenSpace.z)));
            startPosition = trans.position;



        }
        /// <summary>
        ///结束拖拽
        /// </summary>
        /// <param name="eventData"></param>
        public void OnEndDrag(object eventData)
        {
            if (!mAnatomyOperation.EnableDrag)
            {
                return;
            }
            isDrag = false;
            endPosition = trans.position;
            // Only moves longer than 0.3 world units are reported. A drop from (0,0,0) at
            // (0.2,0.2,0) is about 0.28 away and is not reported; at (0.3,0.2,0) it is about 0.36
            // away and is. Either way the object stays where it was dropped.
            if (Vector3.Distance(startPosition, endPosition) > 0.3f)
            {
                mAnatomyOperation.MoveObject(trans, startPosition, endPosition);
            }
        }
    }

}
