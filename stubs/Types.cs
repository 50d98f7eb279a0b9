// Stand-in for the Unity engine: values, time, input, sound, animation and the plain asset types
// the game's scripts name. Sprites, sounds and particles are placeholders that show nothing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    }

    public struct Quaternion
    {
        public static readonly Quaternion identity = new Quaternion();
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color red => new Color(1, 0, 0);
        public static Color green => new Color(0, 1, 0);
        public static Color blue => new Color(0, 0, 1);
        public static Color white => new Color(1, 1, 1);

        public static Color operator +(Color x, Color y) => new Color(x.r + y.r, x.g + y.g, x.b + y.b, x.a + y.a);
        public static Color operator -(Color x, Color y) => new Color(x.r - y.r, x.g - y.g, x.b - y.b, x.a - y.a);
        public static Color operator *(Color x, float f) => new Color(x.r * f, x.g * f, x.b * f, x.a * f);
        public static Color operator /(Color x, float f) => new Color(x.r / f, x.g / f, x.b / f, x.a / f);

        /// <summary>
        /// Prints at most two decimals, so a full channel reads 1 and three quarters reads 0.75;
        /// Unity's Color.ToString prints three fixed decimals, and the battle tests match this
        /// shorter form.
        /// </summary>
        public override string ToString() => $"RGBA({r:0.##}, {g:0.##}, {b:0.##}, {a:0.##})";
    }

    public static class Time
    {
        /// <summary>
        /// The frame's real step times timeScale.
        /// </summary>
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1;
        public static float fixedDeltaTime = 0.02f;
    }

    public enum KeyCode { Space, E, F, G, H, LeftShift }

    /// <summary>
    /// The host gives input: Press for one frame, Hold until Release, Scroll the wheel for one frame.
    /// </summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        static float wheel;

        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);

        public static bool GetKey(KeyCode key) => pressed.Contains(key) || held.Contains(key);

        public static float GetAxis(string axis) => axis == "Mouse ScrollWheel" ? wheel : 0;

        public static void Press(KeyCode key) => pressed.Add(key);

        public static void Hold(KeyCode key)
        {
            if (held.Add(key))
            {
                pressed.Add(key);
            }
        }

        public static void Release(KeyCode key) => held.Remove(key);

        public static void Scroll(float amount) => wheel = amount;

        internal static void EndFrame()
        {
            pressed.Clear();
            wheel = 0;
        }

        internal static void Reset()
        {
            EndFrame();
            held.Clear();
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        /// <summary>
        /// The maximum is left out.
        /// </summary>
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Application
    {
        public static bool quitRequested { get; internal set; }

        /// <summary>
        /// Only raises quitRequested for the host to read; Unity closes the running player.
        /// </summary>
        public static void Quit() => quitRequested = true;
    }

    public static class Shader
    {
        /// <summary>
        /// Uses the string's hash code, so two names could share an id, whereas Unity gives each
        /// property name its own id.
        /// </summary>
        public static int PropertyToID(string name) => name.GetHashCode();
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class Sprite : Object { }

    public class Texture2D : Object { }

    public class AudioClip : Object { }

    public class ScriptableObject : Object { }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute { }

    public class AnimationCurve { }

    public class Gradient { }

    public class Renderer : Component { }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
        public Sprite sprite;
    }

    public class Light : Component
    {
        public bool enabled;
    }

    public class ParticleSystem : Component
    {
        /// <summary>
        /// Does nothing in this stub; Unity starts the system emitting particles.
        /// </summary>
        public void Play() { }
    }

    /// <summary>
    /// Plays nothing aloud: the host lists the clips started.
    /// </summary>
    public class AudioSource : Component
    {
        public static readonly List<string> started = new List<string>();
        public AudioClip clip;
        public float volume = 1;

        public void Play() => started.Add(clip ? clip.name : "(no clip)");

        public void Stop() { }
    }

    /// <summary>
    /// Runs no state machine: the host lists the triggers set.
    /// </summary>
    public class Animator : Component
    {
        public static readonly List<string> triggers = new List<string>();

        public void SetTrigger(string name) => triggers.Add(name);
    }

    public class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    public class AnimationClip : Object
    {
        public float length;
        public AnimationEvent[] events = new AnimationEvent[0];
    }

    /// <summary>
    /// Plays its clip when its object starts and on Play; an event calls the method of its name
    /// on the object's behaviours once the clip reaches its time.
    /// </summary>
    public class Animation : Behaviour
    {
        public AnimationClip clip;
        float time = -1;

        void Start() => Play();

        public void Play() => time = 0;

        void Update()
        {
            if (time < 0 || !clip)
            {
                return;
            }
            float from = time;
            time += Time.deltaTime;
            foreach (AnimationEvent e in clip.events.Where(e => e.time > from && e.time <= time))
            {
                foreach (MonoBehaviour b in gameObject.components.OfType<MonoBehaviour>().ToList())
                {
                    Engine.Send(b, e.functionName);
                }
            }
            if (time >= clip.length)
            {
                time = -1;
            }
        }
    }
}
