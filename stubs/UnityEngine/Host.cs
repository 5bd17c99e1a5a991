// Stand-in for the Unity engine's player loop, not the engine itself: the host calls RunFrame once a
// frame; it sends the lifecycle messages by name, moves the 2D bodies and reports trigger overlaps.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<GameObject> doomed = new List<GameObject>();
        static readonly HashSet<(BoxCollider2D body, BoxCollider2D trigger)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>
        /// The objects that have no parent, in the order they were made.
        /// </summary>
        public static IEnumerable<GameObject> Roots
        {
            get { return objects.Where(o => o.transform.parent == null); }
        }

        /// <summary>
        /// One frame: the pending Starts, physics and triggers, every Update, then the end of the frame.
        /// </summary>
        public static void RunFrame()
        {
            Time.time += Time.deltaTime;
            Input.BeginFrame();
            foreach (var b in behaviours.ToList())
                if (b.isEnabled && !b.started)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            Physics();
            foreach (var b in behaviours.ToList())
                if (b.isEnabled && b.started)
                    Send(b, "Update");
            var gone = doomed.SelectMany(Tree).ToHashSet();
            objects.RemoveAll(gone.Contains);
            behaviours.RemoveAll(b => gone.Contains(b.gameObject));
            foreach (var go in doomed)
                go.transform.Attach(null);
            doomed.Clear();
            Input.EndFrame();
        }

        /// <summary>
        /// Forgets every object, the input and the time, so that a new scene starts alone.
        /// </summary>
        public static void Reset()
        {
            foreach (var go in objects)
                go.destroyed = true;
            objects.Clear();
            behaviours.Clear();
            doomed.Clear();
            touching.Clear();
            Input.Reset();
            Time.time = 0f;
        }

        /// <summary>
        /// Awake (once) and OnEnable for the behaviours that became active in the hierarchy, OnDisable
        /// for those that stopped being so.
        /// </summary>
        internal static void Refresh(GameObject go)
        {
            foreach (var b in go.components.OfType<MonoBehaviour>().ToList())
            {
                bool active = go.activeInHierarchy;
                if (b.isEnabled == active)
                    continue;
                b.isEnabled = active;
                if (active && !b.awoken)
                {
                    b.awoken = true;
                    Send(b, "Awake");
                }
                Send(b, active ? "OnEnable" : "OnDisable");
            }
            foreach (var child in go.transform.children.ToList())
                Refresh(child.gameObject);
        }

        static IEnumerable<GameObject> Tree(GameObject go)
        {
            return new[] { go }.Concat(go.transform.children.SelectMany(c => Tree(c.gameObject)));
        }

        static void Physics()
        {
            var active = objects.Where(o => o.activeInHierarchy).ToList();
            foreach (var body in active.SelectMany(o => o.components.OfType<Rigidbody2D>()))
                body.transform.position += (Vector3)(body.velocity * Time.deltaTime);

            var colliders = active.SelectMany(o => o.components.OfType<BoxCollider2D>()).ToList();
            foreach (var body in colliders.Where(c => c.GetComponent<Rigidbody2D>() != null))
                foreach (var trigger in colliders.Where(c => c.isTrigger && c.gameObject != body.gameObject))
                {
                    bool overlaps = body.Overlaps(trigger);
                    if (overlaps == touching.Contains((body, trigger)))
                        continue;
                    if (overlaps)
                        touching.Add((body, trigger));
                    else
                        touching.Remove((body, trigger));
                    string message = overlaps ? "OnTriggerEnter2D" : "OnTriggerExit2D";
                    SendAll(body.gameObject, message, trigger);
                    SendAll(trigger.gameObject, message, body);
                }
        }

        static void SendAll(GameObject go, string message, Collider2D other)
        {
            foreach (var b in go.components.OfType<MonoBehaviour>().Where(b => b.isEnabled).ToList())
                Send(b, message, other);
        }

        /// <summary>
        /// Calls the named method, public or private, if the behaviour has one; an exception is logged
        /// and the frame goes on, as in Unity.
        /// </summary>
        static void Send(MonoBehaviour b, string message, params object[] args)
        {
            var key = (b.GetType(), message);
            if (!methods.TryGetValue(key, out MethodInfo method))
                methods[key] = method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null)
                return;
            try
            {
                method.Invoke(b, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }
    }
}
