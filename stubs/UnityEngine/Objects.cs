// Stand-in for the game engine's objects, components, transforms and coroutines: only the members
// the game scripts call, behaving as the engine does for them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }

        internal virtual bool Alive => !destroyed;

        // A destroyed object compares equal to null and is false as a bool, as in the engine.
        static bool IsNull(Object o) => o is null || !o.Alive;
        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || IsNull(a) && IsNull(b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o && this == o;
        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            GameObject copy = Copy(source, null, map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component from && from is not Transform)
                    CopyFields(from, (Component)pair.Value, map);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (var mb in copy.GetComponentsInChildren<MonoBehaviour>())
                Engine.Call(mb, "Awake");
            return (T)map[original];
        }

        static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag, layer = source.layer, activeSelf = source.activeSelf };
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.parentTransform = parent;
            parent?.children.Add(go.transform);
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            foreach (var c in source.components.Skip(1))
                map[c] = go.Add(c.GetType(), false);
            foreach (var child in source.transform.children)
                Copy(child.gameObject, go.transform, map);
            return go;
        }

        // Scripts keep their public fields, engine parts their whole state; references inside the
        // copied object point at the copy.
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute)) || !f.IsPublic && t.Assembly != typeof(Object).Assembly)
                        continue;
                    object value = f.GetValue(from);
                    if (value is Object o && map.TryGetValue(o, out var mapped))
                        value = mapped;
                    f.SetValue(to, value);
                }
        }

        public static void Destroy(Object obj, float t = 0) => Engine.pendingDestroys.Add((obj, Time.now + t));

        public static void DontDestroyOnLoad(Object target) => ((target as Component)?.gameObject ?? (GameObject)target).kept = true;

        public static T FindObjectOfType<T>() where T : Object =>
            Engine.objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components).OfType<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        internal bool activeSelf = true, kept;
        internal readonly List<Component> components = new List<Component>();

        public Transform transform { get; }

        public GameObject(string name = "New Game Object", params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            this.components.Add(transform);
            Engine.objects.Add(this);
            foreach (var type in components.Where(c => c != typeof(RectTransform)))
                AddComponent(type);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only sets the flag; the engine's SetActive also calls OnEnable or OnDisable on the
        /// object's scripts, and Awake on a first activation, none of which happens here.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        internal Component Add(Type type, bool awake)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            if (awake && c is MonoBehaviour mb && activeInHierarchy)
                Engine.Call(mb, "Awake");
            return c;
        }

        public Component AddComponent(Type type) => Add(type, true);
        public T AddComponent<T>() where T : Component => (T)Add(typeof(T), true);

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>() =>
            !activeInHierarchy ? new T[0] : components.OfType<T>()
                .Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();

        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        public void SendMessage(string methodName)
        {
            bool received = false;
            foreach (var mb in components.OfType<MonoBehaviour>().ToList())
                received |= Engine.Call(mb, methodName);
            if (!received)
                Console.Error.WriteLine($"SendMessage {methodName} has no receiver on {name}");
        }

        /// <summary>
        /// Matches whole names only; the engine's GameObject.Find also accepts a hierarchy path
        /// such as Parent/Child, which here is compared as a plain name.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(go => go.name == name && go.activeInHierarchy);

        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Engine.objects.Where(go => go.tag == tag && go.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        internal override bool Alive => !destroyed && gameObject.Alive;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool started;
        [NonSerialized] internal readonly List<Routine> routines = new List<Routine>();

        // Runs the routine to its first yield at once; Engine.Step resumes it.
        public void StartCoroutine(IEnumerator routine)
        {
            var r = new Routine { body = routine };
            if (r.Resume())
                routines.Add(r);
        }

        public void StartCoroutine(string methodName) =>
            StartCoroutine((IEnumerator)GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(this, null));
    }

    internal class Routine
    {
        internal IEnumerator body;
        int yieldFrame;
        double wakeTime;

        internal bool Due => Engine.frame > yieldFrame && Time.now + 1e-6 >= wakeTime;

        // Returns false once the routine has ended.
        internal bool Resume()
        {
            if (!body.MoveNext())
                return false;
            yieldFrame = Engine.frame;
            wakeTime = Time.now + (body.Current is WaitForSeconds wait ? wait.seconds : 0);
            return true;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        Quaternion localRot = Quaternion.identity;

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get => localRot; set => localRot = value.Normalized(); }
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

        internal Vector3 lossyScale => parent is null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

        // Children follow their parent's position, rotation and flip.
        public Vector3 position
        {
            get => parent is null ? localPosition : parent.position + parent.rotation * Vector3.Scale(parent.lossyScale, localPosition);
            set
            {
                if (parent is null)
                {
                    localPosition = value;
                    return;
                }
                Vector3 local = parent.rotation.Inverse() * (value - parent.position), s = parent.lossyScale;
                localPosition = new Vector3(Div(local.x, s.x), Div(local.y, s.y), Div(local.z, s.z));
            }
        }

        static float Div(float a, float b) => b == 0 ? 0 : a / b;

        public Quaternion rotation
        {
            get => parent is null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent is null ? value : parent.rotation.Inverse() * value;
        }

        // A new parent keeps the world position.
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 world = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = world;
            }
        }

        public Vector3 right => rotation * Vector3.right;

        public Transform GetChild(int index) => children[index];

        public Transform FindChild(string name) => children.FirstOrDefault(c => c.name == name);
    }

    public class RectTransform : Transform { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }
}
