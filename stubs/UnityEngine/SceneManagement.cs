// Stand-in for the Unity engine (not the real engine): SceneManager and Scene, with scenes built by host-registered builders.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }
        public string name { get; }
        public int buildIndex { get; }
    }

    public static class SceneManager
    {
        internal sealed class Entry { public string name; public int buildIndex; public Action build; }
        static readonly Dictionary<string, Entry> scenes = new Dictionary<string, Entry>();
        internal static Scene active = new Scene("", -1);

        // Host API: the builder creates the scene's objects when the scene is loaded.
        public static void RegisterScene(string name, int buildIndex, Action build)
        {
            scenes[name] = new Entry { name = name, buildIndex = buildIndex, build = build };
        }

        public static Scene GetActiveScene() { return active; }

        // Queued; the load happens at the end of the current frame.
        public static void LoadScene(string sceneName)
        {
            if (sceneName != null && scenes.TryGetValue(sceneName, out Entry e)) Engine.pendingScene = e;
            else Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
        }
        public static void LoadScene(int sceneBuildIndex)
        {
            foreach (Entry e in scenes.Values)
                if (e.buildIndex == sceneBuildIndex) { Engine.pendingScene = e; return; }
            Debug.LogError("Scene with build index " + sceneBuildIndex + " couldn't be loaded because it has not been added to the build settings.");
        }
    }
}
