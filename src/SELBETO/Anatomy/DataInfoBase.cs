/*
 * Serializable store with an InfoList plus an id lookup dictionary. The dictionary is filled only
 * through Add, never from InfoList here. Add keeps the first entry for an id, and an object that
 * is not a T is stored as null. Unknown ids return null from Get, GetInfo and the indexer. Dispose
 * clears only the dictionary.
 */
namespace SELBETO.Anatomy
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    [Serializable]
    public class DataInfoBase<T> : IDataInfo, IDisposable where T : class
    {
        [SerializeField]
        public List<T> InfoList = new List<T>();

        protected Dictionary<string, T> dicInfo = new Dictionary<string, T>();

        public void Add(string _id, object _case)
        {
            if (!dicInfo.ContainsKey(_id))
            {
                dicInfo.Add(_id, _case as T);
            }
        }

        public T this[string _id] {
            get {
                return GetInfo(_id);
            }
        }

        public virtual void Init()
        {
            
        }

        public bool Contains(string _id)
        {
            return dicInfo.ContainsKey(_id);
        }

        public object Get(string _id)
        {
            if (dicInfo.ContainsKey(_id))
            {
                return dicInfo[_id];
            }
            else
                return null;
        }

        public virtual T GetInfo(string _id)
        {
            if (dicInfo.ContainsKey(_id))
            {
                return dicInfo[_id];
            }
            else
                return default(T);
        }

        public void Dispose()
        {
            dicInfo.Clear();
        }
    }
}
