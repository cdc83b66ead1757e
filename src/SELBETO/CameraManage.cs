/*
 * Keeps a table of camera controllers by string ID and forwards camera operations to whichever one
 * was last activated. RegistCamera fills the table, and ActiveCamera disables the previous
 * controller and enables the chosen one. Every control method after that acts on the current
 * controller, and none of them checks for null, so ActiveCamera must have succeeded first. The
 * single instance comes from MonoSingletonProperty, and disabling the component disposes it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace SELBETO
{
    public class CameraManage : ManageBase, ISingleton, IDisposable
    {
        private CameraControl.CameraControlBase mCurrentCameraController = null;
        private CameraControl.CameraControlBase mLastCameraController = null;
        private Dictionary<string, CameraControl.CameraControlBase> dicCameraControl = new Dictionary<string, CameraControl.CameraControlBase>();

        public Camera CurrentCamera
        {
            get
            {
                // Null until a camera has been activated.
                if (mCurrentCameraController == null)
                {
                    return null;
                }
                return mCurrentCameraController.CurrentCamera;
            }
        }

        public CameraControl.CameraControlBase CurrentCameraController
        {
            get
            {
                return mCurrentCameraController;
            }
        }
        public static CameraManage Instance { get { return MonoSingletonProperty<CameraManage>.Instance; } }


        public void Dispose()
        {
            MonoSingletonProperty<CameraManage>.Dispose();
        }

        public void OnSingletonInit()
        {
        }

        /// <summary>
        /// Unity calls OnDisable when the component or its object is disabled, so this routes that
        /// event into Dispose.
        /// </summary>
        void OnDisable()
        {
            Dispose();
        }

        public void OnCreate()
        {
        }

        public void Initialized()
        {
        }

        public override void Clear()
        {
            base.Clear();
        }


        /// <summary>
        /// A duplicate ID is ignored and the first controller stays registered.
        /// </summary>
        public void RegistCamera(string _camID, CameraControl.CameraControlBase _camCtrl)
        {
            if (!dicCameraControl.ContainsKey(_camID))
            {
                dicCameraControl.Add(_camID, _camCtrl);
            }
        }

        /// <summary>
        /// Removing the active controller's ID leaves that controller as the current one.
        /// </summary>
        public void RemoveCamera(string _camID)
        {
            if (dicCameraControl.ContainsKey(_camID))
            {
                bool r = dicCameraControl.Remove(_camID);
            }
        }

        /// <summary>
        /// The previous controller is disabled before the ID is checked, so an unknown ID logs an
        /// error, leaves no controller enabled, and the old one is still reported as current.
        /// Activating the ID that is already active disables it and then enables it again.
        /// </summary>
        public void ActiveCamera(string _camID)
        {
            if (mLastCameraController != null)
            {
                mLastCameraController.SetEnable(false);
            }

            CameraControl.CameraControlBase _ctrl = null;
            if (!dicCameraControl.ContainsKey(_camID))
            {
                Debug.LogError(_camID + "not in manager!");
                return;
            }
            _ctrl = dicCameraControl[_camID];
            mCurrentCameraController = _ctrl;
            _ctrl.SetEnable(true);

            // After a successful switch this equals the current controller; it is kept so the next
            // call can disable it.
            mLastCameraController = mCurrentCameraController;
        }

        /// <summary>
        /// Has no effect when no camera has been activated.
        /// </summary>
        public void SetCurrentEnableControl(bool _enable)
        {
            if (mCurrentCameraController != null)
            {
                mCurrentCameraController.IsEnableControl = _enable;
            }
        }


        #region 相机控制接口
        /// <summary>
        /// Each method in this region assumes a camera was activated; with none,
        /// mCurrentCameraController is null and the call throws NullReferenceException.
        /// </summary>
        public void MoveToTarget(GameObject _target, Action _action = null)
        {
            mCurrentCameraController.MoveToTarget(_target, _action);
        }

        public void SetToTarget(GameObject _target)
        {
            mCurrentCameraController.SetToTarget(_target);
        }

        public void SetCameraData(CameraBasicData _data)
        {
            mCurrentCameraController.SetCameraData(_data);
        }

        public void Lock()
        {
            mCurrentCameraController.Lock();
        }

        public void UnLock()
        {
            mCurrentCameraController.Unlock();
        }

        public void SwitchCameraLight(bool _switch)
        {
            mCurrentCameraController.SwitchCameraLight(_switch);
        }

        public void InitCameraData(object _data)
        {
            mCurrentCameraController.InitCameraData(_data);
        }

        public void ExcuteMessage(string _code, object _data = null)
        {
            mCurrentCameraController.ExcuteMessage(_code, _data);
        }

        public Vector3 WorldToScreenPoint(Vector3 _vec)
        {
            return CurrentCamera.WorldToScreenPoint(_vec);
        }

        public Vector3 ScreenToWorldPoint(Vector3 _vec)
        {
            return CurrentCamera.ScreenToWorldPoint(_vec);
        }

        public CameraBasicData GetCameraData()
        {
            return mCurrentCameraController.GetCameraData();
        }
        #endregion
    }
}
