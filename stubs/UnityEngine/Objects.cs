// A stand-in for the Unity engine: objects, components and the frame loop that the host calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public static void Destroy(Object obj, float t = 0f)
        {
            Engine.Later(t, () =>
            {
                if (obj is GameObject go) Engine.objects.Remove(go);
                else if (obj is Component c) c.gameObject.components.Remove(c);
            });
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var go = new GameObject { tag = original.tag };
            go.transform.position = position;
            go.transform.rotation = rotation;
            go.transform.localScale = original.transform.localScale;
            foreach (var c in original.components)
            {
                // Copy with its field values; the copy gets its own Start
                var copy = (Component)c.MemberwiseClone();
                if (copy is MonoBehaviour b) b.started = false;
                go.Add(copy);
            }
            return go;
        }
    }

    public class GameObject : Object
    {
        public string tag;
        public bool activeSelf = true;
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();

        public GameObject()
        {
            transform = new Transform { gameObject = this };
            Engine.objects.Add(this);
        }

        public void SetActive(bool value) => activeSelf = value;
        /// <summary>
        /// GetComponent&lt;Transform&gt;() gives null here, since the transform is never put in
        /// components, unlike Unity, which returns it.
        /// </summary>
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T AddComponent<T>() where T : Component, new() => (T)Add(new T());

        internal Component Add(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            (c as MonoBehaviour)?.Call("Awake");
            return c;
        }

        // Sends a message to the enabled behaviours of a live, active object
        internal void Send(string name, object arg)
        {
            if (!activeSelf || !Engine.objects.Contains(this)) return;
            // Only enabled behaviours get the message here, unlike Unity, which also sends trigger
            // messages to disabled scripts.
            foreach (var b in components.OfType<MonoBehaviour>().Where(b => b.enabled).ToList()) b.Call(name, arg);
        }

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(o => o.activeSelf && o.tag == tag).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public GUITexture guiTexture => GetComponent<GUITexture>();
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 position, localScale = new Vector3(1, 1, 1);
        public Quaternion rotation;
        public Vector3 eulerAngles => rotation.euler;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void Invoke(string methodName, float time) => Engine.Later(time, () => Call(methodName));

        // Messages reach the script's own methods by name, private ones too
        internal void Call(string name, params object[] args) =>
            GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
    }

    // The host's side: the scene's objects and one frame at a time
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<(float time, Action action)> timers = new List<(float, Action)>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static void Later(float delay, Action action) => timers.Add((Time.time + delay, action));

        // Empties the scene for the next one
        public static void Clear()
        {
            objects.Clear();
            timers.Clear();
            touching.Clear();
            Application.quitting = false;
        }

        public static void Frame()
        {
            // Start may instantiate objects, which start in turn
            for (var fresh = Behaviours(); fresh.Any(b => !b.started); fresh = Behaviours())
            {
                foreach (var b in fresh.Where(b => !b.started))
                {
                    b.started = true;
                    b.Call("Start");
                }
            }
            Triggers();
            foreach (var b in Behaviours()) b.Call("Update");
            foreach (var t in timers.ToList())
            {
                if (t.time <= Time.time)
                {
                    timers.Remove(t);
                    t.action();
                }
            }
            Input.pressed.Clear();
            Input.released.Clear();
            Time.time += Time.deltaTime;
        }

        static List<MonoBehaviour> Behaviours() =>
            objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();

        internal static IEnumerable<Collider> Colliders() =>
            objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<Collider>()).Where(c => c.enabled);

        // OnTriggerStay to both sides of each overlap with a trigger, OnTriggerExit once it ends
        static void Triggers()
        {
            var all = Colliders().ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                    if ((all[i].isTrigger || all[j].isTrigger) && all[i].Overlaps(all[j])) now.Add((all[i], all[j]));
            // No OnTriggerEnter is sent and no Rigidbody is needed, unlike Unity, which sends
            // Enter when an overlap begins and needs a Rigidbody on one side.
            foreach (var (a, b) in now)
            {
                a.gameObject.Send("OnTriggerStay", b);
                b.gameObject.Send("OnTriggerStay", a);
            }
            foreach (var (a, b) in touching.Except(now))
            {
                a.gameObject.Send("OnTriggerExit", b);
                b.gameObject.Send("OnTriggerExit", a);
            }
            touching = now;
        }
    }
}
