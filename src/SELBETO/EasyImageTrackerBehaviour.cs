/*
 * Keeps a list of image target controllers and an on/off tracking flag. LoadImageTarget registers
 * a controller once and reports its Target. UnloadImageTarget drops it and reports whether it was
 * registered. Both answer through an optional callback.
 */
using System;
using System.Collections.Generic;
using easyar;
using UnityEngine;

namespace SELBETO
{
    /// <summary>
    /// 图片跟踪器：开始/停止跟踪，加载/卸载图卡（EasyImageTargetController）
    /// </summary>
    public class EasyImageTrackerBehaviour : MonoBehaviour
    {
        /// <summary>
        /// 以谁为场景中心
        /// </summary>
        public enum CenterMode
        {
            /// <summary>
            /// The only named centre mode, so CenterTarget has no other named value to take.
            /// </summary>
            FIRST_TARGET
        }

        public CenterMode CenterTarget = CenterMode.FIRST_TARGET;

        /// <summary>
        /// 跟踪结果所用的相机
        /// </summary>
        public Camera TargetCamera;

        private readonly List<EasyImageTargetController> targetControllers = new List<EasyImageTargetController>();
        private bool isTracking;

        public void StartTracker()
        {
            isTracking = true;
        }

        public void StopTracker()
        {
            isTracking = false;
        }

        /// <summary>
        /// 加载图卡的目标；回调（目标，是否成功）
        /// </summary>
        public void LoadImageTarget(EasyImageTargetController _controller, Action<Target, bool> _callback)
        {
            // The Contains check keeps each controller only once, so Remove in UnloadImageTarget
            // clears it fully.
            if (!targetControllers.Contains(_controller))
            {
                targetControllers.Add(_controller);
            }
            Target target = _controller.Target();
            if (_callback != null)
            {
                // Success means Target() returned non-null; the controller stays registered even
                // on failure.
                _callback(target, target != null);
            }
        }

        /// <summary>
        /// 卸载图卡的目标；回调（目标，是否卸载了）
        /// </summary>
        public void UnloadImageTarget(EasyImageTargetController _controller, Action<Target, bool> _callback)
        {
            bool removed = targetControllers.Remove(_controller);
            if (_callback != null)
            {
                // The callback still runs for an unregistered controller, with false.
                _callback(_controller.Target(), removed);
            }
        }
    }
}
