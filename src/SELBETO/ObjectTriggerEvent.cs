/*
 * Forwards Unity EventSystem interface callbacks on this object to settable Action<object>
 * handlers. Unlike the OnMouse-based variant, it passes the event data object itself rather than
 * the GameObject. Each interface method is a plain null-checked relay with no state or timing of
 * its own, so the click, drag and enter/exit rules are those of the EventSystem. The EventSystem
 * calls these only when a raycaster hits this object, such as a GraphicRaycaster for UI or a
 * PhysicsRaycaster for colliders.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;


namespace SELBETO
{
    /// <summary>
    /// 游戏对象的交互事件
    /// </summary>
    public class ObjectTriggerEvent : MonoBehaviour, ITriggerEvent,IPointerClickHandler,IPointerDownHandler,IDragHandler,IPointerEnterHandler,IPointerExitHandler,IPointerUpHandler,IMoveHandler,IBeginDragHandler,IEndDragHandler
    {
        //拖拽响应事件
        private Action<object> mOnDragHandle;
        //结束拖拽响应事件
        private Action<object> mOnEndDragHandle;
        //开始拖拽响应事件
        private Action<object> mOnBeginDragHandle;
        //鼠标按下事件
        private Action<object> mOnClickDown;
        //鼠标弹起事件
        private Action<object> mOnClickUp;
        //鼠标点击事件
        private Action<object> mOnClick;
        //鼠标进入范围事件
        private Action<object> mOnEnter;
        //鼠标退出范围事件
        private Action<object> mOnExit;
        //鼠标悬停事件
        private Action<object> mOnOver;

        /// <summary>
        /// 拖拽事件属性成员
        /// </summary>
        public Action<object> OnDragHandle
        {
            get
            {
                return mOnDragHandle;
            }
            // Assignment overwrites the handler; to keep two subscribers, combine their delegates
            // before assigning or use += on the property.
            set
            {
                this.mOnDragHandle = value;
            }
        }
        /// <summary>
        /// 结束拖拽事件属性成员
        /// </summary>
        public Action<object> OnEndDragHandle
        {
            get
            {
                return mOnEndDragHandle;
            }
            set
            {
                this.mOnEndDragHandle = value;
            }
        }
        /// <summary>
        /// 开始拖拽事件属性成员
        /// </summary>
        public Action<object> OnBeginDragHandle
        {
            get
            {
                return mOnBeginDragHandle;
            }
            set
            {
                this.mOnBeginDragHandle = value;
            }
        }
        /// <summary>
        /// 点击响应事件属性成员
        /// </summary>
        public Action<object> OnClickDown
        {
            get
            {
                return mOnClickDown;
            }
            set
            {
                mOnClickDown = value;
            }
        }
        /// <summary>
        /// 点击响应事件属性成员
        /// </summary>
        public Action<object> OnClickUp
        {
            get
            {
                return mOnClickUp;
            }
            set
            {
                mOnClickUp = value;
            }
        }
        /// <summary>
        /// 点击响应事件属性成员
        /// </summary>
        public Action<object> OnClick
        {
            get
            {
                return mOnClick;
            }
            set
            {
                mOnClick = value;
            }
        }
        /// <summary>
        /// 鼠标进入范围响应事件属性成员
        /// </summary>
        public Action<object> OnEnter
        {
            get
            {
                return mOnEnter;
            }
            set
            {
                mOnEnter = value;
            }
        }
        /// <summary>
        /// 鼠标退出范围响应事件属性成员
        /// </summary>
        public Action<object> OnExit
        {
            get
            {
                return mOnExit;
            }
            set
            {
                mOnExit = value;
            }
        }
        /// <summary>
        /// 鼠标悬停响应事件属性成员
        /// </summary>
        public Action<object> OnOver
        {
            get
            {
                return mOnOver;
            }
            set
            {
                mOnOver = value;
            }
        }


        /// <summary>
        /// Called after a press and release on this object. The handler receives the
        /// PointerEventData, whose clickCount tells a single click from repeated ones.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (mOnClick != null)
                mOnClick(eventData);
        }

        /// <summary>
        /// Receives the PointerEventData for the press, as a cast from object.
        /// </summary>
        public void OnPointerDown(PointerEventData eventData)
        {
            if (mOnClickDown != null)
                mOnClickDown(eventData);
        }

        /// <summary>
        /// Enter and exit fire once per boundary crossing, not every frame.
        /// </summary>
        public void OnPointerEnter(PointerEventData eventData)
        {
            if (mOnEnter != null)
                mOnEnter(eventData);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            if (mOnExit != null)
                mOnExit(eventData);
        }

        /// <summary>
        /// The EventSystem sends the release to the object that took the press, even if the pointer
        /// has moved off it by then.
        /// </summary>
        public void OnPointerUp(PointerEventData eventData)
        {
            if (mOnClickUp != null)
                mOnClickUp(eventData);
        }

        /// <summary>
        /// OnOver is raised here by axis navigation moves, such as from a keyboard or gamepad, sent
        /// to the selected object, not by pointer hover. The handler receives an AxisEventData
        /// rather than a PointerEventData.
        /// </summary>
        public void OnMove(AxisEventData eventData)
        {
            if (mOnOver != null)
                mOnOver(eventData);
        }

        /// <summary>
        /// Runs for each pointer move while a drag that began on this object is in progress.
        /// </summary>
        public void OnDrag(PointerEventData eventData)
        {
            if (mOnDragHandle != null)
                mOnDragHandle(eventData);
        }

        /// <summary>
        /// Begin drag fires once the pointer has moved past the EventSystem's drag threshold.
        /// OnDrag then follows for each move, and OnEndDrag follows on release.
        /// </summary>
        public void OnBeginDrag(PointerEventData eventData)
        {
            if (mOnBeginDragHandle != null)
                mOnBeginDragHandle(eventData);
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            if (mOnEndDragHandle != null)
                mOnEndDragHandle(eventData);
        }

        /// <summary>
        /// Clears all nine handlers so the destroyed object keeps none of their targets alive.
        /// </summary>
        private void OnDestroy()
        {
            mOnClickDown = null;
            mOnClickUp = null;
            mOnClick = null;
            mOnEnter = null;
            mOnExit = null;
            mOnOver = null;
            mOnBeginDragHandle = null;
            mOnEndDragHandle = null;
            mOnDragHandle = null;
        }
    }
}
