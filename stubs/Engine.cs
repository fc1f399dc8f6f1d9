// Stand-in for the engine's main loop, scenes, coroutines, time and input (UnityEngine), which cannot
// run here. Engine.Frame is the one entry that runs a frame, for the start and the tests.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        // Scaled time since the start.
        public static float time { get; internal set; }
        public static float timeScale = 1;
    }

    public static class Input
    {
        static bool pressed;

        public static bool anyKeyDown { get; private set; }

        // A key or tap, seen on the next frame.
        public static void Press() { pressed = true; }

        internal static void NextFrame()
        {
            anyKeyDown = pressed;
            pressed = false;
        }
    }

    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> pendingDestroy = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly List<KeyValuePair<string, AsyncOperation>> pendingLoads = new List<KeyValuePair<string, AsyncOperation>>();
        static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();
        static bool building;
        static int frameCount;

        public static void Frame(float seconds)
        {
            frameCount++;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            Input.NextFrame();

            var behaviours = SceneObjects().SelectMany(g => g.components).Where(c => c.live).ToList();
            foreach (Component c in behaviours.Where(c => c.live && !c.started))
            {
                c.started = true;
                Call(c, "Start", null);
            }
            // Only Start and Update are called each frame; FixedUpdate and LateUpdate, which Unity
            // also calls, never run here.
            foreach (Component c in behaviours.Where(c => c.live))
            {
                Call(c, "Update", null);
            }
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.frame != frameCount && coroutines.Contains(c)) Step(c);
            }
            // Triggers are checked once a frame, after Update and coroutines; Unity runs physics
            // and its trigger messages in fixed steps ahead of Update.
            Physics.Triggers();

            foreach (var load in pendingLoads.ToList())
            {
                pendingLoads.Remove(load);
                Load(load.Key);
                load.Value.isDone = true;
            }
            foreach (GameObject g in pendingDestroy.ToList()) DestroyNow(g);
            pendingDestroy.Clear();
        }

        // What is not kept is dropped, then the registered scene is built; its fields are set before Awake.
        static void Load(string name)
        {
            foreach (GameObject g in objects.Where(g => g.transform.parent == null && !g.kept).ToList()) DestroyNow(g);
            int first = objects.Count;
            building = true;
            scenes[name]();
            building = false;
            foreach (GameObject g in objects.Skip(first).ToList()) RefreshOne(g);
        }

        internal static IEnumerable<GameObject> SceneObjects() { return objects.Where(g => !g.transform.root.gameObject.isPrefab); }

        internal static IEnumerable<GameObject> Tree(GameObject g)
        {
            return new[] { g }.Concat(g.transform.children.ToList().SelectMany(t => Tree(t.gameObject)));
        }

        internal static void Refresh(GameObject g)
        {
            foreach (GameObject o in Tree(g).ToList()) RefreshOne(o);
        }

        // Awake when the object is first active, then OnEnable or OnDisable as its state changes.
        static void RefreshOne(GameObject g)
        {
            foreach (Component c in g.components.ToList())
            {
                if (!c.awoken && Active(c))
                {
                    c.awoken = true;
                    Call(c, "Awake", null);
                }
                if (Active(c) != c.live)
                {
                    c.live = !c.live;
                    Call(c, c.live ? "OnEnable" : "OnDisable", null);
                }
            }
        }

        static bool Active(Component c)
        {
            return !building && !c.destroyed && c.gameObject.activeInHierarchy && !c.transform.root.gameObject.isPrefab;
        }

        internal static void DestroyNow(GameObject g)
        {
            if (g.destroyed) return;
            foreach (GameObject o in Tree(g).ToList())
            {
                foreach (Component c in o.components)
                {
                    if (c.live)
                    {
                        c.live = false;
                        // OnDestroy, which Unity calls after OnDisable, is never called here.
                        Call(c, "OnDisable", null);
                    }
                    c.destroyed = true;
                }
                o.destroyed = true;
                objects.Remove(o);
            }
            g.transform.SetParent(null);
        }

        // Runs a coroutine on to its next yield once what it waits for is over.
        internal static void Step(Coroutine c)
        {
            c.frame = frameCount;
            if (!c.owner.live)
            {
                coroutines.Remove(c);
                return;
            }
            var operation = c.waitingFor as AsyncOperation;
            // Only WaitForSeconds and AsyncOperation hold a coroutine back; any other yielded
            // value, a Coroutine included, resumes it on the next frame, whereas Unity waits for a
            // yielded Coroutine to finish.
            if ((c.waitingFor is WaitForSeconds && Time.time < c.resumeAt) || (operation != null && !operation.isDone)) return;
            if (!c.routine.MoveNext())
            {
                coroutines.Remove(c);
                return;
            }
            c.waitingFor = c.routine.Current;
            var wait = c.waitingFor as WaitForSeconds;
            if (wait != null) c.resumeAt = Time.time + wait.seconds;
        }

        // Methods, private ones too, are found by name; an exception is logged as the engine does.
        internal static void Call(Component c, string name, object argument)
        {
            MethodInfo m = Method(c.GetType(), name);
            if (m == null || c.destroyed) return;
            try
            {
                m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }

        internal static MethodInfo Method(Type type, string name)
        {
            var key = new KeyValuePair<Type, string>(type, name);
            MethodInfo m;
            if (!methods.TryGetValue(key, out m))
            {
                m = type == null ? null : type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly) ?? Method(type.BaseType, name);
                methods[key] = m;
            }
            return m;
        }

        internal static GameObject CloneTree(GameObject original, Dictionary<object, object> map)
        {
            var clone = new GameObject(original.name) { tag = original.tag, activeSelf = original.activeSelf };
            map[original] = clone;
            map[original.transform] = clone.transform;
            foreach (Component c in original.components.Skip(1))
            {
                map[c] = clone.Attach((Component)Activator.CreateInstance(c.GetType()));
            }
            foreach (Transform child in original.transform.children)
            {
                CloneTree(child.gameObject, map).transform.SetParent(clone.transform);
            }
            return clone;
        }

        // References inside the cloned hierarchy point at the clone; arrays and serializable classes are copied.
        internal static object CloneValue(object value, Dictionary<object, object> map)
        {
            object inside;
            if (value is Object && map.TryGetValue(value, out inside)) return inside;
            var array = value as Array;
            if (array != null)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CloneValue(array.GetValue(i), map), i);
                return copy;
            }
            if (value != null && !(value is string) && !(value is Delegate) && value.GetType().IsClass
                && value.GetType().IsDefined(typeof(SerializableAttribute), false))
            {
                object copy = Activator.CreateInstance(value.GetType());
                foreach (FieldInfo f in value.GetType().GetFields()) f.SetValue(copy, CloneValue(f.GetValue(value), map));
                return copy;
            }
            return value;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The start registers how each scene is built, under its name.
        public static void Register(string name, Action build) { Engine.scenes[name] = build; }

        // Loads at the end of the frame.
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var operation = new AsyncOperation();
            Engine.pendingLoads.Add(new KeyValuePair<string, AsyncOperation>(sceneName, operation));
            return operation;
        }
    }
}
