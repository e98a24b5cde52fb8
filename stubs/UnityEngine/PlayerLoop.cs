// Stand-in for the Unity player loop: scenes by build index, messages found by name, frames of a
// fixed step of game time, coroutines, InvokeRepeating and end-of-frame destroys. The host drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        public const float step = 0.02f;
        public static bool quit;
        public static readonly List<GameObject> roots = new List<GameObject>();
        static Action[] scenes;
        internal static int pending = -1;
        internal static AsyncOperation loading;
        internal static bool building;
        internal static double time;
        internal static readonly List<Behaviour> all = new List<Behaviour>();
        internal static readonly List<GameObject> destroys = new List<GameObject>();
        internal static readonly List<Repeat> invokes = new List<Repeat>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public double until;
        }

        internal class Repeat
        {
            public MonoBehaviour owner;
            public string method;
            public double next;
            public float rate;
        }

        /// <summary>
        /// Starts the player afresh: every object is destroyed, the saved prefs are read again and
        /// scene 0 is loaded.
        /// </summary>
        public static void Boot(Action[] scene_builders)
        {
            scenes = scene_builders;
            destroys.AddRange(roots);
            DestroyNow();
            routines.Clear();
            time = 0;
            Time.timeScale = 1;
            quit = false;
            PlayerPrefs.Load();
            Application.LoadLevel(0);
            Settle();
        }

        // Keeps a built object out of the scene, as a prefab.
        public static void Prefab(GameObject prefab)
        {
            roots.Remove(prefab);
            prefab.prefab = true;
        }

        public static IEnumerable<GameObject> All() => roots.ToArray().SelectMany(Tree);
        static IEnumerable<GameObject> Tree(GameObject g) => g.transform.children.ToArray().SelectMany(c => Tree(c.gameObject)).Prepend(g);

        public static void Settle()
        {
            while (pending >= 0 && !quit)
            {
                Frame();
            }
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / step) && !quit; i++)
            {
                Frame();
            }
        }

        public static void Frame()
        {
            if (pending >= 0)
            {
                Switch();
            }
            time += Time.deltaTime;
            for (int i = 0; i < all.Count; i++)
            {
                Behaviour b = all[i];
                if (b.live && !b.started)
                {
                    b.started = true;
                    if (Send(b, "Start") is IEnumerator routine)
                    {
                        ((MonoBehaviour)b).StartCoroutine(routine);
                    }
                }
            }
            if (Time.timeScale > 0)
            {
                // FixedUpdate is sent exactly once per frame while the time scale is above 0.
                // Unity instead sends it once for each whole fixed step of scaled time that has
                // passed, which can be none or several in one frame.
                Broadcast("FixedUpdate");
            }
            Broadcast("Update");
            foreach (Routine r in routines.ToArray())
            {
                // Any yielded value other than WaitForSeconds or an unfinished AsyncOperation
                // resumes on the next frame. Unity holds a coroutine that yields
                // WaitForEndOfFrame, WaitForFixedUpdate or another Coroutine until that wait is
                // over.
                if (r.body.Current is WaitForSeconds ? time >= r.until : !(r.body.Current is AsyncOperation a) || a.isDone)
                {
                    Step(r);
                }
            }
            foreach (Repeat r in invokes.ToArray().Where(r => time >= r.next))
            {
                r.next += r.rate;
                Send(r.owner, r.method);
            }
            DestroyNow();
        }

        static void Broadcast(string message)
        {
            for (int i = 0; i < all.Count; i++)
            {
                if (all[i].live && all[i].started)
                {
                    Send(all[i], message);
                }
            }
        }

        internal static object Send(Behaviour b, string message)
        {
            if (!messages.TryGetValue((b.GetType(), message), out MethodInfo method))
            {
                // Only parameterless methods are found here, so a message method that takes an
                // argument is never called. Unity also calls message methods such as
                // OnTriggerStay(Collider) that take one.
                method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                messages[(b.GetType(), message)] = method;
            }
            return method?.Invoke(b, null);
        }

        internal static void Step(Routine r)
        {
            routines.Remove(r);
            if (r.body.MoveNext())
            {
                if (r.body.Current is WaitForSeconds wait)
                {
                    r.until = time + wait.seconds;
                }
                routines.Add(r);
            }
        }

        // Awake the first time, then OnEnable, for a behaviour on an active object in the scene.
        internal static void Enable(Behaviour b)
        {
            if (building || !b.gameObject.activeInHierarchy)
            {
                return;
            }
            if (!b.awoken)
            {
                b.awoken = true;
                all.Add(b);
                Send(b, "Awake");
            }
            if (b.enabled && !b.live && b.gameObject.activeInHierarchy)
            {
                b.live = true;
                Send(b, "OnEnable");
            }
        }

        internal static void Wake(GameObject g)
        {
            if (building || !g.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in g.components.ToArray())
            {
                if (c is Behaviour b)
                {
                    Enable(b);
                }
            }
            foreach (Transform child in g.transform.children.ToArray())
            {
                Wake(child.gameObject);
            }
        }

        internal static void Sleep(GameObject g)
        {
            foreach (Component c in g.components.ToArray())
            {
                if (c is Behaviour b && b.live)
                {
                    b.live = false;
                    routines.RemoveAll(r => r.owner == b);
                    Send(b, "OnDisable");
                }
            }
            foreach (Transform child in g.transform.children.ToArray())
            {
                Sleep(child.gameObject);
            }
        }

        // Every object not kept by DontDestroyOnLoad goes; the new scene is built and comes alive.
        static void Switch()
        {
            int index = pending;
            pending = -1;
            destroys.AddRange(roots.Where(g => !g.keep));
            DestroyNow();
            Application.loadedLevel = index;
            building = true;
            scenes[index]();
            building = false;
            foreach (GameObject root in roots.ToArray())
            {
                Wake(root);
            }
            if (loading != null)
            {
                loading.isDone = true;
                loading = null;
            }
        }

        static void DestroyNow()
        {
            foreach (GameObject g in destroys.ToArray().Where(g => !g.destroyed))
            {
                Sleep(g);
                Kill(g);
            }
            destroys.Clear();
            invokes.RemoveAll(r => r.owner.destroyed);
        }

        static void Kill(GameObject g)
        {
            foreach (Transform child in g.transform.children.ToArray())
            {
                Kill(child.gameObject);
            }
            foreach (Component c in g.components)
            {
                if (c is Behaviour b)
                {
                    if (b.awoken)
                    {
                        Send(b, "OnDestroy");
                    }
                    all.Remove(b);
                }
                c.destroyed = true;
            }
            Transform parent = g.transform.parent;
            if (parent is null) roots.Remove(g); else parent.children.Remove(g.transform);
            g.destroyed = true;
        }
    }
}
