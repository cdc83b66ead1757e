/*
 * Stores handlers as plain Delegates in one list per message name, so no-argument and typed
 * handlers can share a name. A broadcast copies that list and calls only handlers that cast to the
 * matching Action type; Broadcast<int> skips both Action and Action<string> registered under the
 * same name. Removal drops the last matching handler and deletes a name whose list becomes empty.
 */
using System;
using System.Collections.Generic;

namespace SELBETO
{
    /// <summary>
    /// 消息中心：按消息名保存监听，广播时依次调用参数类型相符的监听
    /// </summary>
    public class Messenger : IMessenger
    {
        /// <summary>
        /// Message name to its handlers in the order they were added; a name is present only while
        /// its list holds at least one handler.
        /// </summary>
        private readonly Dictionary<string, List<Delegate>> eventTable = new Dictionary<string, List<Delegate>>();

        /// <summary>
        /// 同一个监听可以添加多次，广播时调用多次
        /// </summary>
        public void AddListener(string eventType, Action handler)
        {
            Add(eventType, handler);
        }

        public void AddListener<T>(string eventType, Action<T> handler)
        {
            Add(eventType, handler);
        }

        /// <summary>
        /// 每次移除一个（最后添加的那个）
        /// </summary>
        public void RemoveListener(string eventType, Action handler)
        {
            Remove(eventType, handler);
        }

        public void RemoveListener<T>(string eventType, Action<T> handler)
        {
            Remove(eventType, handler);
        }

        /// <summary>
        /// 调用该消息名下的无参监听
        /// </summary>
        public void Broadcast(string eventType)
        {
            foreach (Delegate d in Snapshot(eventType))
            {
                Action action = d as Action;
                // Handlers added with a parameter under the same name fail this cast and are
                // skipped.
                if (action != null)
                {
                    action();
                }
            }
        }

        /// <summary>
        /// 调用该消息名下参数为T的监听
        /// </summary>
        public void Broadcast<T>(string eventType, T arg1)
        {
            foreach (Delegate d in Snapshot(eventType))
            {
                Action<T> action = d as Action<T>;
                if (action != null)
                {
                    action(arg1);
                }
            }
        }

        private void Add(string eventType, Delegate handler)
        {
            // A null handler is ignored, so no name ever gets an entry without a handler.
            if (handler == null)
            {
                return;
            }
            List<Delegate> list;
            if (!eventTable.TryGetValue(eventType, out list))
            {
                list = new List<Delegate>();
                eventTable.Add(eventType, list);
            }
            list.Add(handler);
        }

        private void Remove(string eventType, Delegate handler)
        {
            List<Delegate> list;
            if (handler == null || !eventTable.TryGetValue(eventType, out list))
            {
                return;
            }
            // Delegate equality compares method and target, so a separately created delegate for
            // the same method still matches; with A added twice, one removal leaves one A.
            int index = list.LastIndexOf(handler);
            if (index >= 0)
            {
                list.RemoveAt(index);
            }
            // Drops the name once its last handler is gone, keeping the table free of empty lists.
            if (list.Count == 0)
            {
                eventTable.Remove(eventType);
            }
        }

        // 监听在广播过程中可能增删，所以先复制一份
        private List<Delegate> Snapshot(string eventType)
        {
            List<Delegate> list;
            if (!eventTable.TryGetValue(eventType, out list))
            {
                // An unknown name yields an empty copy, so broadcasting it calls nothing and does
                // not throw.
                return new List<Delegate>();
            }
            return new List<Delegate>(list);
        }
    }
}
