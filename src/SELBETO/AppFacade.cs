/*
 * Keeps a static registry of objects keyed by string, and a separately settable IResLoad. The
 * generic overloads use the type's full name, typeof(T).ToString(), as the key. Registration keeps
 * the first value for a key, so a repeated RegistObject with the same id is ignored rather than
 * replacing the earlier value.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SELBETO
{

    public class AppFacade
    {
        private static IResLoad mResManger;

        public static IResLoad ResManger
        {
            get { return mResManger; }
            set { mResManger = value; }
        }

        private static Dictionary<string, object> dicObject = new Dictionary<string, object>();

        public static void Clear()
        {
            foreach (var item in new List<KeyValuePair<string, object>>(dicObject))
            {
                dicObject[item.Key] = null;
            }
            dicObject.Clear();
        }

        public static void RegistObject<T>(object _object) where T : class
        {
            RegistObject(typeof(T).ToString(), _object);
        }

        public static void RegistObject(string _id, object _object)
        {
            if (!dicObject.ContainsKey(_id))
            {
                dicObject.Add(_id, _object);
            }
        }

        public static void RemoveObject<T>() where T : class
        {
            RemoveObject(typeof(T).ToString());
        }

        public static void RemoveObject(string _id)
        {
            if (dicObject.ContainsKey(_id))
            {
                dicObject[_id] = null;
                dicObject.Remove(_id);
            }
        }

        /// <summary>
        /// Returns null both when the id is absent and when the stored object is not a T, because
        /// the lookup uses an as-cast.
        /// </summary>
        public static T GetObject<T>(string _id) where T : class
        {
            if (dicObject.ContainsKey(_id))
            {
                return dicObject[_id] as T;
            }
            return null;
        }

        public static T GetObject<T>() where T : class
        {
            return GetObject<T>(typeof(T).ToString());
        }
    }
}
