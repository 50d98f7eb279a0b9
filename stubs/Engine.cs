// Stand-in for the Unity engine: its object model (Object, GameObject, Component, Transform,
// MonoBehaviour) and the frame loop that a host runs one frame at a time. Only what the game's
// scripts and the host call, with the engine behaviour those scripts rely on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // A destroyed object tests false and equals null, as in Unity.
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static GameObject Instantiate(GameObject original) => Engine.Clone(original, null);

        public static GameObject Instantiate(GameObject original, Transform parent) => Engine.Clone(original, parent);

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Engine.Clone(original, null);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        public static void Destroy(GameObject obj, float t = 0) => Engine.Destroy(obj, t);
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal bool active = true;
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            components.Add(new Transform { gameObject = this });
            Engine.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];

        public bool activeInHierarchy => active && (!transform.parent || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only sets the flag; Unity's SetActive also sends OnEnable or OnDisable to the object's
        /// behaviours, which this stub never does.
        /// </summary>
        public void SetActive(bool value) => active = value;

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            // Awake is sent even when the object is inactive; Unity calls Awake on an inactive
            // object only once it is activated.
            Engine.Send(component, "Awake");
            return component;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// This stub also searches inactive objects; Unity's GetComponentInChildren by default
        /// returns a component only if it is on an active object.
        /// </summary>
        public T GetComponentInChildren<T>() where T : Component =>
            GetComponent<T>() ?? transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);

        /// <summary>
        /// A tag no object carries gives null here; Unity throws if the tag is not defined in its
        /// tag list.
        /// </summary>
        public static GameObject FindWithTag(string tag) => Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);

        public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>() where T : Component => gameObject.GetComponentInChildren<T>();
    }

    /// <summary>
    /// Keeps its position relative to its parent, so children move with it; position is the world one.
    /// </summary>
    public class Transform : Component
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        internal Vector3 localPosition;
        public Quaternion rotation;

        public Vector3 position
        {
            get => parentTransform ? parentTransform.position + localPosition : localPosition;
            set => localPosition = parentTransform ? value - parentTransform.position : value;
        }

        public Transform parent
        {
            get => parentTransform;
            set => SetParent(value);
        }

        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            Attach(newParent);
            position = world;
        }

        internal void Attach(Transform newParent)
        {
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
        }

        public Transform GetChild(int index) => children[index];
    }

    public class Behaviour : Component
    {
        internal bool started;
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine) => Engine.Run(this, routine);
    }

    /// <summary>
    /// The loop a host drives: Step plays one frame, Quit ends the game.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<(GameObject obj, float at)> doomed = new List<(GameObject, float)>();
        static readonly List<(MonoBehaviour owner, IEnumerator routine, float at)> routines = new List<(MonoBehaviour, IEnumerator, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static float clock;

        /// <summary>
        /// The live objects of the open scenes, in the order they were made.
        /// </summary>
        public static IReadOnlyList<GameObject> Objects => objects;

        /// <summary>
        /// Takes an object and its children out of the scene, as a prefab asset: it gets no
        /// messages and no scene load destroys it, and Instantiate copies it into the scene.
        /// </summary>
        public static GameObject Prefab(GameObject obj)
        {
            objects.Remove(obj);
            foreach (Transform child in obj.transform.children)
            {
                Prefab(child.gameObject);
            }
            return obj;
        }

        public static void Reset()
        {
            objects.Clear();
            doomed.Clear();
            routines.Clear();
            SceneManager.Reset();
            Input.Reset();
            AudioSource.started.Clear();
            Animator.triggers.Clear();
            Application.quitRequested = false;
            Time.timeScale = 1;
            Time.fixedDeltaTime = 0.02f;
        }

        /// <summary>
        /// Plays one frame of the given real seconds and tells whether a scene was loaded at its end.
        /// </summary>
        public static bool Step(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            clock += Time.deltaTime;

            foreach (Behaviour b in Live().Where(b => !b.started).ToList())
            {
                b.started = true;
                Send(b, "Start");
            }
            foreach (Behaviour b in Live().ToList())
            {
                if (b.started && !b.destroyed && b.gameObject.activeInHierarchy)
                {
                    Send(b, "Update");
                }
            }

            foreach (var r in routines.ToList())
            {
                bool running = r.owner && r.owner.gameObject.activeInHierarchy;
                if (running && clock < r.at)
                {
                    continue;
                }
                routines.Remove(r);
                if (running)
                {
                    Run(r.owner, r.routine);
                }
            }

            for (int i = 0; i < doomed.Count; i++)
            {
                if (clock >= doomed[i].at)
                {
                    GameObject obj = doomed[i].obj;
                    doomed.RemoveAt(i--);
                    DestroyNow(obj);
                }
            }

            Input.EndFrame();
            return SceneManager.LoadPending();
        }

        /// <summary>
        /// Runs OnApplicationQuit on every live behaviour.
        /// </summary>
        public static void Quit()
        {
            foreach (Behaviour b in Live().ToList())
            {
                Send(b, "OnApplicationQuit");
            }
        }

        static IEnumerable<Behaviour> Live() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<Behaviour>();

        internal static void DestroyAll()
        {
            while (objects.Count > 0)
            {
                DestroyNow(objects[0]);
            }
        }

        internal static void Destroy(GameObject obj, float t)
        {
            if (obj)
            {
                doomed.Add((obj, clock + t));
            }
        }

        static void DestroyNow(GameObject obj)
        {
            if (!obj)
            {
                return;
            }
            obj.destroyed = true;
            objects.Remove(obj);
            foreach (Transform child in obj.transform.children.ToList())
            {
                DestroyNow(child.gameObject);
            }
            foreach (Component c in obj.components)
            {
                c.destroyed = true;
                Send(c, "OnDestroy");
            }
            obj.transform.Attach(null);
        }

        internal static void Run(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                routines.Add((owner, routine, clock + (routine.Current is WaitForSeconds wait ? wait.seconds : 0)));
            }
        }

        /// <summary>
        /// Calls a private or public method of that name with no parameters, as Unity's messages
        /// are called. An exception is logged and the frame goes on, as in Unity.
        /// </summary>
        internal static void Send(Component target, string message)
        {
            if (!messages.TryGetValue((target.GetType(), message), out MethodInfo method))
            {
                for (Type t = target.GetType(); method == null && t != typeof(Component); t = t.BaseType)
                {
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                messages[(target.GetType(), message)] = method;
            }
            try
            {
                method?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
            }
        }

        /// <summary>
        /// Copies the whole hierarchy, each component field by field: lists are copied, and a
        /// reference into the copied hierarchy points at the copy.
        /// </summary>
        internal static GameObject Clone(GameObject original, Transform parent)
        {
            // Every field is copied, private and unserialized ones included, and Awake is sent to
            // every copied behaviour, active or not; Unity's Instantiate copies only serialized
            // fields, leaving the others at their defaults, and sends Awake only on active
            // objects.
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            Collect(original, map);
            foreach (var pair in map.ToList())
            {
                CopyFields(pair.Key, pair.Value, map);
            }

            GameObject copy = (GameObject)map[original];
            copy.name += "(Clone)";
            copy.transform.parentTransform = null;
            copy.transform.Attach(parent);
            objects.AddRange(map.Values.OfType<GameObject>());
            foreach (Behaviour b in map.Values.OfType<Behaviour>())
            {
                b.started = false;
                Send(b, "Awake");
            }
            return copy;
        }

        static void Collect(GameObject obj, Dictionary<object, object> map)
        {
            map[obj] = RuntimeHelpers.GetUninitializedObject(obj.GetType());
            foreach (Component c in obj.components)
            {
                map[c] = RuntimeHelpers.GetUninitializedObject(c.GetType());
            }
            foreach (Transform child in obj.transform.children)
            {
                Collect(child.gameObject, map);
            }
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != null; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    f.SetValue(to, Map(f.GetValue(from), map));
                }
            }
        }

        // Serializable classes (events) and the closures of their listeners are copied by value.
        static object Map(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value.GetType().IsValueType)
            {
                return value;
            }
            if (map.TryGetValue(value, out object mapped))
            {
                return mapped;
            }
            Type type = value.GetType();
            if (value is Delegate call)
            {
                return call.Target == null ? call : Delegate.CreateDelegate(type, Map(call.Target, map), call.Method);
            }
            if (value is IList list && type.IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in list)
                {
                    copy.Add(Map(item, map));
                }
                return copy;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) || type.IsDefined(typeof(CompilerGeneratedAttribute), false))
            {
                object copy = RuntimeHelpers.GetUninitializedObject(type);
                map[value] = copy;
                CopyFields(value, copy, map);
                return copy;
            }
            return value;
        }
    }
}
