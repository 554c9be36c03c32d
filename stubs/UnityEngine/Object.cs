// A plain stand-in for Unity's engine: objects, GameObjects, components, behaviours and transforms.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed, dying;

        public static bool operator ==(Object a, Object b) => Alive(a) ? ReferenceEquals(a, b) : !Alive(b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();
        static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

        /// <summary>The object is gone from the end of this frame.</summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject go)
                foreach (var part in go.Family())
                {
                    part.dying = true;
                    part.components.ForEach(c => c.dying = true);
                }
            else if (obj != null)
                obj.dying = true;
        }

        public static void DontDestroyOnLoad(Object target) =>
            ((target as Component)?.gameObject ?? (GameObject)target).transform.root.gameObject.kept = true;

        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null);

        /// <summary>A copy with its children and components; fields pointing into the original point into the copy.</summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            var source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            foreach (var part in source.Family())
            {
                var copy = new GameObject(part.name) { tag = part.tag };
                map[part] = copy;
                foreach (var c in part.components)
                {
                    var cc = c is Transform ? copy.transform : (Component)Activator.CreateInstance(c.GetType());
                    cc.gameObject = copy;
                    if (!(c is Transform))
                        copy.components.Add(cc);
                    map[c] = cc;
                }
                copy.transform.parent = part == source ? parent : (Transform)map[part.transform.parent];
            }
            foreach (var (from, to) in map.Where(p => p.Key is Component).ToList())
                for (var t = from.GetType(); t != typeof(Object); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        // Private fields are copied too, unless marked NonSerialized or readonly.
                        // Unity's Instantiate carries over only serialized fields and leaves other
                        // private fields at their initial values.
                        if (f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly)
                            continue;
                        var value = f.GetValue(from);
                        f.SetValue(to, value is Object o && map.TryGetValue(o, out var mapped) ? mapped : value);
                    }
            foreach (var part in ((GameObject)map[source]).Family())
                part.components.ToList().ForEach(Engine.Wake);
            return (T)map[original];
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.world.Where(go => go != null).SelectMany(go => go.components).Where(c => !c.destroyed).OfType<T>().ToArray();
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal readonly List<Component> components = new();
        internal bool kept, prefab;

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            components.Add(new Transform { gameObject = this });
            Engine.world.Add(this);
        }

        public Transform transform => (Transform)components[0];

        public T GetComponent<T>() => components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            // While the engine builds a scene, Awake waits until the scene is complete, whereas
            // Unity's AddComponent calls Awake at once.
            if (!Engine.building)
                Engine.Wake(c);
            return c;
        }

        /// <summary>This object and every object under it.</summary>
        internal IEnumerable<GameObject> Family() =>
            transform.children.SelectMany(c => c.gameObject.Family()).Prepend(this);
    }

    public class Component : Object
    {
        [NonSerialized] public GameObject gameObject;
        [NonSerialized] internal bool awake;

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T[] GetComponentsInChildren<T>() => gameObject.Family().SelectMany(g => g.components).OfType<T>().ToArray();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        [NonSerialized] internal bool started;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Calls the method by name after that time, unless this object is gone by then.</summary>
        public void Invoke(string methodName, float time) =>
            Engine.Schedule(time, this, () => Engine.Send(this, methodName));
    }

    /// <summary>Positions are world positions.</summary>
    public class Transform : Component
    {
        /// <summary>
        /// This is a plain world position: moving a parent leaves its children where they are,
        /// unlike Unity, where children move with their parent.
        /// </summary>
        public Vector3 position;
        public Quaternion rotation;
        [NonSerialized] Transform parentTransform;
        internal readonly List<Transform> children = new();

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Vector3 eulerAngles => rotation.eulerAngles;
        public Transform root => parent == null ? this : parent.root;
    }
}
