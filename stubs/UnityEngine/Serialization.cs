// Stand-in for UnityEngine (see README.md): what scenes and prefabs would wire (serialized
// fields pointed at the children named like them) and Instantiate's deep copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    static class Serialization
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static bool IsEngineType(Type t)
        {
            string ns = t.Namespace ?? "";
            return ns.StartsWith("UnityEngine") || ns.StartsWith("DG.") || ns == "Vectrosity";
        }

        /// <summary>The fields Unity would serialize, declared by the scripts' own classes.</summary>
        static IEnumerable<FieldInfo> ScriptFields(Type type)
        {
            for (Type t = type; t != null && !IsEngineType(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (IsSerializedField(f))
                    {
                        yield return f;
                    }
                }
            }
        }

        // Public or [SerializeField], and neither readonly, const nor [NonSerialized].
        static bool IsSerializedField(FieldInfo f)
        {
            return !f.IsInitOnly && !f.IsLiteral && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField)));
        }

        /// <summary>
        /// Points each null serialized reference of c at the descendant named like the field,
        /// adding the field's component type there when needed, or else at a new blank child of
        /// that name (a blank asset for asset fields). Null arrays and lists become empty.
        /// </summary>
        internal static void WireFields(Component c)
        {
            // Unity never fills a serialized reference by name: a field no scene or prefab sets
            // stays null there, while here it is pointed at a matching descendant or at a new
            // object.
            foreach (FieldInfo f in ScriptFields(c.GetType()))
            {
                Type t = f.FieldType;
                if (f.GetValue(c) != null || f.IsDefined(typeof(HideInInspector)))
                {
                    continue;
                }
                if (IsSerializableCollection(t))
                {
                    f.SetValue(c, t.IsArray ? Array.CreateInstance(t.GetElementType(), 0) : Activator.CreateInstance(t));
                }
                else if (typeof(Object).IsAssignableFrom(t))
                {
                    f.SetValue(c, Resolve(c.transform, f.Name, t));
                }
            }
        }

        static Object Resolve(Transform owner, string name, Type t)
        {
            if (Asset.IsAssetType(t))
            {
                return Asset.Blank(t, name);
            }
            Transform found = FindDescendant(owner, name);
            if (found == null)
            {
                // Here a missing descendant is created as a new child under the owner, so the
                // hierarchy gains objects Unity would not have.
                GameObject child = new GameObject(name, true);
                child.transform.SetParent(owner, false);
                child.m_isAsset = false;
                found = child.transform;
            }
            return As(found.gameObject, t);
        }

        /// <summary>go itself for a GameObject field, else its component of type t (added when missing).</summary>
        internal static Object As(GameObject go, Type t)
        {
            if (t == typeof(GameObject) || t == typeof(Object))
            {
                return go;
            }
            // Adding a missing component to satisfy a reference differs from Unity, whose
            // serialization leaves such a reference null rather than adding components.
            return go.GetComponent(t) ?? (t.IsAbstract ? null : go.AddComponent(t));
        }

        static Transform FindDescendant(Transform t, string name)
        {
            foreach (Transform child in t.m_children)
            {
                Transform found = string.Equals(child.name, name, StringComparison.OrdinalIgnoreCase) ? child : FindDescendant(child, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        static bool IsSerializable(Type t)
        {
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsDefined(typeof(SerializableAttribute));
        }

        /// <summary>Instantiate: a deep copy of a GameObject (or of a component's GameObject).</summary>
        internal static Object Clone(Object original, Transform parent)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                // A shallow memberwise copy: every field, serialized or not, is copied and
                // references are shared, whereas Unity copies only the serialized fields of such
                // an object.
                Object copy = (Object)typeof(object).GetMethod("MemberwiseClone", Fields).Invoke(original, null);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root = CopyTree(source, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component from && !(from is Transform))
                {
                    CopyFields(from, pair.Value, from.GetType(), map);
                }
            }
            root.name = source.name + "(Clone)";
            root.m_isAsset = false;
            if (parent != null)
            {
                root.transform.SetParent(parent, false);
            }
            else
            {
                Engine.AddRoot(root);
                Engine.Refresh(root);
            }
            return map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, true);
            copy.m_activeSelf = source.m_activeSelf;
            copy.layer = source.layer;
            map[source] = copy;
            map[source.transform] = copy.transform;
            RectTransform from = (RectTransform)source.transform, to = (RectTransform)copy.transform;
            to.localPosition = from.localPosition;
            to.localScale = from.localScale;
            to.localEulerAngles = from.localEulerAngles;
            to.sizeDelta = from.sizeDelta;
            foreach (Component c in source.m_components)
            {
                if (!(c is Transform))
                {
                    Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                    cc.m_gameObject = copy;
                    copy.m_components.Add(cc);
                    map[c] = cc;
                }
            }
            foreach (Transform child in source.transform.m_children)
            {
                GameObject cc = CopyTree(child.gameObject, map);
                cc.m_isAsset = false;
                cc.transform.m_parent = copy.transform;
                copy.transform.m_children.Add(cc.transform);
            }
            return copy;
        }

        /// <summary>
        /// Copies what Unity would: the serialized fields of the scripts' classes, and the state of
        /// the engine's own components. References inside the copied tree point at the copies.
        /// </summary>
        static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map)
        {
            for (Type t = type; t != null && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                bool engine = IsEngineType(t);
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    bool copy = engine ? !f.IsNotSerialized && !f.IsInitOnly : IsSerializedField(f);
                    if (copy && (engine || IsSerializable(f.FieldType) || f.FieldType.IsValueType || IsSerializableCollection(f.FieldType)))
                    {
                        f.SetValue(to, CopyValue(f.GetValue(from), map));
                    }
                }
            }
        }

        static bool IsSerializableCollection(Type t)
        {
            return (t.IsArray && IsSerializable(t.GetElementType())) || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && IsSerializable(t.GetGenericArguments()[0]));
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out Object copy) ? copy : o;
                case Events.UnityEventBase e:
                    return Activator.CreateInstance(e.GetType());    // listeners added at run time are not copied
                case Array a:
                    Array arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++)
                    {
                        arr.SetValue(CopyValue(a.GetValue(i), map), i);
                    }
                    return arr;
                case IList l when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    IList list = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in l)
                    {
                        list.Add(CopyValue(item, map));
                    }
                    return list;
                default:
                    Type t = value.GetType();
                    if (t.IsClass && t != typeof(string) && t.IsDefined(typeof(SerializableAttribute)) && !typeof(Delegate).IsAssignableFrom(t))
                    {
                        object c = Activator.CreateInstance(t, true);
                        CopyFields(value, c, t, map);
                        return c;
                    }
                    return value;
            }
        }
    }
}
