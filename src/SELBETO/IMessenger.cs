/*
 * Gives each of AddListener and RemoveListener a no-argument and a generic one-argument overload,
 * so a handler's signature decides which Broadcast form reaches it; Messenger implements this.
 */
using System;

namespace SELBETO
{
    /// <summary>
    /// 消息中心接口：按消息名添加、移除监听并广播
    /// </summary>
    public interface IMessenger
    {
        void AddListener(string eventType, Action handler);

        void AddListener<T>(string eventType, Action<T> handler);

        void RemoveListener(string eventType, Action handler);

        void RemoveListener<T>(string eventType, Action<T> handler);

        void Broadcast(string eventType);

        void Broadcast<T>(string eventType, T arg1);
    }
}
