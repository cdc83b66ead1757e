// Stand-in for UnityEngine.GameObject: a named, activatable node holding a Transform and components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal string m_Tag = "Untagged";
        internal int m_Layer;
        // a prefab asset from Resources.Load: not in the scene, no messages
        internal bool m_IsAsset;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            m_Name = name ?? "";
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Transform.m_Name = m_Name;
            m_Components.Add(m_Transform);
            PlayerLoop.Register(this);
        }

        // an object made by Instantiate or by the prefab loader: no messages until its components are in place
        internal GameObject(string name, bool rectTransform)
        {
            m_Name = name ?? "";
            m_Transform = rectTransform ? new RectTransform() : new Transform();
            m_Transform.m_GameObject = this;
            m_Transform.m_Name = m_Name;
            m_Components.Add(m_Transform);
        }

        public Transform transform { get { return m_Transform; } }

        public GameObject gameObject { get { return this; } }

        public int layer
        {
            get { return m_Layer; }
            set { m_Layer = value; }
        }

        public bool activeSelf { get { return m_ActiveSelf; } }

        /// <summary>
        /// activeInHierarchy is internal in this stub, while Unity exposes it as a public property.
        /// </summary>
        internal bool activeInHierarchy
        {
            get
            {
                for (var t = m_Transform; t != null; t = t.m_Parent)
                    if (!t.m_GameObject.m_ActiveSelf) return false;
                return !m_Destroyed;
            }
        }

        public void SetActive(bool value)
        {
            PlayerLoop.SetActive(this, value);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)PlayerLoop.AddComponent(this, typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            return PlayerLoop.AddComponent(this, componentType);
        }

        public T GetComponent<T>()
        {
            foreach (var c in m_Components)
                if (c is T t && !c.m_Destroyed) return t;
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in m_Components)
                if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in m_Components)
                if (c is T t && !c.m_Destroyed) list.Add(t);
            return list.ToArray();
        }

        // depth first, over active objects only, as in Unity
        public T GetComponentInChildren<T>()
        {
            var all = new List<T>();
            Collect(this, all, true);
            return all.Count > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            var all = new List<T>();
            Collect(this, all, false);
            return all.ToArray();
        }

        static bool Collect<T>(GameObject go, List<T> into, bool first)
        {
            if (!go.activeInHierarchy) return false;
            foreach (var c in go.m_Components)
            {
                if (c is T t && !c.m_Destroyed)
                {
                    into.Add(t);
                    if (first) return true;
                }
            }
            foreach (var child in go.m_Transform.m_Children)
                if (Collect(child.m_GameObject, into, first) && first) return true;
            return false;
        }

        public static GameObject Find(string name)
        {
            return PlayerLoop.FindGameObject(name);
        }

        /// <summary>
        /// A tag that no object carries gives null here, and so does a tag that was never defined,
        /// unlike Unity, which throws a UnityException for an undefined tag.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (var go in PlayerLoop.AllGameObjects())
                if (go.activeInHierarchy && go.m_Tag == tag) return go;
            return null;
        }

        /// <summary>
        /// An undefined tag gives an empty array here, where Unity throws a UnityException.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var list = new List<GameObject>();
            foreach (var go in PlayerLoop.AllGameObjects())
                if (go.activeInHierarchy && go.m_Tag == tag) list.Add(go);
            return list.ToArray();
        }
    }
}
