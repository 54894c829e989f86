// Stand-in for the Unity engine (not the real engine): Instantiate's deep copy of a hierarchy with reference remapping.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static partial class Engine
    {
        // Copies the hierarchy and each component's serialized fields; references into the copied
        // hierarchy point at the copies. Awake/OnEnable of the copy run when the copy is complete.
        internal static Object Clone(Object original, Transform parent, bool setPose, Vector3 position, Quaternion rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            // Other Objects, such as ScriptableObject assets, throw here, unlike Unity, which can
            // instantiate them too.
            if (source == null) throw new ArgumentException("Only GameObjects and components can be instantiated here.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            RunDeferred(() =>
            {
                GameObject copy = CopyTree(source, null, map);
                copy.name = source.name + "(Clone)";
                foreach (var pair in new List<KeyValuePair<object, object>>(map))
                    if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map, 0);
                if (parent != null) copy.transform.SetParent(parent, false);
                if (setPose) { copy.transform.position = position; copy.transform.rotation = rotation; }
                RefreshTree(copy);
            });
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject source, Transform parentCopy, Dictionary<object, object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            go.activeFlag = source.activeFlag;
            map[source] = go;
            Transform st = source.transform;
            if (st is RectTransform srt)
            {
                var rt = new RectTransform { sizeDelta = srt.sizeDelta, anchoredPosition = srt.anchoredPosition };
                go.ReplaceTransform(rt);
            }
            Transform t = go.transform;
            t.localPosition = st.localPosition;
            t.localRotation = st.localRotation;
            t.localScale = st.localScale;
            map[st] = t;
            if (parentCopy != null) { t.parentTransform = parentCopy; parentCopy.children.Add(t); }
            foreach (Component c in source.comps.ToArray())
            {
                if (c is Transform) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                if (c is Behaviour b) ((Behaviour)n).enabledFlag = b.enabledFlag;
                go.Attach(n);
                map[c] = n;
            }
            foreach (Transform child in st.children.ToArray()) CopyTree(child.gameObject, t, map);
            return go;
        }

        // Public and [SerializeField] instance fields, as Unity serializes them.
        static void CopyFields(object source, object target, Dictionary<object, object> map, int depth)
        {
            for (Type t = source.GetType(); t != null && t != typeof(object) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
                    if (!IsSerializable(f.FieldType)) continue;
                    f.SetValue(target, CopyValue(f.GetValue(source), map, depth));
                }
        }

        static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            // Listeners added at run time with AddListener are copied here as well, unlike Unity,
            // which copies only listeners set up in the editor.
            if (typeof(Delegate).IsAssignableFrom(t)) return t.Namespace == "UnityEngine.Events";   // UnityEvent listeners
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
            if (t.Namespace != null && t.Namespace.StartsWith("System")) return false;
            bool marked = t.IsDefined(typeof(SerializableAttribute), false);
            if (t.IsValueType) return marked || t.Namespace == "UnityEngine";
            return marked && !t.IsAbstract && !typeof(IDictionary).IsAssignableFrom(t);
        }

        static object CopyValue(object value, Dictionary<object, object> map, int depth)
        {
            // A null field stays null in the copy, unlike Unity, whose serializer gives a null
            // field of a serializable plain class a new default instance.
            if (value == null) return null;
            if (value is Object || value is Delegate)
            {
                if (value is Delegate d) return Rebind(d, map);
                return map.TryGetValue(value, out object mapped) ? mapped : value;
            }
            Type t = value.GetType();
            if (t.IsValueType || value is string) return value;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map, depth), i);
                return copy;
            }
            if (value is IList list)
            {
                var copy = (IList)Activator.CreateInstance(t);
                foreach (object item in list) copy.Add(CopyValue(item, map, depth));
                return copy;
            }
            if (depth >= 10) return null;   // Unity's serialization depth limit
            object result;
            try { result = Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { result = RuntimeHelpers.GetUninitializedObject(t); }
            CopyFields(value, result, map, depth + 1);
            return result;
        }

        // A listener on a copied component is bound to the copy.
        static Delegate Rebind(Delegate d, Dictionary<object, object> map)
        {
            Delegate[] parts = d.GetInvocationList();
            if (parts.Length > 1)
            {
                Delegate combined = null;
                foreach (Delegate part in parts) combined = Delegate.Combine(combined, Rebind(part, map));
                return combined;
            }
            if (d.Target != null && map.TryGetValue(d.Target, out object target)) return Delegate.CreateDelegate(d.GetType(), target, d.Method);
            return d;
        }
    }
}
