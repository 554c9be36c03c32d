// A plain stand-in for Unity's engine: the host's side. It registers what builds each scene, makes
// prefabs, holds keys and runs frames; it is not the engine, and it draws nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> world = new();
        internal static bool building;
        internal static int frame;
        internal static double time => frame * (double)Time.deltaTime;

        static readonly Dictionary<int, Action> scenes = new();
        static readonly List<(double due, Component owner, Action action)> schedule = new();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new();

        /// <summary>Registers what builds the scene of a build index.</summary>
        public static void AddScene(int buildIndex, Action build) => scenes[buildIndex] = build;

        /// <summary>A GameObject outside the scene: no messages, never found, only copied by Instantiate.</summary>
        public static GameObject Prefab(string name)
        {
            var go = new GameObject(name) { prefab = true };
            world.Remove(go);
            return go;
        }

        /// <summary>The keys held from the next frame on.</summary>
        public static void Hold(params KeyCode[] keys) => Input.held = new HashSet<KeyCode>(keys);

        /// <summary>Runs one frame; false once the game has quit.</summary>
        public static bool Frame()
        {
            Input.down = new HashSet<KeyCode>(Input.held.Except(Input.last));
            Input.last = new HashSet<KeyCode>(Input.held);
            foreach (var b in Live<Behaviour>().Where(b => !b.started && b.enabled))
            {
                b.started = true;
                Send(b, "Start");
            }
            // FixedUpdate runs exactly once per frame, before Update, in this stub. Unity runs it
            // on its own fixed timestep, zero or more times per frame.
            foreach (var b in Live<MonoBehaviour>().Where(b => b.enabled))
                Send(b, "FixedUpdate");
            Physics2D.Step();
            foreach (var b in Live<MonoBehaviour>().Where(b => b.enabled))
                Send(b, "Update");
            frame++;
            for (var next = Due(); next.owner is not null; next = Due())
                if (next.owner != null)
                    next.action();
            foreach (var go in world.ToList())
            {
                go.components.RemoveAll(c => c.destroyed = c.dying);
                if (go.destroyed = go.dying)
                    world.Remove(go);
            }
            if (SceneManager.pending is int index)
                LoadScene(index);
            return !Application.quit;
        }

        static (double due, Component owner, Action action) Due()
        {
            var next = schedule.Where(s => s.due <= time + 1E-6).OrderBy(s => s.due).FirstOrDefault();
            schedule.Remove(next);
            return next;
        }

        static void LoadScene(int index)
        {
            SceneManager.pending = null;
            foreach (var go in world.Where(go => !go.transform.root.gameObject.kept).ToList())
            {
                go.destroyed = true;
                go.components.ForEach(c => c.destroyed = true);
                world.Remove(go);
            }
            var old = SceneManager.active;
            building = true;
            scenes[index]();
            building = false;
            SceneManager.active = new Scene { buildIndex = index };
            foreach (var c in world.ToList().SelectMany(go => go.components.ToList()))
                Wake(c);
            SceneManager.Changed(old, SceneManager.active);
        }

        internal static IEnumerable<T> Live<T>() => world.ToList().SelectMany(go => go.components.ToList()).OfType<T>();

        internal static void Wake(Component c)
        {
            if (c.awake || c.gameObject.prefab)
                return;
            c.awake = true;
            Send(c, "Awake");
        }

        internal static void Schedule(float delay, Component owner, Action action) =>
            schedule.Add((time + delay, owner, action));

        /// <summary>Calls a message by name, private ones too, where the component has it.</summary>
        internal static void Send(Component c, string name, params object[] args)
        {
            var type = c.GetType();
            if (!methods.TryGetValue((type, name), out var method))
            {
                for (var t = type; method == null && t != null; t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
                methods[(type, name)] = method;
            }
            // An exception thrown by a message leaves Frame and skips the remaining calls, whereas
            // Unity logs it and carries on with other objects.
            try
            {
                method?.Invoke(c, args);
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        /// <summary>Sends a message to every behaviour of a GameObject.</summary>
        internal static void SendAll(GameObject go, string name, params object[] args) =>
            go.components.OfType<MonoBehaviour>().ToList().ForEach(b => Send(b, name, args));
    }
}
