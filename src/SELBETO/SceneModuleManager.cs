/*
 * Singleton manager of the scene module. Creating it runs SceneController.OnInit, which binds the
 * scene events, and disabling it disposes the singleton.
 */
using UnityEngine;

namespace SELBETO
{
        public class SceneModuleManager : ManageBase, ISingleton
        {


                public static SceneModuleManager Instance => MonoSingletonProperty<SceneModuleManager>.Instance;

                public void Dispose()
                {
                        MonoSingletonProperty<SceneModuleManager>.Dispose();
                }

                public void OnSingletonInit()
                {
                        // OnSingletonInit and OnCreate each trigger the controller's OnInit.
                        SceneController.Instance.OnInit();
                }

                public void OnCreate()
                {
                        SceneController.Instance.OnInit();
                }

                private void OnDisable()
                {
                        Dispose();
                }
        }
}
