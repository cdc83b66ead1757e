/*
 * A list-backed stack whose top is the list's last element. Peek and Pop return default(T) on an
 * empty stack instead of throwing. Push trims from the bottom, index 0, once the count exceeds
 * maxCount, so the oldest entries are dropped first.
 */
using System;
using System.Collections.Generic;

namespace SELBETO
{
    /// <summary>
    /// 简易堆栈
    /// </summary>
    [Serializable]
    public class SimpleStack<T>
    {
        /// <summary>
        /// 仓库最大值
        /// </summary>
        private int maxCount = 10;

        /// <summary>
        /// 数据集合
        /// </summary>
        private List<T> list = new List<T>();

        public SimpleStack()
        {

        }

        /// <summary>
        /// Write-only. Each later push removes at most one item, so lowering the limit does not
        /// shrink a list that is already larger.
        /// </summary>
        public int MaxCount
        {
            set
            {
                maxCount = value;
            }
        }

        /// <summary>
        /// 数据的个数
        /// </summary>
        public int Count
        {
            get
            {
                return list.Count;
            }
        }

        /// <summary>
        /// 根据下标获取数据
        /// </summary>
        public T this[int i]
        {
            get
            {
                // Index 0 is the bottom, the oldest item, and Count - 1 is the top.
                return list[i];
            }
            set
            {
                list[i] = value;
            }
        }

        /// <summary>
        /// 清除所有数据
        /// </summary>
        public void Clear()
        {
            list.Clear();
        }

        /// <summary>
        /// 判断堆栈仓库是否包
        /// </summary>
        public bool Contains(T item)
        {
            return list.Contains(item);
        }

        /// <summary>
        /// 查看栈顶数据并不删除
        /// </summary>
        public T Peek()
        {
            // For a value type T, this default cannot be told apart from a stored default value.
            if (list.Count == 0)
                return default(T);
            return list[list.Count - 1];
        }
        /// <summary>
        /// 弹出栈顶数据
        /// </summary>
        public T Pop()
        {
            if (list.Count == 0)
                return default(T);
            T colongItem = Peek();
            list.RemoveAt(list.Count - 1);
            return colongItem;
        }
        /// <summary>
        /// 将数据压入栈顶
        /// </summary>
        public void Push(T item)
        {
            //只让数据栈保留最大数量
            if (Count > maxCount)
            {
                // Removing index 0 shifts every remaining element down, so each trim costs time in
                // proportion to the count.
                list.RemoveAt(0);
            }
            list.Add(item);
        }
        /// <summary>
        /// 获取所有数据集合
        /// </summary>
        public T[] ToArray()
        {
            // Returns a copy in bottom-to-top order, the reverse of the order Stack<T>.ToArray
            // gives.
            return list.ToArray();
        }

        /// <summary>
        /// 删除某个数据
        /// </summary>
        public T Remove(T _item)
        {
            // List.Remove deletes only the first equal item, compared with the default equality
            // comparer.
            bool removed = list.Remove(_item);
            return default(T);
        }
    }
}
