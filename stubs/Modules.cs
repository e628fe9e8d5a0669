// A plain stand-in for the Unity engine's events, scene manager and TextMeshPro text.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (var call in listeners.ToArray())
                call();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
        public string name;
    }

    public static class SceneManager
    {
        /// <summary>The build settings: each scene's name, and the method that builds its objects.</summary>
        public static (string name, Action build)[] buildScenes;
        static int active, pending = -1;

        public static Scene GetActiveScene() => new Scene { buildIndex = active, name = buildScenes[active].name };
        public static void LoadScene(string sceneName) => LoadScene(Array.FindIndex(buildScenes, s => s.name == sceneName));
        public static void LoadScene(int sceneBuildIndex) => pending = sceneBuildIndex;

        /// <summary>At the end of a frame: drops every object not kept and builds the scene asked for.</summary>
        internal static bool LoadPending()
        {
            if (pending < 0)
                return false;
            foreach (var o in Engine.Objects.ToArray())
                if (!o.kept)
                    Object.Destroy(o);
            active = pending;
            pending = -1;
            buildScenes[active].build();
            return true;
        }
    }
}

namespace TMPro
{
    public class TextMeshPro : Component
    {
        public string text = "";
    }
}
