/*
 * Tracks whether the AR camera is open and which side is in use, as two private flags changed by
 * the three methods.
 */
using easyar;
using UnityEngine;

namespace SELBETO
{
    /// <summary>
    /// AR会话：打开/关闭/切换相机，相机画面的背景渲染器和图片跟踪器
    /// （这里没有相机设备，相机只记开关和前后）
    /// </summary>
    public class EasyARSession : MonoBehaviour
    {
        /// <summary>
        /// 相机画面的背景渲染器，null时不画相机画面
        /// </summary>
        public CameraImageRenderer CameraBackgroundRenderer;

        /// <summary>
        /// 图片跟踪器
        /// </summary>
        public EasyImageTrackerBehaviour ImgTracker;

        private bool cameraOpened;
        private bool frontCamera;

        /// <summary>
        /// 打开相机
        /// </summary>
        public void StartOpenCamera(bool _open)
        {
            // StartOpenCamera(false) leaves the camera marked closed, the same as CloseCamera.
            cameraOpened = _open;
        }

        public void CloseCamera()
        {
            cameraOpened = false;
        }

        /// <summary>
        /// 前后相机切换
        /// </summary>
        public void SwitchCamera()
        {
            // frontCamera starts false, so the first switch marks the front camera.
            frontCamera = !frontCamera;
        }
    }
}
