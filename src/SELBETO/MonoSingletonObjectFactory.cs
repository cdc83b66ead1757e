/*
 * Keeps at most one GameObject per MonoBehaviour subtype, each holding a component of that type.
 * CreateObject checks the type's ancestry with GetRooType, then makes a new GameObject with the
 * component and records it. GetObject reads the component back from the recorded GameObject, while
 * ReleaseObject and Clear destroy the GameObjects and drop the records.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SELBETO
{
    /// <summary>
    /// Mono 单例工厂模式
    /// 由于是单例类型，传过来的类型不能是多例类型
    /// 这里是无参构造函数
    /// </summary>
    public class MonoSingletonObjectFactory : IObjectFactory
    {
        private Dictionary<Type, GameObject> dicMono;
        public MonoSingletonObjectFactory()
        {
            dicMono = new Dictionary<Type, GameObject>();
        }
        /// <summary>
        /// Destroys the GameObject and removes its entry, so the type can be created again.
        /// </summary>
        public void ReleaseObject(object _obj)
        {
            Type t = _obj.GetType();
            if (dicMono.ContainsKey(t))
            {
                UnityEngine.Object.Destroy(dicMono[t]);
                dicMono.Remove(t);
            }
        }

        public object GetObject(Type _type)
        {
            // Returns null for a type that was never created or has been released.
            if (dicMono.ContainsKey(_type))
            {
                return dicMono[_type].GetComponent(_type);
            }
            return null;
        }

        public object GetObject(string _name)
        {
            Type t = ReflectUtil.GetType(_name);
            return GetObject(t);
        }

        public object GetObject<T>() where T : class, new()
        {
            var t = typeof(T);
            return GetObject(t);
        }

        public void Dispose()
        {
            dicMono.Clear();

        }

        /// <summary>
        /// Walks BaseType upward and returns MonoBehaviour once some ancestor is exactly
        /// MonoBehaviour, or null when the chain ends. MonoBehaviour itself fails: its base chain
        /// runs Behaviour, Component, UnityEngine.Object, System.Object, then null.
        /// </summary>
        private Type GetRooType(Type _type)
        {
            if (_type.BaseType == null)
            {
                return null;
            }
            var baseType = _type.BaseType;
            if (baseType == typeof(MonoBehaviour))
            {
                return typeof(MonoBehaviour);
            }
            else
            {
                return GetRooType(baseType);
            }
        }

        public object CreateObject(Type _type)
        {
            if (GetRooType(_type) != typeof(MonoBehaviour))
            {
                throw new Exception($"非mono类型{_type}");
            }
            // A second request for the same type returns null instead of the existing component.
            if (!dicMono.ContainsKey(_type))
            {
                GameObject go = new GameObject("SingletonMono_" + _type.ToString() + "_Manager");
                var obj = go.AddComponent(_type);
                dicMono.Add(_type, go);
                return go.GetComponent(_type);
            }
            return null;
        }

        public object CreateObject(Type _type, params object[] _params)
        {
            if (GetRooType(_type) != typeof(MonoBehaviour))
            {
                throw new Exception("非mono类型" + _type);
            }
            if (!dicMono.ContainsKey(_type))
            {
                Debug.Log(_params.Length);
                // A non-null first parameter becomes the GameObject's name through ToString.
                // Otherwise the name is built from the type, as in the parameterless overload.
                GameObject go = new GameObject(_params.Length == 0 || _params[0] == null ? "SingletonMono_" + _type.ToString() + "_Manager" : _params[0].ToString());
                var obj = go.AddComponent(_type);
                dicMono.Add(_type, go);
                return go.GetComponent(_type);
            }
            return null;
        }

        public void Clear()
        {
            foreach (var key in dicMono)
            {
                UnityEngine.Object.Destroy(key.Value);
            }
            dicMono.Clear();
        }

        /// <summary>
        /// Returns the given object unchanged without recording it in dicMono.
        /// </summary>
        public object CreateObject(object _target)
        {
            return _target;
        }
    }
}
