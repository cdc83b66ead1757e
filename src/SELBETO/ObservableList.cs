/*
 * Wraps a List<T> and raises a matching delegate after each change made through its members.
 * Whole-list replacement and Clear use OnValueChanged, while Add, Remove, RemoveAt and Update each
 * have their own callback. Remove and Update act on the first element equal to the argument, as
 * found by the list's equality check. Edits made directly on the List returned by Value raise
 * nothing.
 */
using System.Collections;
using System.Collections.Generic;

namespace SELBETO
{
    /// <summary>
    /// 可观察列表：整体替换、添加、删除、更新时通知监听者
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class ObservableList<T> : IEnumerable<T>
    {
        public delegate void ValueChangedHandler(List<T> oldValue, List<T> newValue);
        public delegate void AddHandler(T item);
        public delegate void RemoveHandler(T item);
        public delegate void RemoveAtHandler(int index);
        public delegate void UpdateHandler(T oldItem, T newItem);

        /// <summary>
        /// 整个列表被替换或清空
        /// </summary>
        public ValueChangedHandler OnValueChanged;
        public AddHandler OnAdd;
        public RemoveHandler OnRemove;
        public RemoveAtHandler OnRemoveAt;
        public UpdateHandler OnUpdate;

        private List<T> _value = new List<T>();

        /// <summary>
        /// 列表本身；赋值即整体替换，总会触发OnValueChanged
        /// </summary>
        public List<T> Value
        {
            get { return _value; }
            set
            {
                List<T> oldValue = _value;
                // Null is accepted here; Count and Clear handle a null list, while the other
                // members use the list directly.
                _value = value;
                if (OnValueChanged != null)
                {
                    // Listeners receive the previous list object itself, not a copy.
                    OnValueChanged(oldValue, _value);
                }
            }
        }

        public int Count
        {
            get { return _value == null ? 0 : _value.Count; }
        }

        public T this[int index]
        {
            get { return _value[index]; }
        }

        public void Add(T item)
        {
            _value.Add(item);
            if (OnAdd != null)
            {
                OnAdd(item);
            }
        }

        /// <summary>
        /// 删除第一个相等的元素，找到时触发OnRemove
        /// </summary>
        public bool Remove(T item)
        {
            if (!_value.Remove(item))
            {
                return false;
            }
            if (OnRemove != null)
            {
                OnRemove(item);
            }
            return true;
        }

        public void RemoveAt(int index)
        {
            // RemoveAt throws for an index outside 0..Count-1 before OnRemoveAt can fire; the
            // callback gets only the index, because the item is already gone.
            _value.RemoveAt(index);
            if (OnRemoveAt != null)
            {
                OnRemoveAt(index);
            }
        }

        /// <summary>
        /// 用新元素替换旧元素（第一个相等的），找不到旧元素时不做任何事
        /// </summary>
        public void Update(T oldItem, T newItem)
        {
            // IndexOf uses the element type's equality; for example, in [a,b,a], Update(a,c) gives
            // [c,b,a].
            int index = _value.IndexOf(oldItem);
            if (index < 0)
            {
                return;
            }
            _value[index] = newItem;
            if (OnUpdate != null)
            {
                OnUpdate(oldItem, newItem);
            }
        }

        /// <summary>
        /// 清空；列表原有元素时触发OnValueChanged（旧元素的副本，清空后的列表）
        /// </summary>
        public void Clear()
        {
            // A null list is replaced by an empty one without raising OnValueChanged.
            if (_value == null)
            {
                _value = new List<T>();
                return;
            }
            if (_value.Count == 0)
            {
                return;
            }
            // A copy is needed because the same list object is emptied next; listeners get the old
            // contents and the now-empty live list.
            List<T> oldValue = new List<T>(_value);
            _value.Clear();
            if (OnValueChanged != null)
            {
                OnValueChanged(oldValue, _value);
            }
        }

        public IEnumerator<T> GetEnumerator()
        {
            return _value.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
