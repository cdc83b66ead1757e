/*
 * Event registry for UI codes, exposed through Instace. Both singleton hooks call
 * UIControlManager.Instance.OnInit, so creating this manager also creates the UI controller and
 * binds its ten codes.
 */
using UnityEngine;

namespace SELBETO
{
    [MonoSingletonPath("[模块管理器]/UIModuleManager")]
    public class UIModuleManager : ManageBase, ISingleton
    {
        public static UIModuleManager Instace
        {
            get
            {
                return MonoSingletonProperty<UIModuleManager>.Instance;
            }
        }

        public new void Dispose()
        {
            MonoSingletonProperty<UIModuleManager>.Dispose();
        }

        #region 单例实现IManager

        public void OnCreate()
        {
            UIControlManager.Instance.OnInit();
        }

        public void OnSingletonInit()
        {
            UIControlManager.Instance.OnInit();
        }

        private void OnDisable()
        {
            Dispose();
        }

        #endregion 单例实现IManager
    }
}
