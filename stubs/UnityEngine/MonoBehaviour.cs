// Stand-in for the Unity engine (not the real engine): MonoBehaviour, coroutines and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool started;

        /// <summary>
        /// Unity returns a fixed version string as well, but from the player settings; this one is
        /// fixed here.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && ReferenceEquals(routine.owner, this)) routine.done = true;
        }
        public void StopAllCoroutines()
        {
            foreach (Coroutine co in Engine.coroutines) if (ReferenceEquals(co.owner, this)) co.done = true;
        }

        public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time); }
        public void CancelInvoke()
        {
            foreach (Engine.PendingInvoke inv in Engine.invokes) if (ReferenceEquals(inv.owner, this)) inv.cancelled = true;
        }

        public static void print(object message) { Debug.Log(message); }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal int minFrame;          // not resumed before this frame
        internal double resumeAt;       // WaitForSeconds: Time.time to reach
        internal bool endOfFrame;       // WaitForEndOfFrame
        internal Coroutine waitFor;     // a nested coroutine to finish first
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
}
