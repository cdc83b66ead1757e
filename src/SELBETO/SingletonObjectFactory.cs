/*
 * Object factory that keeps one instance per exact runtime type in a dictionary. CreateObject
 * either builds an instance the first time a type is requested or registers an existing object
 * under its type. GetObject only looks up, and ReleaseObject keeps everything. Clear disposes
 * every stored IDisposable before forgetting all instances.
 */
using System;
using System.Collections.Generic;

namespace SELBETO
{
    /// <summary>
    /// 单例工厂模式
    /// 每个类型只创建一个实例，之后总是返回这个实例
    /// </summary>
    public class SingletonObjectFactory : IObjectFactory
    {
        private Dictionary<Type, object> dicInstance;

        public SingletonObjectFactory()
        {
            dicInstance = new Dictionary<Type, object>();
        }

        /// <summary>
        /// 已有实例时直接返回它，参数不再使用
        /// </summary>
        public object CreateObject(Type _type, params object[] _params)
        {
            object obj;
            if (dicInstance.TryGetValue(_type, out obj))
            {
                return obj;
            }
            // Without arguments, a non-public parameterless constructor is allowed too; with
            // arguments, only a public constructor matching them is used.
            obj = _params == null || _params.Length == 0
                ? Activator.CreateInstance(_type, true)
                : Activator.CreateInstance(_type, _params);
            dicInstance.Add(_type, obj);
            return obj;
        }

        /// <summary>
        /// 已有对象作为它的类型的单例
        /// </summary>
        public object CreateObject(object _target)
        {
            // Indexer assignment replaces any instance already stored for the type, unlike the Add
            // in the other overload.
            dicInstance[_target.GetType()] = _target;
            return _target;
        }

        /// <summary>
        /// 未创建时返回null
        /// </summary>
        public object GetObject(Type _type)
        {
            object obj;
            dicInstance.TryGetValue(_type, out obj);
            return obj;
        }

        /// <summary>
        /// 单例不回收，实例继续保留
        /// </summary>
        public void ReleaseObject(object _obj)
        {
        }

        /// <summary>
        /// 释放所有实例
        /// </summary>
        public void Clear()
        {
            foreach (var item in dicInstance)
            {
                var disposable = item.Value as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
            dicInstance.Clear();
        }
    }
}
