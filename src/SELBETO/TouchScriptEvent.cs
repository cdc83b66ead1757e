/*
 * Turns TouchScript input into the callbacks and state fields of TouchEventBase. OnInit, run from
 * the constructor, creates a scene-persistent object with a global fullscreen layer and two screen
 * transform gestures: one for exactly two pointers that pans and pinches, and one for a single
 * pointer set to rotation. Gesture events feed OnMoveAction, OnScaleAction and OnRotateAction, and
 * TouchManager pointer events update the touch flags and position. OnClear destroys the object and
 * removes the subscriptions.
 */
using UnityEngine;
using TouchScript.Gestures.TransformGestures;
using TouchScript;

namespace SELBETO
{
    /// <summary>
    /// 触摸系统的封装基类
    /// </summary>
    public class TouchScriptEvent : TouchEventBase
    {
        /// <summary>
        /// 传感器对象
        /// </summary>
        private GameObject fingerToucher;
        /// <summary>
        /// 双指的监控事件 包括左右，上下
        /// </summary>
        ScreenTransformGesture TwoFingerMoveGesture;
        /// <summary>
        /// 单指操作，然后需要自定义成单指旋转操作
        /// </summary>
        ScreenTransformGesture ManipulationGesture;

        /// <summary>
        /// Holds the DeltaScale of the previous two-finger event and is used to tell a pinch from a
        /// pan. It starts at 0.
        /// </summary>
        float deltascale = 0.0f;

        public TouchScriptEvent()
        {
            OnInit();
        }

        ~TouchScriptEvent()
        {
            OnClear();
        }

        public override void OnInit()
        {
            fingerToucher = new GameObject("TouchScriptObj");
            // DontDestroyOnLoad keeps the gesture object and its listeners alive across scene
            // loads until OnClear destroys it.
            GameObject.DontDestroyOnLoad(fingerToucher);
            //初始化相关的手势，使用自定义脚本捕捉事件
            fingerToucher.AddComponent<TouchScript.Layers.FullscreenLayer>().Type =
                TouchScript.Layers.FullscreenLayer.LayerType.Global;
            //初始化双指监控事件
            TwoFingerMoveGesture = fingerToucher.AddComponent<ScreenTransformGesture>();
            // With min and max both set to 2, this gesture reacts only while exactly two fingers
            // are down, so it never overlaps the one-finger gesture.
            TwoFingerMoveGesture.MinPointers = 2;
            TwoFingerMoveGesture.MaxPointers = 2;
            //初始化单指监控事件
            ManipulationGesture = fingerToucher.AddComponent<ScreenTransformGesture>();
            ManipulationGesture.MinPointers = 1;
            ManipulationGesture.MaxPointers = 1;
            ManipulationGesture.Type = TransformGesture.TransformType.Rotation;

            //启动事件监听
            TwoFingerMoveGesture.Transformed += twoFingerTransformHandler;
            TwoFingerMoveGesture.TransformCompleted += twoFingerTransformHandlerEnd;
            ManipulationGesture.Transformed += manipulationTransformedHandler;
            ManipulationGesture.TransformCompleted += manipulationTransformedHandlerEnd;

            // Pointer events are hooked only if a TouchManager exists at this point; without one,
            // the down, update and up flags are never set.
            if (TouchManager.Instance != null)
            {
                TouchManager.Instance.PointersPressed += pointersPressedHandler;
                TouchManager.Instance.PointersUpdated += pointersUpdatedHandler;
                TouchManager.Instance.PointersReleased += pointersReleasedHandler;
                TouchManager.Instance.PointersRemoved += pointersRemovedHandler;
                TouchManager.Instance.PointersCancelled += pointersCancelledHandler;
            }
        }

        private void pointersPressedHandler(object sender, TouchScript.PointerEventArgs e)
        {

            mTouchDown = true;
            // Only the first pointer's position is used, even when an event carries several
            // pointers.
            mTouchPosition = e.Pointers[0].Position;
            if (mTouchPressAction != null)
            {
                mTouchPressAction.Invoke(e.Pointers[0].Position);
            }
        }

        private void pointersUpdatedHandler(object sender, TouchScript.PointerEventArgs e)
        {
            // Any movement clears both the down and up flags, so each stays true only until the
            // next update.
            mTouchUp = false;
            mTouchDown = false;
            mTouchPosition = e.Pointers[0].Position;
            mTouchUpdate = true;

            if (mTouchUpdateAction != null)
            {
                mTouchUpdateAction.Invoke(e.Pointers[0].Position);
            }
        }

        private void pointersReleasedHandler(object sender, TouchScript.PointerEventArgs e)
        {
            mTouchUp = true;
            mTouchPosition = e.Pointers[0].Position;

            if (mTouchReleaseAction != null)
            {
                mTouchReleaseAction.Invoke(e.Pointers[0].Position);
            }
        }

        private void pointersRemovedHandler(object sender, TouchScript.PointerEventArgs e)
        {
            // A removed pointer marks the touch as up like a release, but it does not call
            // mTouchReleaseAction.
            mTouchUp = true;
            mTouchPosition = e.Pointers[0].Position;
        }

        private void pointersCancelledHandler(object sender, TouchScript.PointerEventArgs e)
        {
            Debug.Log("pointersCancelledHandler");
        }

        public override void OnClear()
        {
            if (fingerToucher != null)
            {
                GameObject.Destroy(fingerToucher);
            }

            TwoFingerMoveGesture.Transformed -= twoFingerTransformHandler;
            TwoFingerMoveGesture.TransformCompleted -= twoFingerTransformHandlerEnd;
            ManipulationGesture.Transformed -= manipulationTransformedHandler;
            ManipulationGesture.TransformCompleted -= manipulationTransformedHandlerEnd;

            if (TouchManager.Instance != null)
            {
                TouchManager.Instance.PointersPressed -= pointersPressedHandler;
                TouchManager.Instance.PointersUpdated -= pointersUpdatedHandler;
                TouchManager.Instance.PointersReleased -= pointersReleasedHandler;
                TouchManager.Instance.PointersRemoved -= pointersRemovedHandler;
                TouchManager.Instance.PointersCancelled -= pointersCancelledHandler;
            }
        }

        private void manipulationTransformedHandler(object sender, System.EventArgs e)
        {
            mTouchDeltaPosition = ManipulationGesture.DeltaPosition;
            if (OnRotateAction != null)
            {
                // The one-finger drag delta is passed on unscaled as horizontal and vertical
                // rotation input.
                OnRotateAction(ManipulationGesture.DeltaPosition.x * 1f, ManipulationGesture.DeltaPosition.y * 1f);
            }
        }

        private void manipulationTransformedHandlerEnd(object sender, System.EventArgs e)
        {
            // When the gesture ends, the delta is zeroed and (0, 0) is sent so listeners stop
            // rotating.
            mTouchDeltaPosition = Vector2.zero;
            if (OnRotateAction != null)
            {
                OnRotateAction(0f, 0f);
            }
        }

        private void twoFingerTransformHandler(object sender, System.EventArgs e)
        {
            mTouchDeltaPosition = TwoFingerMoveGesture.DeltaPosition;
            // Panning is forwarded only when DeltaScale changed by at most 0.02 since the previous
            // event. From 1.00 to 1.01 the pan is sent with the delta scaled by 3.5, while from
            // 1.00 to 1.05 the event counts as a pinch and no move is sent. Because deltascale
            // starts at 0, the very first event, with DeltaScale near 1, never pans.
            if (Mathf.Abs(deltascale - TwoFingerMoveGesture.DeltaScale) <= 0.02f)
            {
                if (OnMoveAction != null)
                {
                    OnMoveAction(TwoFingerMoveGesture.DeltaPosition.x * 3.5f, TwoFingerMoveGesture.DeltaPosition.y * 3.5f);
                }
            }

            if (OnScaleAction != null)
            {
                // The scale is (DeltaScale - 1) * 4, so 1.05 gives 0.2 and 0.95 gives -0.2.
                OnScaleAction((TwoFingerMoveGesture.DeltaScale - 1f) * 4f);
            }
            // Stored for the comparison on the next event, and it is not reset when the gesture
            // ends.
            deltascale = TwoFingerMoveGesture.DeltaScale;
        }

        private void twoFingerTransformHandlerEnd(object sender, System.EventArgs e)
        {
            // Sends (0, 0) on completion so movement stops; scale gets no closing call.
            mTouchDeltaPosition = Vector2.zero;
            if (OnMoveAction != null)
            {
                OnMoveAction(0f, 0f);
            }
        }
    }
}
