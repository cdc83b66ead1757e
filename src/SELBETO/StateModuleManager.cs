/*
 * Singleton manager that StateManager returns from GetInstance. Its lifecycle hooks are empty, and
 * disabling it disposes the singleton.
 */
using UnityEngine;

namespace SELBETO
{
        public class StateModuleManager : ManageBase, ISingleton
        {

                public static StateModuleManager Instance => MonoSingletonProperty<StateModuleManager>.Instance;

                public void Dispose()
                {
                        MonoSingletonProperty<StateModuleManager>.Dispose();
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
