/*
 * Moves the camera in response to the AR tracked flag. While the target is tracked, the camera
 * controller is disabled and the camera's parent is reset to its local origin. When tracking ends,
 * the controller is re-enabled and, if present, the camera data saved in the anatomy view model is
 * applied. VRStop runs the not-tracked branch directly.
 */
using UnityEngine;
using Loxodon.Framework.Binding;
using Loxodon.Framework.ViewModels;
using SELBETO.Anatomy;

namespace SELBETO
{
    /// <summary>
    /// VR管理器
    /// </summary>
    public class VRMgr : IVRSetup
    {
        private AnatomyViewModel anatomyViewModel;
        private Transform parentTran;
        private ARViewModel arViewModel;
        public VRMgr()
        {
            // Reuses an existing anatomy view model, and adds one only if none is registered.
            this.anatomyViewModel = ViewModelBinder.Get<AnatomyViewModel>();
            if (this.anatomyViewModel == null)
                this.anatomyViewModel = ViewModelBinder.Add<AnatomyViewModel>();
            //用在AR识图后的绑定
            this.arViewModel = ViewModelBinder.Add<ARViewModel>();
            this.arViewModel.Bind<bool>("ARTrackered", ARTrackerCallBack);
        }

        #region VR Update
        public void VRStart()
        {
            Debug.LogFormat("Enter VR");
        }

        public void VRStop()
        {
            Debug.LogFormat("Exit VR");
            ARTrackerCallBack(false, false);
        }

        /// <summary>
        /// The first call caches the parent of the main camera, so a camera moved to another parent
        /// later is not followed.
        /// </summary>
        public void ARTrackerCallBack(bool oldValue, bool _value)
        {
            Debug.Log("ARTrackerCallBack : " + _value);
            SimpleContext.Get<ICameraController>().Forbidden = (_value == true);
            if (this.parentTran == null)
                this.parentTran = Camera.main.transform.parent;
            if (_value == true)
            {
                this.parentTran.localPosition = Vector3.zero;
                this.parentTran.localRotation = Quaternion.identity;
            }
            else
            {
                // With no saved camera data, the camera keeps the pose it had while tracked.
                if(this.anatomyViewModel.CurrentCameraBasicData.Value != null)
                {
                    SimpleContext.Get<ICameraController>().SetCameraData(this.anatomyViewModel.CurrentCameraBasicData.Value);
                }
            }
            
        }
        #endregion

        public void Quit()
        {
            
        }

    }
}
