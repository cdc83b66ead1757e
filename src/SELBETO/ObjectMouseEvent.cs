/*
 * Turns Unity's per-object mouse messages, sent for this object's collider, into callbacks that
 * each receive this GameObject. OnMouseDown stores the press time and position, OnMouseDrag
 * compares against that position to decide when a drag starts, and OnMouseUp ends any drag and
 * measures the hold time to decide on a click. OnClickObject then detects double clicks from the
 * previous click's time. Whenever UIUtil.CheckUIRayCast returns true, the press, drag start,
 * release, click, enter, exit and hover callbacks are skipped, while drag end still fires.
 * Protected virtual methods sit between the messages and the callbacks so subclasses can change
 * dispatch.
 */
using System;
using UnityEngine;
using SELBETO.UI;
namespace SELBETO
{
    /// <summary>
    /// 游戏对象的鼠标输入事件
    /// </summary>
    public class ObjectMouseEvent : MonoBehaviour, ITriggerEvent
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
        //双击
        private Action<object> mOnDbClick;
        //鼠标按下的时间
        private float msDownTime;
        //上次点击的时间
        private float msLastClickTime = -1f;
        //鼠标按下的位置
        private Vector3 mDownPosition;
        //是否正在拖拽
        private bool mIsDragging;
        /// <summary>
        /// 拖拽事件属性成员
        /// </summary>
        public Action<object> OnDragHandle
        {
            get
            {
                return mOnDragHandle;
            }
            // Assignment replaces the stored handler; writing += on the property reads it,
            // combines the new delegate and writes back, so several handlers can be chained this
            // way.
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
        /// Raised from OnClickObject when two short clicks land within 0.3 s of each other.
        /// </summary>
        public Action<object> OnDbClick { get => mOnDbClick; set => mOnDbClick = value; }

        /// <summary>
        /// The time and position are stored before the UI check, so the release timing and drag
        /// detection still refer to this press even when its callback is skipped.
        /// </summary>
        private void OnMouseDown()
        {
            msDownTime = Time.time;
            mDownPosition = Input.mousePosition;
            if (UIUtil.CheckUIRayCast())
                return;
            OnClickDownObject();
        }

        /// <summary>
        /// Unity sends this every frame while a button that was pressed on this object is held. A
        /// drag begins only once the pointer has left the exact press pixel and the UI check
        /// returns false; after that the begin-drag callback has fired once and the drag callback
        /// runs every frame, including the frame in which the drag began.
        /// </summary>
        private void OnMouseDrag()
        {
            if (!mIsDragging)
            {
                if (Input.mousePosition == mDownPosition || UIUtil.CheckUIRayCast())
                    return;
                mIsDragging = true;
                if (mOnBeginDragHandle != null)
                    mOnBeginDragHandle(this.gameObject);
            }
            if (mOnDragHandle != null)
                mOnDragHandle(this.gameObject);
        }

        /// <summary>
        /// Drag end runs before the UI check, so mIsDragging is always reset on release and the
        /// next press starts a fresh drag.
        /// </summary>
        private void OnMouseUp()
        {
            if (mIsDragging)
            {
                mIsDragging = false;
                if (mOnEndDragHandle != null)
                    mOnEndDragHandle(this.gameObject);
            }
            if (UIUtil.CheckUIRayCast())
                return;
            OnClickUpObject();
            // A click needs a hold of under 0.15 s, measured from the press: down at 2.00 and up
            // at 2.10 gives 0.10, which is a click, while up at 2.20 gives 0.20 and no click. A
            // quick release still counts as a click after a drag.
            if (Mathf.Abs(msDownTime - Time.time) < 0.15f)
                OnClickObject();
        }

        private void OnMouseEnter()
        {
            if (!UIUtil.CheckUIRayCast())
                OnEnterObject();
        }

        private void OnMouseExit()
        {
            if (!UIUtil.CheckUIRayCast())
                OnExitObject();
        }

        /// <summary>
        /// Unity sends this every frame while the pointer stays over the collider, so the hover
        /// callback repeats once per frame.
        /// </summary>
        private void OnMouseOver()
        {
            if (!UIUtil.CheckUIRayCast())
                OnOvertObject();
        }

        /// <summary>
        /// 触发点击响
        /// </summary>
        protected virtual void OnClickDownObject()
        {
            if (mOnClickDown != null)
                mOnClickDown(this.gameObject);
        }
        /// <summary>
        /// 触发点击响
        /// </summary>
        protected virtual void OnClickUpObject()
        {
            if (mOnClickUp != null)
                mOnClickUp(this.gameObject);
        }
        /// <summary>
        /// 触发点击响
        /// </summary>
        protected virtual void OnClickObject()
        {
            // OnClick fires for every click, including both halves of a double click, so a handler
            // on both sees two clicks followed by one double.
            if (mOnClick != null)
                mOnClick(this.gameObject);
            // A click within 0.3 s of the one before, the interval Unity's event system counts
            // clicks in, is a double click; the click after it starts a new pair.
            if (Time.time - msLastClickTime < 0.3f)
            {
                // Resetting to -1 makes the next gap at least 1 s, because Time.time is never
                // negative, so the next click can never pair with this one. For example, clicks at
                // 5.0 and 5.2 give a double at 5.2; a click at 5.4 then measures 6.4 and is stored
                // as a new first click.
                msLastClickTime = -1f;
                if (mOnDbClick != null)
                    mOnDbClick(this.gameObject);
            }
            else
                msLastClickTime = Time.time;
        }
        /// <summary>
        /// 触发进入范围响应
        /// </summary>
        protected virtual void OnEnterObject()
        {
            if (mOnEnter != null)
                mOnEnter(this.gameObject);
        }
        /// <summary>
        /// 触发退出范围响应
        /// </summary>
        protected virtual void OnExitObject()
        {
            if (mOnExit != null)
                mOnExit(this.gameObject);
        }
        /// <summary>
        /// 触发悬停响应
        /// </summary>
        protected virtual void OnOvertObject()
        {
            if (mOnOver != null)
                mOnOver(this.gameObject);
        }
        /// <summary>
        /// Drops the click, enter, exit, hover and double-click handlers so the destroyed component
        /// holds no references to their targets.
        /// </summary>
        private void OnDestroy()
        {
            mOnClickDown = null;
            mOnClickUp = null;
            mOnClick = null;
            mOnEnter = null;
            mOnExit = null;
            mOnOver = null;
            mOnDbClick = null;
        }
    }
}
