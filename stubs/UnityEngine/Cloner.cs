// Stand-in for the engine's Instantiate (UnityEngine): copies an object tree with its components'
// serialized fields, pointing references inside the copied tree at their copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    static class Cloner
    {
        static readonly Assembly engine = typeof(Object).Assembly;

        internal static GameObject Clone(GameObject source, Transform parent)
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component, Component)>();
            PlayerLoop.Suspend();
            try
            {
                GameObject copy = CopyTree(source, map, pairs);
                copy.name = source.name + "(Clone)";
                if (parent != null) copy.transform.SetParent(parent, false);
                foreach (var (from, to) in pairs) CopyFields(from, to, map);
                return copy;
            }
            finally { PlayerLoop.Resume(); }
        }

        static GameObject CopyTree(GameObject source, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var copy = new GameObject(source.name);
            copy.activeSelfFlag = source.activeSelfFlag;
            map[source] = copy;
            foreach (var c in source.components.Where(c => !c.destroyed))
            {
                Component made = c is Transform ? (c is RectTransform ? copy.AddComponent(typeof(RectTransform)) : copy.transform) : copy.AddComponent(c.GetType());
                map[c] = made;
                pairs.Add((c, made));
            }
            Transform t = copy.transform, s = source.transform;
            t.localPosition = s.localPosition;
            t.localEulerAngles = s.localEulerAngles;
            t.localScale = s.localScale;
            foreach (Transform child in s.children.ToList())
                CopyTree(child.gameObject, map, pairs).transform.SetParent(t, false);
            return copy;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type type = from.GetType(); type != null && type != typeof(Object); type = type.BaseType)
            {
                if (type == typeof(Component) || type == typeof(Behaviour) || type == typeof(MonoBehaviour) || type == typeof(Transform)) continue;
                foreach (var f in type.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (Serialized(f)) f.SetValue(to, CopyValue(f.GetValue(from), f.FieldType, map));
            }
        }

        static bool Serialized(FieldInfo f)
        {
            if (f.IsNotSerialized || f.IsInitOnly || f.IsLiteral) return false;
            if (f.DeclaringType.Assembly == engine) return true;
            return f.IsPublic || f.GetCustomAttribute<SerializeField>() != null;
        }

        static object CopyValue(object value, Type declared, Dictionary<object, object> map)
        {
            // A null field of a serializable class type stays null here, where Unity's serializer
            // gives the clone a new instance.
            if (value == null) return null;
            if (map.TryGetValue(value, out var mapped)) return mapped;
            Type type = value.GetType();
            if (value is Object || type.IsPrimitive || type.IsEnum || value is string || type.IsValueType) return value;
            if (value is Delegate d)
            {
                if (d.Target != null && map.TryGetValue(d.Target, out var target))
                    return Delegate.CreateDelegate(d.GetType(), target, d.Method);
                return d;
            }
            if (value is Array array)
            {
                var copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), type.GetElementType(), map), i);
                return copy;
            }
            if (value is IList list && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (var item in list) copy.Add(CopyValue(item, type.GetGenericArguments()[0], map));
                return copy;
            }
            if ((type.IsSerializable && !(type.Namespace ?? "").StartsWith("System")) || type.Assembly == engine)
            {
                object copy = Activator.CreateInstance(type, true);
                // Mapping the copy first keeps two fields that shared one object sharing one copy,
                // whereas Unity serializes such classes by value and gives each field its own.
                map[value] = copy;
                CopyFields(value, copy, map);
                return copy;
            }
            // Anything else, such as a dictionary or a class not marked serializable, is shared
            // with the source, while Unity does not serialize such fields and its clone keeps
            // their initial values.
            return value;
        }
    }
}
