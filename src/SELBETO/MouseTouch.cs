/*
 * Turns mouse input into the shared touch callbacks, once per OnUpdate call. Pressing or releasing
 * the left button reports the cursor position. While the left button is held, the per-frame "Mouse
 * X"/"Mouse Y" axis deltas are sent as moves; while the right button is held, they are sent as
 * rotations. The scroll wheel is sent as scale every frame. Ending either drag sends a (0, 0)
 * delta so listeners can stop.
 */
using UnityEngine;

namespace SELBETO
{
/// <summary>
/// 电脑FP相机触摸类
/// </summary>
public class MouseTouch : TouchEventBase
{
    public override void OnUpdate()
    {
        mTouchPosition = Input.mousePosition;
        // On the press frame GetMouseButton(0) is also true, so OnDrag sends a move in that same
        // frame.
        if (Input.GetMouseButtonDown(0))
        {
            mTouchDown = true;
            if (null != mTouchPressAction) mTouchPressAction(mTouchPosition);
        }
        if (Input.GetMouseButtonUp(0))
        {
            mTouchDown = false;
            if (null != mTouchReleaseAction) mTouchReleaseAction(mTouchPosition);
            OnDragEnd();
        }
        if (Input.GetMouseButton(0)) OnDrag();
        if (Input.GetMouseButton(1)) OnTwist();
        if (Input.GetMouseButtonUp(1)) OnTwistEnd();
        // This runs every frame, so the scale listener also receives 0 while the wheel is idle.
        OnPinch();
    }

    /// <summary>
    /// 每帧触发，发送鼠标滚轮的值
    /// </summary>
    void OnPinch()
    {
        if (null != mOnScaleAction)
        {
            mOnScaleAction(Input.GetAxis("Mouse ScrollWheel"));
        }
    }

    /// <summary>
    /// 按住左键进行拖动时触发
    /// </summary>
    void OnDrag()
    {
        //得到当前的触摸处理的上一个位置和当前位置的处理
        mTouchDeltaPosition = new Vector2(Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y"));

        if (null != mOnMoveAction)
        {
            float dx = mTouchDeltaPosition.x;
            float dy = mTouchDeltaPosition.y;
            mOnMoveAction(dx, dy);
        }
    }

    /// <summary>
    /// 按住左键进行拖动结束时触发
    /// </summary>
    void OnDragEnd()
    {
        if (null != mOnMoveAction)
        {
            mOnMoveAction(0, 0);
        }

        mTouchDeltaPosition = Vector2.zero;
    }


    /// <summary>
    /// 按定右键进行拖动时触发
    /// </summary>
    void OnTwist()
    {
        //得到当前的触摸处理的上一个位置和当前位置的处理
        mTouchDeltaPosition = new Vector2(Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y"));

        if (null != mOnRotateAction)
        {
            float dx = mTouchDeltaPosition.x;
            float dy = mTouchDeltaPosition.y;
            mOnRotateAction(dx, dy);
        }
    }

    /// <summary>
    /// 按住右键进行拖动结束时触发
    /// </summary>
    void OnTwistEnd()
    {
        mTouchDeltaPosition = Vector2.zero;
        if (null != mOnRotateAction)
        {
            mOnRotateAction(0, 0);
        }
    }
}
}
