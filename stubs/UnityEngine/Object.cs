// Stand-in for the Unity engine (not the real engine): Object, its null rule, Destroy, Instantiate and the Find helpers.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        readonly int instanceId = ++lastId;
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string objectName = "";

        public virtual string name { get { return objectName; } set { objectName = value; } }

        // Unity's rule: a destroyed object compares equal to null and converts to false.
        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a), bNull = IsNull(b);
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object other)
        {
            if (other == null) return IsNull(this);
            return other is Object o && this == o;
        }
        public override int GetHashCode() { return instanceId; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static void Destroy(Object obj, float t = 0f) { Engine.QueueDestroy(obj, t); }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Engine.Clone(original, parent, false, Vector3.zero, Quaternion.identity);
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Engine.Clone(original, null, true, position, rotation);
        }

        // Live scene components that are active and (for behaviours) enabled.
        static IEnumerable<Component> Findable(Type type)
        {
            foreach (Component c in Engine.components.ToArray())
            {
                if (c.destroyed || !type.IsInstanceOfType(c)) continue;
                GameObject go = c.gameObject;
                if (go.isAsset || !go.activeInHierarchy) continue;
                if (c is Behaviour b && !b.enabled) continue;
                yield return c;
            }
        }
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object FindObjectOfType(Type type)
        {
            foreach (Component c in Findable(type)) return c;
            return null;
        }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var list = new List<T>();
            foreach (Component c in Findable(typeof(T))) list.Add((T)(Object)c);
            return list.ToArray();
        }

        // Only a root object (or a component on one) is kept across LoadScene, as in Unity.
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go == null && target is Component c) go = c.gameObject;
            // Unity logs a warning when given an object that is not a root, but this stub sets
            // keptOnLoad on any GameObject it reaches and logs nothing.
            if (go != null) go.keptOnLoad = true;
        }
    }
}
