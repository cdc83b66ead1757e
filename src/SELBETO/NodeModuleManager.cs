/*
 * Event registry for node codes. Both singleton hooks call NodeControllor.Instance.OnInit, so
 * bringing this manager up also creates the node controller and binds NodeView.EXECUTE to it.
 * OnDisable disposes only this singleton.
 */
using UnityEngine;

namespace SELBETO
{
    [MonoSingletonPath("[模块管理器]/NodeModuleManager")]
    public class NodeModuleManager : ManageBase, ISingleton
    {
        public static NodeModuleManager Instance
        {
            get
            {
                return MonoSingletonProperty<NodeModuleManager>.Instance;
            }
        }

        public new void Dispose()
        {
            MonoSingletonProperty<NodeModuleManager>.Dispose();
        }

        public void OnCreate()
        {
            NodeControllor.Instance.OnInit();
        }

        public void OnSingletonInit()
        {
            NodeControllor.Instance.OnInit();
        }

        private void OnDisable()
        {
            Dispose();
        }
    }
}
