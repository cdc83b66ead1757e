/*
 * Describes a touch source: the current position and its change, whether a touch is down,
 * callbacks for scale, rotate and move with float amounts, callbacks for press and release, and
 * OnUpdate.
 */
using System;
using UnityEngine;

namespace SELBETO
{
    /// <summary>
    /// 触控事件接口: pointer position and the gesture/press callbacks.
    /// </summary>
    public interface ITouchEvent
    {
        Vector2 TouchDeltaPosition { get; }

        Vector2 TouchPosition { get; set; }

        bool TouchDown { get; }

        Action<float> OnScaleAction { get; set; }

        Action<float, float> OnRotateAction { get; set; }

        Action<float, float> OnMoveAction { get; set; }

        Action<object> TouchPressAction { get; set; }

        Action<object> TouchReleaseAction { get; set; }

        void OnUpdate();
    }
}
