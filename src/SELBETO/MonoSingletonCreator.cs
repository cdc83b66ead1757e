/*
 * CreateMonoSingleton returns a loaded instance if one is found; otherwise CreateGameObject walks
 * the slash-separated path from a root object, reusing existing nodes and creating missing ones,
 * and the component is fetched or added on the last node. Only a newly created root is marked to
 * survive scene loads.
 */
using System;
using UnityEngine;

namespace SELBETO
{
    /// <summary>
    /// Mono单例的创建：先找场景中已有的组件，没有则按MonoSingletonPath(或类名)创建GameObject再挂上组件
    /// </summary>
    internal static class MonoSingletonCreator
    {
        public static T CreateMonoSingleton<T>() where T : MonoBehaviour
        {
            T instance = UnityEngine.Object.FindObjectOfType<T>();
            if (instance != null)
            {
                return instance;
            }
            GameObject obj = CreateGameObject(typeof(T));
            // The last node may already carry the component when FindObjectOfType missed it, since
            // that search skips inactive objects, so GetComponent is tried before AddComponent.
            instance = obj.GetComponent<T>();
            if (instance == null)
            {
                instance = obj.AddComponent<T>();
            }
            return instance;
        }

        private static GameObject CreateGameObject(Type _type)
        {
            object[] attributes = _type.GetCustomAttributes(typeof(MonoSingletonPath), true);
            // Without the attribute the class name is the path, giving a single root object named
            // after the type.
            string path = attributes.Length > 0 ? ((MonoSingletonPath)attributes[0]).PathInHierarchy : _type.Name;
            string[] names = path.Split('/');
            GameObject obj = null;
            for (int i = 0; i < names.Length; i++)
            {
                // Empty segments from leading, trailing or doubled slashes are skipped, so
                // "/A//B/" walks A then B.
                if (string.IsNullOrEmpty(names[i]))
                {
                    continue;
                }
                // The first segment must be a root object; later segments hold no slash, so
                // Transform.Find looks only among direct children.
                Transform child = obj == null ? FindRoot(names[i]) : obj.transform.Find(names[i]);
                if (child == null)
                {
                    GameObject node = new GameObject(names[i]);
                    if (obj == null)
                    {
                        // Only a new root is kept across scene loads, and children created under
                        // it persist with it; an existing root found by name is left as it is.
                        UnityEngine.Object.DontDestroyOnLoad(node);
                    }
                    else
                    {
                        node.transform.SetParent(obj.transform);
                    }
                    child = node.transform;
                }
                obj = child.gameObject;
            }
            return obj;
        }

        private static Transform FindRoot(string _name)
        {
            GameObject root = GameObject.Find(_name);
            // GameObject.Find sees only active objects and may return a nested one with that name;
            // only a parentless match counts as a root, otherwise a new root is created.
            if (root != null && root.transform.parent == null)
            {
                return root.transform;
            }
            return null;
        }
    }
}
