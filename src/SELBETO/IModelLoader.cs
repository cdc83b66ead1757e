/*
 * Declares a coroutine that loads a model by path with progress and result callbacks, and an
 * unload by bundle ID.
 */
using System;
using System.Collections;

namespace SELBETO
{
    /// <summary>
    /// 模型装载接口
    /// </summary>
    public interface IModelLoader
    {
        IEnumerator LoadAsyn(string _path, Action<float> _progress, Action<object> _action = null);

        void Unload(string _bundleID);
    }
}
