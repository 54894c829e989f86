// Stand-in for the Unity engine (not the real engine): GameObject, activation and its component lookup.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool activeFlag = true;
        internal bool assetFlag;
        internal bool keptOnLoad;
        Transform transformComponent;

        /// <summary>
        /// Any string can be stored as the tag, unlike Unity, where setting a tag that is not
        /// defined in the tag manager throws.
        /// </summary>
        public string tag = "Untagged";
        /// <summary>
        /// Any integer is kept as the layer here, while Unity accepts only layers 0 to 31.
        /// </summary>
        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            Engine.objects.Add(this);
            Attach(new Transform());
        }

        public Transform transform { get { return transformComponent; } }
        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return activeFlag; } }
        public bool activeInHierarchy
        {
            get
            {
                Transform p = transformComponent.parentTransform;
                return activeFlag && (p == null || p.gameObject.activeInHierarchy);
            }
        }

        // Host API: a prefab lives outside the scene; it and its descendants get no lifecycle calls.
        public bool isAsset
        {
            get
            {
                Transform p = transformComponent.parentTransform;
                return assetFlag || (p != null && p.gameObject.isAsset);
            }
        }
        public void MarkAsAsset()
        {
            assetFlag = true;
            Engine.RefreshTree(this);
        }

        public void SetActive(bool value)
        {
            if (activeFlag == value) return;
            activeFlag = value;
            Engine.RefreshTree(this);
        }

        internal void Attach(Component c)
        {
            c.owner = this;
            if (c is Transform t) transformComponent = t;
            comps.Add(c);
            Engine.components.Add(c);
        }

        // A RectTransform takes the place of the plain Transform, keeping parent, children and pose.
        internal void ReplaceTransform(RectTransform rt)
        {
            Transform old = transformComponent;
            rt.localPosition = old.localPosition;
            rt.localRotation = old.localRotation;
            rt.localScale = old.localScale;
            rt.parentTransform = old.parentTransform;
            if (rt.parentTransform != null)
            {
                var siblings = rt.parentTransform.children;
                siblings[siblings.IndexOf(old)] = rt;
            }
            foreach (Transform child in old.children) { child.parentTransform = rt; rt.children.Add(child); }
            old.children.Clear();
            old.destroyed = true;
            rt.owner = this;
            comps[comps.IndexOf(old)] = rt;
            Engine.components.Add(rt);
            transformComponent = rt;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(transformComponent is RectTransform)) ReplaceTransform(new RectTransform());
                return transformComponent;
            }
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (req.requiredType != null && GetComponent(req.requiredType) == null) AddComponent(req.requiredType);
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            Engine.Refresh(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in comps) if (c is T found) return found;
            return default(T);
        }
        public Component GetComponent(Type type)
        {
            foreach (Component c in comps) if (type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in comps) if (c is T found) list.Add(found);
            return list.ToArray();
        }
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }
        // Depth first, this object first; inactive objects are skipped unless asked for.
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }
        static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (Component c in go.comps) if (c is T found) list.Add(found);
            foreach (Transform child in go.transformComponent.children) Collect(child.gameObject, includeInactive, list);
        }
        public T GetComponentInParent<T>()
        {
            for (Transform t = transformComponent; t != null; t = t.parentTransform)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        static IEnumerable<GameObject> SceneObjects()
        {
            foreach (GameObject go in Engine.objects.ToArray())
                if (!go.destroyed && !go.isAsset && go.activeInHierarchy) yield return go;
        }
        public static GameObject Find(string name)
        {
            foreach (GameObject go in SceneObjects()) if (go.name == name) return go;
            return null;
        }
        /// <summary>
        /// An undefined tag simply finds nothing and gives null, unlike Unity, which throws for a
        /// tag that is not defined in the tag manager.
        /// </summary>
        public static GameObject FindWithTag(string tag)
        {
            foreach (GameObject go in SceneObjects()) if (go.tag == tag) return go;
            return null;
        }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var list = new List<GameObject>();
            foreach (GameObject go in SceneObjects()) if (go.tag == tag) list.Add(go);
            return list.ToArray();
        }
    }
}
