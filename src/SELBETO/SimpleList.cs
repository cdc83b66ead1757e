/*
 * Thin wrapper over a private List<T> that offers indexed access, insertion and removal, but no
 * enumeration and no direct access to the inner list.
 */
using System.Collections.Generic;

namespace SELBETO
{
    /// <summary>
    /// 简单列表
    /// </summary>
    public class SimpleList<T>
    {
        private List<T> mList = new List<T>();

        public int Count
        {
            get { return mList.Count; }
        }

        public T this[int index]
        {
            // The getter and setter throw for an index outside 0..Count-1, as List does.
            get { return mList[index]; }
            set { mList[index] = value; }
        }

        public void Add(T item)
        {
            mList.Add(item);
        }

        public void Insert(int index, T item)
        {
            mList.Insert(index, item);
        }

        /// <summary>
        /// 移除并返回该元素，不存在时返回默认值
        /// </summary>
        public T Remove(T item)
        {
            // Finds the first equal element; for [x,y,x], Remove(x) returns x and leaves [y,x]. A
            // miss returns default(T), which for reference types looks the same as removing a
            // stored null.
            int index = mList.IndexOf(item);
            if (index < 0)
            {
                return default(T);
            }
            T removed = mList[index];
            mList.RemoveAt(index);
            return removed;
        }

        public void RemoveAt(int index)
        {
            mList.RemoveAt(index);
        }

        public bool Contains(T item)
        {
            return mList.Contains(item);
        }

        public void Clear()
        {
            mList.Clear();
        }
    }
}
