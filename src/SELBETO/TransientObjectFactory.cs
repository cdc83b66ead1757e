/*
 * Object factory that creates a new instance on every request and stores only constructor
 * arguments per type. CreateObject records the arguments and builds one object, and GetObject
 * builds another with the last recorded arguments. ReleaseObject disposes the object it is given.
 */
using System;
using System.Collections.Generic;

namespace SELBETO
{
    /// <summary>
    /// 多例工厂模式
    /// 每次取对象都新建一个，构造参数用注册时传入的参数
    /// </summary>
    public class TransientObjectFactory : IObjectFactory
    {
        private Dictionary<Type, object[]> dicParams;

        public TransientObjectFactory()
        {
            dicParams = new Dictionary<Type, object[]>();
        }

        /// <summary>
        /// 记下构造参数并新建一个对象
        /// </summary>
        public object CreateObject(Type _type, params object[] _params)
        {
            // Each call overwrites the type's saved arguments, so later GetObject calls use the
            // newest set; null is stored as an empty array.
            dicParams[_type] = _params ?? new object[0];
            return NewObject(_type);
        }

        /// <summary>
        /// 记下对象的类型（无参构造），返回对象本身
        /// </summary>
        public object CreateObject(object _target)
        {
            Type t = _target.GetType();
            // Registers the type with no arguments only when it has no entry yet, so earlier
            // arguments are kept; the object itself is not stored.
            if (!dicParams.ContainsKey(t))
            {
                dicParams.Add(t, new object[0]);
            }
            return _target;
        }

        /// <summary>
        /// 每次都新建
        /// </summary>
        public object GetObject(Type _type)
        {
            return NewObject(_type);
        }

        /// <summary>
        /// 多例对象不保存，回收时只释放它
        /// </summary>
        public void ReleaseObject(object _obj)
        {
            var disposable = _obj as IDisposable;
            if (disposable != null)
            {
                disposable.Dispose();
            }
        }

        public void Clear()
        {
            dicParams.Clear();
        }

        private object NewObject(Type _type)
        {
            object[] _params;
            // An unknown type or empty arguments falls back to the parameterless constructor,
            // where non-public is allowed; otherwise a public constructor matching the saved
            // arguments is used.
            if (dicParams.TryGetValue(_type, out _params) && _params.Length > 0)
            {
                return Activator.CreateInstance(_type, _params);
            }
            return Activator.CreateInstance(_type, true);
        }
    }
}
