/*
 * Keeps one cached instance per T in a static field of this generic class, found or created
 * through MonoSingletonCreator, so the target class needs no special base type.
 */
using UnityEngine;

namespace SELBETO
{
    /// <summary>
    /// 以属性方式使用的Mono单例：类本身不用继承MonoSingleton，只要实现ISingleton
    /// </summary>
    public static class MonoSingletonProperty<T> where T : MonoBehaviour, ISingleton
    {
        private static T mInstance;

        public static T Instance
        {
            get
            {
                if (mInstance == null)
                {
                    T instance = MonoSingletonCreator.CreateMonoSingleton<T>();
                    // OnSingletonInit中可能再次取Instance，先赋值
                    if (mInstance == null || mInstance != instance)
                    {
                        mInstance = instance;
                        mInstance.OnSingletonInit();
                    }
                }
                return mInstance;
            }
        }

        /// <summary>
        /// 销毁单例所在的GameObject，下次取Instance会重新创建
        /// </summary>
        public static void Dispose()
        {
            if (mInstance != null)
            {
                // Destroys the whole GameObject, including any other components and children on
                // it, not just the T component.
                Object.Destroy(mInstance.gameObject);
            }
            // Cleared even when no instance exists, so Dispose can be called repeatedly.
            mInstance = null;
        }
    }
}
