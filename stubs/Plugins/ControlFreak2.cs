// Stand-in for the ControlFreak2 touch-controls plug-in (not the real plug-in): CF2Input axes set by the host, and the SuperTouchZone component.
using System.Collections.Generic;

namespace ControlFreak2
{
    public static class CF2Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static float GetAxis(string axisName)
        {
            float value;
            return axes.TryGetValue(axisName, out value) ? value : 0f;
        }

        // Host API: what the touch controls would report for this axis until set again.
        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }
    }

    public class SuperTouchZone : UnityEngine.MonoBehaviour { }
}
