/*
 * Caches the component in a static field per T, so each subclass keeps its own; a destroyed
 * component compares equal to null under Unity's rules and is looked up or created again on the
 * next access.
 */
using UnityEngine;

namespace SELBETO
{
    /// <summary>
    /// Mono单例基类：第一次取Instance时在场景中查找或创建，创建后调用OnCreate
    /// </summary>
    public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
    {
        protected static T mInstance;

        public static T Instance
        {
            get
            {
                if (mInstance == null)
                {
                    T instance = MonoSingletonCreator.CreateMonoSingleton<T>();
                    // Awake中可能已经取过Instance，只初始化一次
                    if (mInstance == null || mInstance != instance)
                    {
                        mInstance = instance;
                        // OnCreate runs for every new assignment, so a replacement made after the
                        // old instance was destroyed gets it again.
                        mInstance.OnCreate();
                    }
                }
                return mInstance;
            }
        }

        /// <summary>
        /// 单例创建后调用
        /// </summary>
        public virtual void OnCreate()
        {
        }
    }
}
