/*
 * Switches the app between AR and VR and moves the current anatomy model in response to AR
 * tracking. The constructor builds the AR and VR managers and starts AR initialisation. It then
 * attaches its callbacks to the shared ARViewModel, which the image target controller invokes with
 * poses, the model scale, tracking changes and the one-second check. Each callback acts on the
 * first child of the current model's Root and does nothing while no model, Root or child exists.
 * SetVRAR stops one mode before starting the other.
 */
using UnityEngine;
using SELBETO.Anatomy;
using Loxodon.Framework.Binding;
using Loxodon.Framework.ViewModels;
using Loxodon.Framework.Contexts;
using Loxodon.Log;

namespace SELBETO
{
    /// <summary>
    /// AR管理器
    /// </summary>
    public class VRARMgr : IVRARSetup
    {
        private ARViewModel arViewModel;
        private IARSetup arSetup;
        private IVRSetup vrSetup;
        /// <summary>
        /// Stays at its default until SetVRAR runs; Quit sets it to NULL so that the next SetVRAR
        /// call is not skipped.
        /// </summary>
        RUNMODEL arModel;
        /// <summary>
        /// Last scale sent through ARTrackScale; it is reapplied each time tracking resumes.
        /// </summary>
        float sacleValue = 0.25f;
        /// <summary>
        /// Scale of the model before tracking started; it is restored when tracking is lost.
        /// </summary>
        float lastModelScale = 0.25f;
        public VRARMgr()
        {
            //初始化ar
            arSetup = new ARMgr();
            arSetup.ARinit();
            //初始化vr
            vrSetup = new VRMgr();

            #region AR位置转换方法
            //用在AR识图后的绑定
            this.arViewModel = ViewModelBinder.Add<ARViewModel>();
            this.arViewModel.ARTrackPosition = ARTrackerPositionCallBack;
            this.arViewModel.ARTrackQuaternion =  ARTrackerQuaternionCallBack;
            this.arViewModel.ARTrackScale = ARTrackerScaleCallBack;
            // Registers ARTrackerCallBack for changes to ARTrackered, which receives the old and
            // new values.
            this.arViewModel.Bind<bool>("ARTrackered", ARTrackerCallBack);
            this.arViewModel.ARTrackerDelayUpdate = ARTrackerDelayUpdateCallBack;
            #endregion
        }

        #region AR位置转换方法
        /// <summary>
        /// 这里记录当前的落下的位置
        /// </summary>
        /// <param name="_value"></param>
        private void ARTrackerPositionCallBack(Vector3 _value)
        {
            if (AnatomyManager.Instance.CurrentModelControl != null)// 防止空
            {
                if (AnatomyManager.Instance.CurrentModelControl.Root != null)
                {
                    if (AnatomyManager.Instance.CurrentModelControl.Root.transform.childCount > 0)
                        AnatomyManager.Instance.CurrentModelControl.Root.transform.GetChild(0).position = _value;
                }
            }
        }

        private void ARTrackerQuaternionCallBack(Vector3 _value)
        {
            if (AnatomyManager.Instance.CurrentModelControl != null)// 防止空
            {
                if (AnatomyManager.Instance.CurrentModelControl.Root != null)
                {
                    if (AnatomyManager.Instance.CurrentModelControl.Root.transform.childCount > 0)
                        AnatomyManager.Instance.CurrentModelControl.Root.transform.GetChild(0).eulerAngles = _value;
                }
            }
        }

        /// <summary>
        /// Stores the value even when there is no model yet, so that the next found event can apply
        /// it.
        /// </summary>
        private void ARTrackerScaleCallBack(float _value)
        {
            sacleValue = _value;
            if (AnatomyManager.Instance.CurrentModelControl != null)// 防止空
            {
                if (AnatomyManager.Instance.CurrentModelControl.Root != null)
                {
                    if (AnatomyManager.Instance.CurrentModelControl.Root.transform.childCount > 0)
                        AnatomyManager.Instance.CurrentModelControl.Root.transform.GetChild(0).localScale = Vector3.one * _value;
                }
            }
        }

        /// <summary>
        /// On loss, hides Root and resets the first child to the origin, with no rotation and
        /// lastModelScale. On find, shows Root, saves the child's current x scale, and then applies
        /// sacleValue. Example: a child at scale 1 with modleSize 0.25 gives lastModelScale = 1 and
        /// a tracked scale of 0.25; on loss, the scale returns to 1.
        /// </summary>
        private void ARTrackerCallBack(bool oldValue, bool _value)
        {
            if (_value == false)
            {
                if (AnatomyManager.Instance.CurrentModelControl != null)// 防止空
                {
                    if (AnatomyManager.Instance.CurrentModelControl.Root != null)
                    {
                        AnatomyManager.Instance.CurrentModelControl.Root.SetActive(_value);
                        if (AnatomyManager.Instance.CurrentModelControl.Root.transform.childCount > 0)
                        {
                            AnatomyManager.Instance.CurrentModelControl.Root.transform.GetChild(0).localPosition = Vector3.zero;
                            AnatomyManager.Instance.CurrentModelControl.Root.transform.GetChild(0).localRotation = Quaternion.identity;
                            AnatomyManager.Instance.CurrentModelControl.Root.transform.GetChild(0).localScale = Vector3.one * lastModelScale;
                        }    
                    }
                }
            }
            else
            {
                if (AnatomyManager.Instance.CurrentModelControl != null)// 防止空
                {
                    if (AnatomyManager.Instance.CurrentModelControl.Root != null)
                    {
                        AnatomyManager.Instance.CurrentModelControl.Root.SetActive(_value);
                    }
                }
                if (AnatomyManager.Instance.CurrentModelControl != null)// 防止空
                {
                    if(AnatomyManager.Instance.CurrentModelControl.Root != null)
                    {
                        if (AnatomyManager.Instance.CurrentModelControl.Root.transform.childCount > 0)
                            lastModelScale = AnatomyManager.Instance.CurrentModelControl.Root.transform.GetChild(0).localScale.x;
                    }
                }
                // Runs after lastModelScale is read; in the other order the saved value would be
                // the tracked scale.
                ARTrackerScaleCallBack(sacleValue);
            }
        }
        /// <summary>
        /// 丢图后的延迟
        /// </summary>
        /// <param name="_value"></param>
        private void ARTrackerDelayUpdateCallBack(float _value = 0)
        {
            if (AnatomyManager.Instance.CurrentModelControl != null)// 防止空
            {
                if (AnatomyManager.Instance.CurrentModelControl.Root != null)
                {
                    AnatomyManager.Instance.CurrentModelControl.Root.SetActive(false);
                }
            }
        }
        #endregion

        public RUNMODEL GetState()
        {
            return arModel;
        }

        /// <summary>
        /// Calling it again with the current mode does nothing.
        /// </summary>
        public void SetVRAR(RUNMODEL _run)
        {
            if (this.arModel == _run)
                return;
            this.arModel = _run;
            if (_run == RUNMODEL.AR)//ar模式
            {
                vrSetup.VRStop();
                arSetup.ARStart();
            }
            else if(_run == RUNMODEL.VR)//vr模式
            {
                arSetup.ARStop();
                vrSetup.VRStart();
                //在vr中需要生成个假的AR识别位置
                ARTrackerCallBack(false,true);
                ARTrackerDelayUpdateCallBack(0.5f);
            }
        }

        public void Quit()
        {
            this.arSetup.Quit();
            this.vrSetup.Quit();
            this.arModel = RUNMODEL.NULL;
        }

    }
}
