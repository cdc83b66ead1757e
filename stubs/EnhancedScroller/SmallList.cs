// Stand-in for EnhancedUI.SmallList<T>: EnhancedScroller's growable list (an array and a Count field).
using System;

namespace EnhancedUI
{
    public class SmallList<T>
    {
        /// <summary>
        /// The array is private here; EnhancedUI's SmallList exposes it as a public field.
        /// </summary>
        private T[] data;

        public int Count = 0;

        public T this[int i]
        {
            get { return data[i]; }
            set { data[i] = value; }
        }

        private void ResizeArray()
        {
            T[] newData = data != null ? new T[Math.Max(data.Length << 1, 64)] : new T[64];
            if (data != null && Count > 0)
                data.CopyTo(newData, 0);
            data = newData;
        }

        public void Clear()
        {
            Count = 0;
        }

        public void Add(T item)
        {
            if (data == null || Count == data.Length)
                ResizeArray();
            data[Count] = item;
            Count++;
        }

        internal void RemoveAt(int index)
        {
            if (data == null || index < 0 || index >= Count)
                return;
            for (int i = index; i < Count - 1; i++)
                data[i] = data[i + 1];
            Count--;
            data[Count] = default(T);
        }
    }
}
