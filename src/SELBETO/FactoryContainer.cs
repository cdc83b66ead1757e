/*
 * Maps registration names to shared object factories and forwards the creation, lookup and release
 * of objects to them. Register checks the type, takes one factory per FactoryType value from
 * GetFactory, has that factory create an instance at once, and stores the factory under the name.
 * The type-based overloads use a type's full name as the key. GetObject and ReleaseObject look the
 * factory up by that same key, so a caller must use one key for all three steps. Container offers
 * a process-wide instance, and Dispose and Clear empty the name map.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace SELBETO
{
    public class FactoryContainer : IFactoryContainer
    {
        /// <summary>
        /// Maps names to factories. Several names can share one factory object, because GetFactory
        /// returns the same instance for every registration of a given FactoryType.
        /// </summary>
        private Dictionary<string, IObjectFactory> container =
            new Dictionary<string, IObjectFactory>();

        private static FactoryContainer mContainer;
        /// <summary>
        /// Created lazily on first read. After Dispose clears the static field, the next read
        /// builds a new, empty container.
        /// </summary>
        public static FactoryContainer Container
        {
            get
            {
                if (mContainer == null)
                {
                    mContainer = new FactoryContainer();
                }

                return mContainer;
            }
        }

        public FactoryContainer()
        {

        }
        private IObjectFactory singletonFactory;
        private IObjectFactory transientFactory;
        private IObjectFactory poolFactory;
        private IObjectFactory monoSingletonFactory;
        /// <summary>
        /// Each factory is built on first request and then reused by this container. Any
        /// FactoryType value not listed here, Transient included, falls to the transient factory.
        /// </summary>
        private IObjectFactory GetFactory(FactoryType _factoryType)
        {
            switch (_factoryType)
            {
                case FactoryType.MonoSingleton:
                    if (monoSingletonFactory == null)
                    {
                        monoSingletonFactory = new MonoSingletonObjectFactory();
                    }
                    return monoSingletonFactory;
                case FactoryType.Pool:
                    if (poolFactory == null)
                    {
                        poolFactory = new PoolObjectFactory();
                    }
                    return poolFactory;
                case FactoryType.Singleton:
                    if (singletonFactory == null)
                    {
                        singletonFactory = new SingletonObjectFactory();
                    }
                    return singletonFactory;
                default:
                    if (transientFactory == null)
                    {
                        transientFactory = new TransientObjectFactory();
                    }
                    return transientFactory;
            }
        }



        public void Dispose()
        {
            mContainer = null;
            Clear();
        }



        /// <summary>
        /// An instance is created through the factory right away, so errors from its CreateObject
        /// show up at registration rather than at GetObject. A name already in the map throws,
        /// whatever the FactoryType.
        /// </summary>
        public void Register(string _name, Type _type, FactoryType _factoryType = FactoryType.Transient, params object[] _params)
        {
            if (_type.IsAbstract || _type.IsInterface)
            {
                throw new Exception("目标对象是抽象类或者接口");
            }
            if (container.ContainsKey(_name))
            {
                throw new Exception("目标容器已被注册" + _name);
            }
            IObjectFactory factory = GetFactory(_factoryType);
            Debug.Log(factory);
            object obj = factory.CreateObject(_type, _params);

            container.Add(_name, factory);
        }

        /// <summary>
        /// The key is _type1's full name, and _type2 is the class that gets built. For
        /// Register&lt;IFoo, Foo&gt;() with IFoo in namespace Game, the key is "Game.IFoo" while
        /// Foo is instantiated.
        /// </summary>
        public void Register(Type _type1, Type _type2, FactoryType _factoryType = FactoryType.Transient, params object[] _params)
        {
            Register(_type1.ToString(), _type2, _factoryType, _params);
        }


        public void Register<TClass>(string _name, FactoryType _factoryType = FactoryType.Transient, params object[] _params) where TClass : class
        {
            Register(_name, typeof(TClass), _factoryType, _params);
        }


        public void Register<TClass>(FactoryType _factoryType = FactoryType.Transient, params object[] _params) where TClass : class
        {
            Register(typeof(TClass), typeof(TClass), _factoryType, _params);
        }

        public void Register<TInterface, TClass>(FactoryType _factoryType = FactoryType.Transient, params object[] _params) where TClass : class, TInterface
        {
            Register(typeof(TInterface), typeof(TClass), _factoryType, _params);
        }

        /// <summary>
        /// Stores an existing object under TClass's full name instead of building one. No abstract
        /// or interface check is made here, and _target goes to the factory's CreateObject(object)
        /// overload.
        /// </summary>
        public void Register<TClass>(object _target, FactoryType _factoryType = FactoryType.Transient) where TClass : class
        {
            var type = typeof(TClass);
            if (container.ContainsKey(type.ToString()))
            {
                throw new Exception("目标容器已被注册" + type.ToString());
            }
            IObjectFactory factory = GetFactory(_factoryType);
            object obj = factory.CreateObject(_target);
            container.Add(type.ToString(), factory);
        }



        /// <summary>
        /// An unknown name throws instead of returning null.
        /// </summary>
        public object GetObject(string _name, Type _type2)
        {
            if (!container.ContainsKey(_name))
            {
                throw new Exception("目标容器未找到factory" + _name);
            }
            return container[_name].GetObject(_type2);
        }
        public object GetObject(Type _type1, Type _type2)
        {
            return GetObject(_type1.ToString(), _type2);
        }

        /// <summary>
        /// With no name, both the key and the requested type are T, which fits registrations made
        /// with Register&lt;TClass&gt;(). A result that is not a T comes back as null through the
        /// as cast.
        /// </summary>
        public T GetObject<T>(string _name = null) where T : class
        {
            object o = GetObject(_name ?? typeof(T).ToString(), typeof(T));
            return o as T;
        }

        /// <summary>
        /// Looks up TInterface's key but asks the factory for TClass, matching a
        /// Register&lt;TInterface, TClass&gt; call.
        /// </summary>
        public TClass GetObject<TInterface, TClass>(FactoryType _factoryType = FactoryType.Transient) where TClass : class, TInterface, new()
        {
            object o = GetObject(typeof(TInterface), typeof(TClass));
            return o as TClass;
        }



        public void ReleaseObject(string _name, object _Target)
        {
            if (!container.ContainsKey(_name))
            {
                throw new Exception("目标容器未找到factory" + _name);
            }
            container[_name].ReleaseObject(_Target);
        }

        public void ReleaseObject(Type _type, object _Target)
        {
            if (!container.ContainsKey(_type.ToString()))
            {
                throw new Exception("目标容器未找到factory" + _type);
            }
            container[_type.ToString()].ReleaseObject(_Target);
        }

        public void ReleaseObject<T>(object _Target)
        {
            ReleaseObject(typeof(T), _Target);
        }

        /// <summary>
        /// If the type implements interfaces, only interface keys that are registered get the
        /// release; when none match, the release goes to the concrete type's registration.
        /// </summary>
        public void ReleaseObject(object _Target)
        {
            Type t = _Target.GetType();
            var inter = t.GetInterfaces();
            if (inter.Length > 0)
            {
                bool released = false;
                // Every registered interface key triggers its own release, so an object whose type
                // implements two registered interfaces is handed to both factories.
                for (int i = 0; i < inter.Length; i += 1)
                {
                    if (container.ContainsKey(inter[i].ToString()))
                    {
                        ReleaseObject(inter[i], _Target);
                        released = true;
                    }
                }
                if (!released)
                {
                    ReleaseObject(t, _Target);
                }
            }
            else
            {
                ReleaseObject(t, _Target);
            }
        }




        /// <summary>
        /// Clear runs once per name, so a factory shared by several names is cleared several times.
        /// The factory fields themselves are kept, so later registrations reuse the same factory
        /// objects. GC.Collect then forces a full collection.
        /// </summary>
        public void Clear()
        {
            foreach (var key in container)
            {
                key.Value.Clear();
            }

            container.Clear();
            GC.Collect();
        }
    }
}
