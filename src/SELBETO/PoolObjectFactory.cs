/*
 * Keeps a list of created objects per exact runtime type, each flagged as in use or free.
 * CreateObject builds a new instance, adds it already marked in use and returns it. GetObject
 * hands back the first free entry and marks it used, or returns null when none is free.
 * ReleaseObject marks the entry free again or, once the list is longer than max, disposes the
 * object and removes it. Objects are matched by GetType(), so a subclass instance never lands in
 * its base type's list.
 */
using System;
using System.Collections.Generic;

namespace SELBETO
{
    /// <summary>
    /// 对象池模式工厂
    /// 由于每一个类型的factory实例都是在一个缓冲池中
    /// </summary>
    public class PoolObjectFactory : IObjectFactory
    {
        /// <summary>
        /// Defaults are 2 and 100. max is the list length above which released objects are
        /// destroyed instead of returned to the pool.
        /// </summary>
        private readonly int min,max;
        private readonly bool limit;
        private Dictionary<Type, List<PoolData>> dicPoolList;
        /// <summary>
        /// One pooled object and whether it is currently handed out.
        /// </summary>
        private class PoolData
        {
            public bool InUsing { get; set; }
            public object Obj { get; set; }
        }
        public PoolObjectFactory()
        {
            min = 2;
            max = 100;
            dicPoolList = new Dictionary<Type, List<PoolData>>();
        }

        public PoolObjectFactory(int _min, int _max)
        {
            min = _min;
            max = _max;
            dicPoolList = new Dictionary<Type, List<PoolData>>();
        }

        /// <summary>
        /// Finds the entry for this object by Object.Equals, so a type that overrides Equals can
        /// match a different but equal instance. Returns null when the object was never pooled.
        /// </summary>
        private PoolData GetPoolData(object _obj)
        {
            var t = _obj.GetType();
            if (!dicPoolList.ContainsKey(t))
            {
                throw new Exception($@"对象池中没有此对象{t}");
            }
            var poolList = dicPoolList[t];
            lock (poolList)
            {
                for (int i = 0; i < poolList.Count; i += 1)
                {
                    var entity = poolList[i];
                    if (Object.Equals(entity.Obj, _obj))
                    {
                        return entity;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// 获取对象池数据
        /// </summary>
        private object GetPoolObject(Type _type)
        {
            if (!dicPoolList.ContainsKey(_type))
            {
                throw new Exception($@"对象池中没有此对象{_type}");
            }
            var poolList = dicPoolList[_type];
            lock (poolList)
            {
                if (poolList.Count > 0)
                {
                    if (poolList[0].Obj.GetType() != _type)
                    {
                        throw new Exception($"类型不匹配{poolList[0].Obj.GetType().Name}");
                    }
                }
                // Scans in insertion order, so the oldest free object is reused first.
                for (int i = 0; i < poolList.Count; i += 1)
                {
                    var entity = poolList[i];
                    //未在使用的对象
                    if (!entity.InUsing)
                    {
                        entity.InUsing = true;
                        return entity.Obj;
                    }
                }
                if (poolList.Count >= max && limit)
                {
                    throw new Exception("对象池溢出");
                }
                // Null means no object is free; nothing new is created here.
                return null;
            }
        }

        private void PutObject(object _obj)
        {
            PoolData entity = GetPoolData(_obj);
            if (entity != null)
            {
                entity.InUsing = false;
            }
        }


        public object GetObject(Type _type)
        {
            return GetPoolObject(_type);
        }

        public object GetObject(string _name)
        {
            return GetObject(ReflectUtil.GetType(_name));
        }

        public object GetObject<T>() where T : class, new()
        {
            return GetObject(typeof(T));
        }

        public void ReleaseObject(object _obj)
        {
            Type t = _obj.GetType();
            if (!dicPoolList.ContainsKey(t))
            {
                throw new Exception($@"对象池中没有此对象{t}");
            }
            var poolList = dicPoolList[t];
            //如果大于最大值，直接清除对象
            if (poolList.Count > max)
            {
                var disposable = _obj as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
                PoolData entity = GetPoolData(_obj);
                lock (poolList)
                {
                    bool flag = poolList.Remove(entity);
                    if (poolList.Count <= 0)
                    {
                        dicPoolList.Remove(t);
                    }
                }
            }
            else
            {
                PutObject(_obj);
            }
        }

        /// <summary>
        /// Disposes every pooled object that implements IDisposable, whether in use or not, and
        /// empties the pool.
        /// </summary>
        public void Dispose()
        {
            foreach (var key in dicPoolList)
            {
                foreach (var c in key.Value)
                {
                    var _obj = c.Obj as IDisposable;
                    if (_obj != null)
                    {
                        _obj.Dispose();
                    }
                    c.Obj = null;
                }
            }
            dicPoolList.Clear();
        }

        public object CreateObject(Type _type)
        {
            List<PoolData> poolList;
            if (!dicPoolList.ContainsKey(_type))
            {
                poolList = new List<PoolData>();
                dicPoolList.Add(_type, poolList);
            }
            poolList = dicPoolList[_type];
            lock (poolList)
            {
                if (poolList.Count > 0)
                {
                    if (poolList[0].Obj.GetType() != _type)
                    {
                        throw new Exception($"类型不匹配{poolList[0].Obj.GetType().Name}");
                    }
                }
                // The true argument lets Activator use a non-public parameterless constructor.
                var obj = Activator.CreateInstance(_type, true);
                PoolData entity = new PoolData
                {
                    InUsing = true,
                    Obj = obj
                };
                // The new object is recorded as in use, so GetObject will not hand it out until
                // ReleaseObject frees it.
                poolList.Add(entity);
                return obj;
            }
        }

        public object CreateObject(Type _type, params object[] _params)
        {
            // Empty _params falls back to the parameterless path. Otherwise Activator picks the
            // constructor that matches the argument types.
            if (_params.Length != 0)
            {
                List<PoolData> poolList;
                if (!dicPoolList.ContainsKey(_type))
                {
                    poolList = new List<PoolData>();
                    dicPoolList.Add(_type, poolList);
                }
                poolList = dicPoolList[_type];
                lock (poolList)
                {
                    if (poolList.Count > 0)
                    {
                        if (poolList[0].Obj.GetType() != _type)
                        {
                            throw new Exception($"类型不匹配{poolList[0].Obj.GetType().Name}");
                        }
                    }
                    var obj = Activator.CreateInstance(_type, _params);
                    PoolData entity = new PoolData
                    {
                        InUsing = true,
                        Obj = obj
                    };
                    poolList.Add(entity);
                    return obj;
                }
            }
            else
            {
                return CreateObject(_type);
            }
        }



        public void Clear()
        {
        }

        /// <summary>
        /// Returns the object unchanged and does not add it to any pool.
        /// </summary>
        public object CreateObject(object _target)
        {
            return _target;
        }
    }
}
