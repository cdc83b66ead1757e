/*
 * Wraps a Dictionary and calls listener delegates after each change made through its own members.
 * The indexer setter chooses between update and add by whether the key already exists. Add and
 * Remove fire only after the inner dictionary accepts the change, and Clear reports every former
 * key. Changes made directly on the Value dictionary raise none of the three callbacks.
 */
using System.Collections.Generic;

namespace SELBETO
{
    /// <summary>
    /// 可观察字典：添加、删除、更新时通知监听者
    /// </summary>
    public class ObservableDictionary<TKey, TValue>
    {
        public delegate void AddHandler(TKey key, TValue value);
        public delegate void RemoveHandler(TKey key);
        public delegate void UpdateHandler(TKey key, TValue value);

        /// <summary>
        /// Callbacks are public fields, so a listener can be replaced with = or chained with +=;
        /// each is null until something is assigned.
        /// </summary>
        public AddHandler OnAdd;
        public RemoveHandler OnRemove;
        public UpdateHandler OnUpdate;

        private Dictionary<TKey, TValue> _value = new Dictionary<TKey, TValue>();

        /// <summary>
        /// 字典本身
        /// </summary>
        public Dictionary<TKey, TValue> Value
        {
            get { return _value; }
        }

        public int Count
        {
            get { return _value.Count; }
        }

        /// <summary>
        /// 赋值：已有键触发OnUpdate，新键触发OnAdd
        /// </summary>
        public TValue this[TKey key]
        {
            get { return _value[key]; }
            set
            {
                if (_value.ContainsKey(key))
                {
                    _value[key] = value;
                    if (OnUpdate != null)
                    {
                        OnUpdate(key, value);
                    }
                }
                else
                {
                    // A new key goes through Add, so OnAdd fires rather than OnUpdate; setting
                    // d["a"]=1 and then d["a"]=2 fires OnAdd once and then OnUpdate once.
                    Add(key, value);
                }
            }
        }

        public void Add(TKey key, TValue value)
        {
            // Dictionary.Add throws on a duplicate key, so OnAdd is not raised in that case.
            _value.Add(key, value);
            if (OnAdd != null)
            {
                OnAdd(key, value);
            }
        }

        public bool Remove(TKey key)
        {
            // A missing key returns false without raising OnRemove.
            if (!_value.Remove(key))
            {
                return false;
            }
            if (OnRemove != null)
            {
                OnRemove(key);
            }
            return true;
        }

        public bool ContainsKey(TKey key)
        {
            return _value.ContainsKey(key);
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            return _value.TryGetValue(key, out value);
        }

        /// <summary>
        /// 清空；每个被删除的键触发OnRemove
        /// </summary>
        public void Clear()
        {
            // Keys are copied first because the dictionary's own key collection is emptied by
            // Clear; OnRemove then runs after the entries are already gone.
            List<TKey> keys = new List<TKey>(_value.Keys);
            _value.Clear();
            if (OnRemove != null)
            {
                foreach (TKey key in keys)
                {
                    OnRemove(key);
                }
            }
        }
    }
}
