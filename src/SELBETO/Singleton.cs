/*
 * Lazily created per-type singleton: the first read of Instance builds T through its parameterless
 * constructor, which may be non-public, and runs OnCreate before any caller gets the object.
 */
using System;

namespace SELBETO
{
    /// <summary>
    /// 普通(非Mono)单例基类，第一次取Instance时创建并调用OnCreate
    /// </summary>
    public abstract class Singleton<T> where T : Singleton<T>
    {
        private static T mInstance;
        private static readonly object mLock = new object();

        public static T Instance
        {
            get
            {
                // Creation and OnCreate both run under the lock, so concurrent first reads produce
                // one instance.
                lock (mLock)
                {
                    if (mInstance == null)
                    {
                        mInstance = (T)Activator.CreateInstance(typeof(T), true);
                        mInstance.OnCreate();
                    }
                }
                return mInstance;
            }
        }

        public virtual void OnCreate()
        {
        }
    }
}
