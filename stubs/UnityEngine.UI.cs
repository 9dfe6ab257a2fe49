// Stand-in for the Unity engine's UI, events and scene loading (UnityEngine.UI, UnityEngine.Events,
// UnityEngine.SceneManagement): only what the game's scripts call.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = new Color(1f, 1f, 1f, 1f);
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic { }

    public class Button : MonoBehaviour
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent : UnityEvent { }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveAllListeners() => listeners.Clear();

        public void Invoke()
        {
            foreach (var listener in listeners.ToList()) listener();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The build list: each scene's name and the code that builds it; the host fills it.</summary>
        internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static int? pending;

        /// <summary>The scene loads at the start of the next frame.</summary>
        public static void LoadScene(int sceneBuildIndex) => pending = sceneBuildIndex;

        public static void LoadScene(string sceneName) => pending = scenes.FindIndex(s => s.name == sceneName);

        /// <summary>Destroys the scene's objects but the kept ones, builds the next scene, then wakes it.</summary>
        internal static void LoadPending()
        {
            if (pending == null) return;
            var scene = scenes[pending.Value];
            pending = null;
            foreach (var gameObject in GameObject.all.Where(g => g.transform.parent == null && !g.persistent).ToList())
                Object.Destroy(gameObject);
            GameObject.loaded = new List<GameObject>();
            try { scene.build(); }
            finally
            {
                var built = GameObject.loaded;
                GameObject.loaded = null;
                foreach (var gameObject in built)
                    if (gameObject.transform.parent == null && gameObject.activeSelf) gameObject.Activate();
            }
        }
    }
}
