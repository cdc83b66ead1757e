// Part of the UnityEngine stand-in: the deep copy behind Object.Instantiate. A GameObject is copied with its children
#pragma warning disable SYSLIB0050
// and components; a field that points into the copied tree points into the copy; UnityEvents start empty (runtime
// listeners are not copied, as in Unity). Project classes copy their serialized fields (public or [SerializeField]);
// stand-in classes copy all their fields, since they hold what Unity would serialize natively.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class ObjectCloner
    {
        static readonly Assembly s_Stubs = typeof(Object).Assembly;

        internal static Object Clone(Object original)
        {
            if (!Object.IsAlive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            switch (original)
            {
                case GameObject go:
                    return CloneRoot(go);
                case Component c:
                    // Unity copies the whole GameObject and returns the matching component
                    var map0 = new Dictionary<Object, Object>();
                    var root = CloneRoot(c.m_GameObject, map0);
                    return map0.TryGetValue(c, out var cc) ? cc : root.GetComponent(c.GetType());
                default:
                    var copy = (Object)CreateBlank(original.GetType());
                    CopyFields(original, copy, new Dictionary<Object, Object>());
                    copy.m_Name = original.m_Name + "(Clone)";
                    PlayerLoop.RegisterAsset(copy);
                    return copy;
            }
        }

        static GameObject CloneRoot(GameObject go, Dictionary<Object, Object> map = null)
        {
            map = map ?? new Dictionary<Object, Object>();
            var copy = BuildTree(go, null, map);
            copy.m_Name = go.m_Name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component src && !(src is Transform))
                    CopyFields(src, pair.Value, map);
            PlayerLoop.Activate(copy);
            return copy;
        }

        // the objects first, so that fields can be pointed at them
        static GameObject BuildTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.m_Name, src.m_Transform is RectTransform);
            go.m_ActiveSelf = src.m_ActiveSelf;
            go.m_Tag = src.m_Tag;
            go.m_Layer = src.m_Layer;
            go.m_Transform.CopyLocal(src.m_Transform);
            map[src] = go;
            map[src.m_Transform] = go.m_Transform;
            if (parent != null)
            {
                go.m_Transform.m_Parent = parent;
                parent.m_Children.Add(go.m_Transform);
            }
            foreach (var c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                var nc = (Component)CreateBlank(c.GetType());
                nc.m_GameObject = go;
                if (c is Behaviour b) ((Behaviour)nc).m_Enabled = b.m_Enabled;
                go.m_Components.Add(nc);
                map[c] = nc;
            }
            foreach (var ch in src.m_Transform.m_Children)
                BuildTree(ch.m_GameObject, go.m_Transform, map);
            return go;
        }

        static object CreateBlank(Type t)
        {
            return Activator.CreateInstance(t, true);
        }

        static bool IsCopied(FieldInfo f, bool stub)
        {
            if (f.IsStatic || f.IsLiteral || f.IsInitOnly) return false;
            if ((f.Attributes & FieldAttributes.NotSerialized) != 0) return false;
            if (stub) return true;
            return (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serializable(f.FieldType);
        }

        // what Unity serializes in a script's field: values, strings, engine objects, [Serializable] classes and
        // structs, and arrays or lists of those; other fields (delegates, dictionaries, interfaces) keep what the
        // new object's constructor gave them
        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            // Nesting is not checked, so a list of lists or an array of arrays counts as
            // serializable and is copied here, whereas Unity does not serialize nested collections
            // and its clone keeps the constructor's value for such a field.
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract) return false;
            if (t.Assembly == s_Stubs) return t.IsValueType || typeof(UnityEventBase).IsAssignableFrom(t);
            if (t.Namespace != null && t.Namespace.StartsWith("System")) return false;
            return (t.Attributes & TypeAttributes.Serializable) != 0 && !t.IsGenericTypeDefinition;
        }

        internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            for (var t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour)
                 && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                bool stub = t.Assembly == s_Stubs;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!IsCopied(f, stub)) continue;
                    f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
                }
            }
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            // A null field of a [Serializable] class stays null in the copy, while Unity's
            // serializer gives such a field a new default instance when it clones.
            if (v == null) return null;
            var t = v.GetType();
            // A struct comes back as a boxed copy of all its fields, so a reference inside it into
            // the copied tree still points at the original and unserialized fields keep their
            // values; Unity remaps such references and resets the fields it does not serialize.
            if (t.IsPrimitive || t.IsEnum || v is string || v is Delegate || t.IsValueType) return v;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (v is UnityEventBase) return CreateBlank(t);
            if (depth > 8) return v;
            if (v is Array a)
            {
                var na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)CreateBlank(t);
                foreach (var e in (IList)v) nl.Add(CopyValue(e, map, depth + 1));
                return nl;
            }
            if ((t.Attributes & TypeAttributes.Serializable) != 0 && t.Assembly != s_Stubs && t.GetConstructor(Type.EmptyTypes) != null)
            {
                var n = CreateBlank(t);
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (IsCopied(f, false)) f.SetValue(n, CopyValue(f.GetValue(v), map, depth + 1));
                return n;
            }
            return v;
        }
    }
}
