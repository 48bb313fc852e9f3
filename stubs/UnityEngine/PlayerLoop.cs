// Stand-in for the Unity engine's player loop: Awake when a component is added to an active object,
// Start once before its first Update, Update then LateUpdate every frame, Destroy at the end of the
// frame with OnDestroy, and a SynchronizationContext that runs posted callbacks on the
// loop's thread. An exception thrown from a script is logged and the loop goes on, as in Unity.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<GameObject> gameObjects = new List<GameObject>();
        private static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static readonly LoopContext context = new LoopContext();
        private static readonly Stopwatch clock = Stopwatch.StartNew();
        private static double lastFrame;
        internal static bool quitRequested;

        /// <summary>True once Application.Quit was called.</summary>
        public static bool QuitRequested => quitRequested;

        /// <summary>Makes this thread the loop's thread, so posted callbacks run between frames.</summary>
        public static void Begin()
        {
            SynchronizationContext.SetSynchronizationContext(context);
            quitRequested = false;
            lastFrame = clock.Elapsed.TotalSeconds;
        }

        /// <summary>Forgets every object, as loading a new scene does.</summary>
        public static void Reset()
        {
            behaviours.Clear();
            gameObjects.Clear();
            destroyQueue.Clear();
            while (context.queue.TryDequeue(out _)) { }
            Input.down.Clear();
            Input.held.Clear();
            EventSystems.EventSystem.selected = null;
            quitRequested = false;
        }

        internal static void Track(GameObject go) => gameObjects.Add(go);

        /// <summary>The live objects that have no parent, in the order they were made.</summary>
        public static List<GameObject> Roots()
        {
            gameObjects.RemoveAll(go => go.destroyed);
            return gameObjects.FindAll(go => go.transform.parentTransform is null);
        }

        internal static T FindObjectOfType<T>()
        {
            foreach (GameObject go in gameObjects)
            {
                if (!go.destroyed && go.activeInHierarchy && go.GetComponent<T>() is T found && found != null) return found;
            }
            return default;
        }

        internal static void Register(Component component)
        {
            if (!(component is MonoBehaviour behaviour)) return;
            behaviours.Add(behaviour);
            if (behaviour.gameObject.activeInHierarchy) Awake(behaviour);
        }

        internal static void AwakeTree(GameObject root)
        {
            foreach (MonoBehaviour behaviour in root.GetComponentsInChildren<MonoBehaviour>()) Awake(behaviour);
        }

        private static void Awake(MonoBehaviour behaviour)
        {
            if (behaviour.awoken) return;
            behaviour.awoken = true;
            Call(behaviour, "Awake");
            // OnEnable is called here even when the behaviour's enabled is false, unlike Unity,
            // which calls Awake on a disabled behaviour but calls OnEnable only once it is
            // enabled.
            Call(behaviour, "OnEnable");
        }

        /// <summary>Runs one frame: Start, Update, LateUpdate, end-of-frame destroys, posted callbacks.</summary>
        public static void Frame()
        {
            double now = clock.Elapsed.TotalSeconds;
            // The gap is real time and is not capped, unlike Unity, whose deltaTime is held to at
            // most Time.maximumDeltaTime.
            Time.deltaTime = (float)(now - lastFrame);
            lastFrame = now;

            List<MonoBehaviour> running = behaviours.FindAll(b => !b.destroyed && b.enabled && b.awoken && b.gameObject.activeInHierarchy);
            foreach (MonoBehaviour behaviour in running)
            {
                if (behaviour.started || behaviour.destroyed) continue;
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            foreach (MonoBehaviour behaviour in running)
            {
                if (!behaviour.destroyed && behaviour.gameObject.activeInHierarchy) Call(behaviour, "Update");
            }
            foreach (MonoBehaviour behaviour in running)
            {
                if (!behaviour.destroyed && behaviour.gameObject.activeInHierarchy) Call(behaviour, "LateUpdate");
            }
            Input.down.Clear();
            foreach (Object obj in destroyQueue.ToArray()) DestroyNow(obj);
            destroyQueue.Clear();
            RunPosted();
        }

        /// <summary>Runs frames for the given real time, about sixty a second.</summary>
        public static void Run(float seconds)
        {
            Stopwatch watch = Stopwatch.StartNew();
            do
            {
                Frame();
                if (quitRequested) return;
                Thread.Sleep(16);
            }
            while (watch.Elapsed.TotalSeconds < seconds);
        }

        private static void RunPosted()
        {
            int count = context.queue.Count;
            while (count-- > 0 && context.queue.TryDequeue(out (SendOrPostCallback callback, object state) item))
            {
                try
                {
                    item.callback(item.state);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        internal static void QueueDestroy(Object obj)
        {
            if (!(obj is null)) destroyQueue.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            // Destroying a Transform here destroys its whole GameObject, unlike Unity, which
            // refuses to destroy a Transform and logs an error.
            if (obj is Transform t) obj = t.gameObject;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component component in go.components.ToArray()) DestroyComponent(component);
                go.transform.parentTransform?.children.Remove(go.transform);
                go.destroyed = true;
            }
            else if (obj is Component component)
            {
                DestroyComponent(component);
                component.gameObject.components.Remove(component);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        private static void DestroyComponent(Component component)
        {
            if (component is MonoBehaviour behaviour)
            {
                // OnDisable is not called before OnDestroy here, unlike Unity, which calls
                // OnDisable first on a behaviour that was enabled and active.
                if (behaviour.awoken) Call(behaviour, "OnDestroy");
                behaviours.Remove(behaviour);
            }
            component.destroyed = true;
        }

        private static void Call(MonoBehaviour behaviour, string method)
        {
            Type type = behaviour.GetType();
            if (!methods.TryGetValue((type, method), out MethodInfo info))
            {
                for (Type t = type; t != null && info == null; t = t.BaseType)
                {
                    info = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                methods[(type, method)] = info;
            }
            if (info == null) return;
            try
            {
                // A Start or other message that returns IEnumerator is called but its enumerator
                // is dropped, so its body never runs, unlike Unity, which runs it as a coroutine.
                info.Invoke(behaviour, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        private sealed class LoopContext : SynchronizationContext
        {
            internal readonly ConcurrentQueue<(SendOrPostCallback, object)> queue = new ConcurrentQueue<(SendOrPostCallback, object)>();

            public override void Post(SendOrPostCallback d, object state) => queue.Enqueue((d, state));
            public override SynchronizationContext CreateCopy() => this;
        }
    }
}
