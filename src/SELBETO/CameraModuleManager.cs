/*
 * Event registry for camera codes. Its singleton hooks are empty, so the camera controller's codes
 * get registered from CameraControlManager's own init. OnDisable disposes this singleton.
 */
using UnityEngine;

namespace SELBETO
{
    [MonoSingletonPath("[模块管理器]/CameraModuleManager")]
    public class CameraModuleManager : ManageBase, ISingleton
    {
        public static CameraModuleManager Instance
        {
            get
            {
                return MonoSingletonProperty<CameraModuleManager>.Instance;
            }
        }

        public new void Dispose()
        {
            MonoSingletonProperty<CameraModuleManager>.Dispose();
        }

        public void OnCreate()
        {
        }

        public void OnSingletonInit()
        {
        }

        private void OnDisable()
        {
            Dispose();
        }
    }
}
