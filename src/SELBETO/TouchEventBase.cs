/*
 * Holds the state and callbacks of a touch handler behind ITouchEvent. Subclasses write the
 * protected fields (positions and the down/up/update flags) and invoke the scale, rotate, move and
 * press/update/release callbacks. Outside code reads the state through properties and assigns the
 * callbacks. OnInit, OnUpdate and OnClear are empty virtual hooks for subclasses.
 */
using System;
using UnityEngine;
namespace SELBETO
{
    public class TouchEventBase : ITouchEvent
    {
        protected Vector2 mTouchDeltaPosition;
        protected Vector2 mTouchPosition;
        protected Action<float> mOnScaleAction;
        /// <summary>
        /// Public, unlike the other callback fields, so it can be set directly or through
        /// OnRotateAction; both refer to the same delegate.
        /// </summary>
        public Action<float, float> mOnRotateAction;
        protected Action<float, float> mOnMoveAction;
        protected bool mTouchDown;
        protected bool mTouchUp;
        protected bool mTouchUpdate;
        protected Action<object> mTouchPressAction;
        protected Action<object> mTouchUpdateAction;
        protected Action<object> mTouchReleaseAction;
        #region 变量
        /// <summary>
        /// Read-only from outside, so only a subclass can set the delta, whereas TouchPosition also
        /// has a public setter.
        /// </summary>
        public Vector2 TouchDeltaPosition
        {
            get
            {
                return mTouchDeltaPosition;
            }
        }
        public Vector2 TouchPosition
        {
            get
            {
                return mTouchPosition;
            }
            set
            {
                mTouchPosition = value;
            }
        }
        /// <summary>
        /// Scale callbacks take one float, while rotate and move callbacks take two. Nothing in
        /// this class invokes them.
        /// </summary>
        public Action<float> OnScaleAction
        {
            get
            {
                return mOnScaleAction;
            }
            set
            {
                mOnScaleAction = value;
            }
        }

        public Action<float, float> OnRotateAction
        {
            get
            {
                return mOnRotateAction;
            }
            set
            {
                mOnRotateAction = value;
            }
        }
        public Action<float, float> OnMoveAction
        {
            get
            {
                return mOnMoveAction;
            }
            set
            {
                mOnMoveAction = value;
            }
        }

        /// <summary>
        /// These three flags have no setters and are never written in this class, so they stay
        /// false unless a subclass sets them.
        /// </summary>
        public bool TouchDown
        {
            get
            {
                return mTouchDown;
            }
        }
        public bool TouchUp
        {
            get
            {
                return mTouchUp;
            }
        }
        public bool TouchUpdate
        {
            get
            {
                return mTouchUpdate;
            }
        }
        public Action<object> TouchPressAction
        {
            get
            {
                return mTouchPressAction;
            }
            set
            {
                mTouchPressAction = value;
            }
        }
        public Action<object> TouchUpdateAction
        {
            get
            {
                return mTouchUpdateAction;
            }
            set
            {
                mTouchUpdateAction = value;
            }
        }
        public Action<object> TouchReleaseAction
        {
            get
            {
                return mTouchReleaseAction;
            }
            set
            {
                mTouchReleaseAction = value;
            }
        }
        #endregion
        #region 方法
        /// <summary>
        /// Empty here, so a subclass that doesn't override a hook gets no action for it.
        /// </summary>
        public virtual void OnClear()
        {

        }

        public virtual void OnInit()
        {

        }


        public virtual void OnUpdate()
        {

        }
        #endregion
    }
}
