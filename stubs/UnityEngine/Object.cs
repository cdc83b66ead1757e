// Stand-in for UnityEngine.Object: the base of every engine object. A destroyed object compares equal to null;
// Instantiate deep-copies, Destroy takes effect at the end of the frame, DestroyImmediate at once.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        // set once the object is destroyed (at end of frame for Destroy, at once for DestroyImmediate)
        internal bool m_Destroyed;
        internal bool m_DestroyPending;
        internal string m_Name = "";
        static int s_NextInstanceID;
        readonly int m_InstanceID = System.Threading.Interlocked.Increment(ref s_NextInstanceID);

        public Object() { }

        /// <summary>An id unique to this object for the run.</summary>
        public int GetInstanceID()
        {
            return m_InstanceID;
        }

        public string name
        {
            // a component has its GameObject's name
            get { return this is Component c && !ReferenceEquals(c.m_GameObject, null) ? c.m_GameObject.m_Name : m_Name; }
            set
            {
                if (this is Component c && !ReferenceEquals(c.m_GameObject, null)) c.m_GameObject.m_Name = value ?? "";
                else m_Name = value ?? "";
            }
        }

        internal static bool IsAlive(Object o)
        {
            // Only the destroyed flag decides here, so a component made with new compares unequal
            // to null; in Unity such an object has no native counterpart and compares equal to
            // null.
            return !ReferenceEquals(o, null) && !o.m_Destroyed;
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xa = IsAlive(x), ya = IsAlive(y);
            if (!xa && !ya) return true;
            if (!xa || !ya) return false;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object exists)
        {
            return IsAlive(exists);
        }

        public override bool Equals(object other)
        {
            if (other == null) return !IsAlive(this);
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        public override string ToString()
        {
            return m_Name + " (" + GetType().FullName + ")";
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)PlayerLoop.Clone(original);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var copy = (T)PlayerLoop.Clone(original);
            var t = copy is GameObject go ? go.transform : (copy as Component)?.transform;
            if (t != null)
            {
                t.position = position;
                t.rotation = rotation;
            }
            return copy;
        }

        public static void Destroy(Object obj)
        {
            PlayerLoop.Destroy(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            PlayerLoop.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            PlayerLoop.KeepOnLoad(target);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var o in PlayerLoop.LiveObjects(typeof(T)))
                return (T)o;
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var list = new List<T>();
            foreach (var o in PlayerLoop.LiveObjects(typeof(T)))
                list.Add((T)o);
            return list.ToArray();
        }
    }
}
