// Stand-in for the Unity engine (not the real engine): Component and Behaviour.
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject owner;
        [NonSerialized] internal bool awoken;

        /// <summary>
        /// Unlike Unity, where reading gameObject from a destroyed component throws a
        /// MissingReferenceException, this stub returns the owner without checking destroyed.
        /// </summary>
        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public override string name { get { return owner != null ? owner.name : ""; } set { owner.name = value; } }

        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return owner.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return owner.GetComponentInParent<T>(); }
    }

    public class Behaviour : Component
    {
        [NonSerialized] internal bool enabledFlag = true;
        [NonSerialized] internal bool enableCalled;   // OnEnable delivered and not yet undone by OnDisable

        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                Engine.Refresh(this);
            }
        }
        public bool isActiveAndEnabled { get { return enabledFlag && owner.activeInHierarchy; } }

        // Engine-side reaction of built-in behaviours (e.g. AudioSource.playOnAwake).
        internal virtual void EngineEnabled() { }
    }
}
