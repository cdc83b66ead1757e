/*
 * Reads Input.touches on every Update call and turns them into callbacks. One finger produces
 * press, move and release events, with moves scaled into rotation deltas of 0.15 per pixel. Two
 * fingers produce a pinch that compares the finger spacing with the previous moving frame and
 * emits a fixed scale step of 0.01 in either direction. With three or more touches, only the first
 * touch's delta is recorded.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SELBETO
{
    /// <summary>
    /// 多手指触控(单手指操作有偏移)
    /// </summary>
    public class MultiFingerTouch : TouchEventBase
    {
        //存储触点
        Touch[] Touchses;

        //存放上一帧的距离
        private float _lastDis;

        public MultiFingerTouch() : base()
        {
            // OnInit runs at construction. OnClear runs only from the finalizer, at a time chosen
            // by the garbage collector.
            OnInit();
        }
        ~MultiFingerTouch()
        {
            OnClear();
        }

        /// <summary>
        /// 更新
        /// </summary>
        public virtual void Update()
        {
            Touchses = Input.touches;

            if (Touchses.Length == 0)
            {
                return;
            }
            // Recorded for any touch count before the branches below.
            mTouchDeltaPosition = Touchses[0].deltaPosition;


            //单点触控
            if (Touchses.Length == 1)
            {
                //【1】第一次触屏 按下
                if (Touchses[0].phase == TouchPhase.Began)
                {
                    mTouchDown = true;
                    mTouchUp = false;
                    if (mTouchPressAction != null)
                        mTouchPressAction(Touchses[0].deltaPosition);
                }

                //【2】在屏幕上滑动  拖动（感觉有点不舒服）
                if (Touchses[0].phase == TouchPhase.Moved)
                {
                    if (mTouchUpdateAction != null)
                        mTouchUpdateAction(Touchses[0].deltaPosition);

                    mTouchUpdate = true;
                    // 相机视角跟随鼠标滑动轨迹移动
                    if (mOnRotateAction != null)
                    {
                        // A delta of (20,-10) pixels yields a rotation of (3,-1.5).
                        float rotateX = Touchses[0].deltaPosition.x * 0.15f;
                        float rotateY = Touchses[0].deltaPosition.y * 0.15f;

                        mOnRotateAction(rotateX, rotateY);
                    }
                }

                //【3】手指在屏幕上停止滑动
                if (Touchses[0].phase == TouchPhase.Stationary)
                {
                    // Release is signalled on Stationary, when the finger rests without moving;
                    // the Ended phase is not checked. This branch zeros rotation, reports the
                    // delta and sets the flags to up.
                    if (mOnRotateAction != null)
                        mOnRotateAction(0, 0);

                    if (mTouchUpdateAction != null)
                        mTouchUpdateAction(Touchses[0].deltaPosition);

                    mTouchUp = true;
                    mTouchDown = false;
                    mTouchUpdate = false;
                    if (mTouchReleaseAction != null)
                        mTouchReleaseAction(Touchses[0].deltaPosition);
                }
            } //多点触碰
            else if (Touchses.Length == 2)
            {
                //当前帧两个手指的距离
                float nowDis = 0f;
                float scale = 0f;
                Vector2 pos1 = Touchses[0].position;
                Vector2 pos2 = Touchses[1].position;
                //滑动的距离
                if ((Touchses[0].phase == TouchPhase.Began) && (Touchses[1].phase == TouchPhase.Began))
                {
                    // The distance baseline is set only when both fingers begin in the same frame.
                    nowDis = _lastDis = Vector2.Distance(pos1, pos2);
                }
                if (Touchses[0].phase == TouchPhase.Moved || Touchses[1].phase == TouchPhase.Moved)
                {
                    nowDis = Vector2.Distance(pos1, pos2);
                    var temp = nowDis - _lastDis;
                    // Only the sign counts: spreading from 200 to 210 pixels gives -0.01, pinching
                    // gives +0.01, and the size of the move is ignored.
                    if (Mathf.Abs(temp) == 0)
                    {
                        scale = 0;
                    }
                    else
                    {
                        if (temp > 0)
                        {
                            scale = -0.01f;
                        }
                        else
                        {
                            scale = 0.01f;
                        }

                        if (mOnScaleAction != null)
                        {
                            mOnScaleAction(scale);
                        }
                    }
                    // The baseline advances every moving frame, so each step compares against the
                    // previous frame only.
                    _lastDis = nowDis;
                }

                //停止滑动
                if (Touchses[0].phase == TouchPhase.Stationary || Touchses[1].phase == TouchPhase.Stationary)
                {
                    // If one finger moved and the other is stationary, a zero scale follows the
                    // step in the same frame.
                    if (mOnScaleAction != null)
                    {
                        mOnScaleAction(0);
                    }
                }
            }
        }
    }
}
