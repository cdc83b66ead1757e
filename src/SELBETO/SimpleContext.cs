/*
 * Process-wide registry of objects keyed by string, held in a static dictionary so every instance
 * shares it. Regist keeps the first object stored under an ID, and the generic overloads use
 * typeof(T).ToString() as the ID. Get returns null for a missing ID or for an object that is not
 * of type T.
 */
using System;
using System.Collections.Generic;
namespace SELBETO
{
    [Obsolete]
    /// <summary>简易框架上下文</summary>
    public class SimpleContext
    {
        public SimpleContext()
        {

        }
        static Dictionary<string, object> dicObject = new Dictionary<string, object>();
        /// <summary>清空</summary>
        public static void Clear()
        {
            // Walks a copy of the keys, setting each entry to null, before the dictionary is
            // emptied.
            using (List<string>.Enumerator iter = new List<string>(dicObject.Keys).GetEnumerator())
            {
                while (iter.MoveNext())
                {
                    var current = iter.Current;
                    dicObject[current] = null;
                }
            }
            dicObject.Clear();
        }

        /// <summary>注册类别</summary>
        public static void Regist(string _id, object _object)
        {
            if (!dicObject.ContainsKey(_id))
            {
                dicObject.Add(_id, _object);
            }
        }

        /// <summary>重载注册对象</summary>
        /// <typeparam name="T">对象类别</typeparam>
        public static void Regist<T>(T _object)
        {
            // The key comes from the compile-time T, not the object's runtime type: a CameraManage
            // registered through a variable typed object is stored under "System.Object".
            Regist(typeof(T).ToString(), _object);
        }

        /// <summary>通过ID获取对象</summary>
        public static T Get<T>(string _id) where T : class
        {
            if (dicObject.ContainsKey(_id))
            {
                // The as cast yields null instead of throwing when the stored object is not a T.
                return dicObject[_id] as T;
            }
            else
            {
                return null;
            }
        }

        /// <summary>重载：通过类别获取对象</summary>
        public static T Get<T>() where T : class
        {
            return Get<T>(typeof(T).ToString());
        }

        public static void Remove<T>() where T : class
        {
            Remove(typeof(T).ToString());
        }

        /// <summary>
        /// Unknown IDs are ignored.
        /// </summary>
        public static void Remove(string _id)
        {
            if (dicObject.ContainsKey(_id))
            {
                dicObject[_id] = null;
                bool r = dicObject.Remove(_id);
            }
        }
    }
}
