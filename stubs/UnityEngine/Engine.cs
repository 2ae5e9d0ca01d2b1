// The host's side of the engine stand-in, not engine API: what the engine does each frame, and the
// calls with which a host (the start or a test) builds and drives the world.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(Object obj, double at)> pendingDestroys = new List<(Object, double)>();
        internal static int frame;
        internal static string activeScene = "", sceneToLoad;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        // Builds the content of each scene that SceneManager.LoadScene loads, as the engine does from
        // its scene files.
        public static Action<string> SceneLoaded;

        // Every gizmo drawn: its colour and two points (a sphere's centre twice).
        public static readonly List<(Color color, Vector3 from, Vector3 to)> Drawings = new List<(Color, Vector3, Vector3)>();

        // Empties the world and starts the named scene.
        public static void Reset(string scene = "")
        {
            foreach (var go in objects)
                go.destroyed = true;
            objects.Clear();
            pendingDestroys.Clear();
            Physics2D.ClearContacts();
            Physics2D.ignoredLayers.Clear();
            Drawings.Clear();
            activeScene = scene;
            sceneToLoad = null;
            Time.now = 0;
            Time.timeScale = 1;
            Input.Clear();
            EventSystem.current = null;
        }

        // Turns an object into an asset that only Instantiate copies.
        public static GameObject MakePrefab(GameObject go)
        {
            foreach (var part in Tree(go))
                objects.Remove(part);
            return go;
        }

        // Runs one frame.
        public static void Step(float seconds)
        {
            frame++;
            Time.deltaTime = seconds * Time.timeScale;
            Time.now += Time.deltaTime;
            foreach (var mb in Active<MonoBehaviour>())
                if (mb.enabled && !mb.started && mb.gameObject.activeInHierarchy)
                {
                    mb.started = true;
                    Call(mb, "Start");
                }
            // Physics advances once a frame here, by that frame's scaled time. Unity advances it
            // in fixed intervals, zero or more times a frame, and sends FixedUpdate before each
            // one, but no FixedUpdate is sent in this stub.
            Physics2D.Simulate(Time.deltaTime);
            foreach (var mb in Active<MonoBehaviour>())
                if (mb.enabled && mb.started && mb.gameObject.activeInHierarchy)
                    Call(mb, "Update");
            foreach (var mb in objects.ToList().SelectMany(go => go.components).OfType<MonoBehaviour>().ToList())
            {
                // Coroutines stop with their object.
                if (!mb.gameObject.activeInHierarchy)
                    mb.routines.Clear();
                foreach (var r in mb.routines.ToList())
                    if (r.Due && !r.Resume())
                        mb.routines.Remove(r);
            }
            foreach (var ps in Active<ParticleSystem>())
                ps.Tick(Time.deltaTime);
            foreach (var due in pendingDestroys.Where(d => d.at <= Time.now).ToList())
            {
                pendingDestroys.Remove(due);
                Remove(due.obj);
            }
            if (sceneToLoad != null)
                LoadScene();
            Input.EndFrame();
        }

        static void LoadScene()
        {
            foreach (var go in objects.Where(go => go.transform.parent is null && !go.kept).ToList())
                Remove(go);
            Physics2D.ClearContacts();
            activeScene = sceneToLoad;
            sceneToLoad = null;
            SceneLoaded?.Invoke(activeScene);
        }

        static void Remove(Object obj)
        {
            if (obj is GameObject go)
            {
                go.transform.parent?.children.Remove(go.transform);
                foreach (var part in Tree(go))
                {
                    part.destroyed = true;
                    objects.Remove(part);
                }
            }
            else if (obj is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
        }

        static List<GameObject> Tree(GameObject go) =>
            new[] { go }.Concat(go.transform.children.SelectMany(c => Tree(c.gameObject))).ToList();

        internal static List<T> Active<T>() =>
            objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components).OfType<T>().ToList();

        internal static void Send(GameObject go, string methodName, object arg)
        {
            if (go)
                foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
                    Call(mb, methodName, arg);
        }

        // Calls a script's method by name, private or not, as the engine sends its messages.
        internal static bool Call(MonoBehaviour mb, string methodName, object arg = null)
        {
            var key = (mb.GetType(), methodName);
            if (!methods.TryGetValue(key, out var method))
                methods[key] = method = mb.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method is null)
                return false;
            try
            {
                method.Invoke(mb, method.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
            return true;
        }
    }
}
