// Stand-in for the Unity engine: UI, events, scene loading and TextMesh Pro text, as the game's
// scripts call them. The stand-in holds no scene: the host registers a builder for each name.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) => calls.Add(call);

        public void Invoke()
        {
            foreach (UnityAction call in calls.ToList())
            {
                call();
            }
        }
    }
}

namespace UnityEngine.UI
{
    public struct ColorBlock
    {
        public Color normalColor, highlightedColor, pressedColor, selectedColor;
    }

    public class Button : Component
    {
        public UnityEvent onClick = new UnityEvent();
        public ColorBlock colors;
    }

    public class Image : Component
    {
        public Color color = Color.white;
    }

    public class Slider : Component
    {
        public float value;
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<(string name, LoadSceneMode mode)> pending = new List<(string, LoadSceneMode)>();
        static readonly List<string> open = new List<string>();

        public static IReadOnlyList<string> openScenes => open;

        public static void Register(string name, Action build) => builders[name] = build;

        public static bool IsRegistered(string name) => builders.ContainsKey(name);

        /// <summary>
        /// Takes effect at the end of the frame. A plain load destroys every object of the open
        /// scenes first; an additive one keeps them.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => pending.Add((sceneName, mode));

        internal static bool LoadPending()
        {
            bool loaded = pending.Count > 0;
            while (pending.Count > 0)
            {
                var (name, mode) = pending[0];
                pending.RemoveAt(0);
                if (mode == LoadSceneMode.Single)
                {
                    Engine.DestroyAll();
                    open.Clear();
                }
                open.Add(name);
                builders[name]();
            }
            return loaded;
        }

        internal static void Reset()
        {
            pending.Clear();
            open.Clear();
        }
    }
}

namespace TMPro
{
    public class TMP_Text : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class TextMeshProUGUI : TMP_Text { }
}
