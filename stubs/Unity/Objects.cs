// Stand-in for the Unity engine (UnityEngine): objects, components, transforms and behaviours.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum HideFlags { None = 0, HideInHierarchy = 1 }

    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string ownName;
        public HideFlags hideFlags;
        public virtual string name { get => ownName; set => ownName = value; }

        // A destroyed object equals null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public override bool Equals(object o) => o is Object ob ? this == ob : o is null && destroyed;
        public override int GetHashCode() => base.GetHashCode();
        /// <summary>
        /// This uses the short type name, giving "Player (GameObject)", where Unity prints the full
        /// name, "Player (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() => name + " (" + GetType().Name + ")";

        public static T Instantiate<T>(T original) where T : Object => UnityHost.Clone(original, null, Quaternion.identity);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => UnityHost.Clone(original, position, rotation);
        public static void Destroy(Object obj, float t = 0) => UnityHost.Doom(obj, t);
        /// <summary>
        /// This marks the root of the target's hierarchy. Unity applies DontDestroyOnLoad only to
        /// root objects or their components and just logs a warning for a child.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) =>
            ((target as Component)?.gameObject ?? (GameObject)target).transform.root.gameObject.keep = true;
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        [NonSerialized] internal bool self = true, asset, keep, on;
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; private set; }

        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            transform = types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            components.Add(transform);
            UnityHost.objects.Add(this);
            UnityHost.Sync(this);
            foreach (var t in types) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        public bool activeSelf => self;
        public bool activeInHierarchy => self && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public bool active { get => activeInHierarchy; set => SetActive(value); }
        // Active in hierarchy, in the scene (not an asset) and not destroyed: the object gets messages.
        internal bool Running => !destroyed && activeInHierarchy && !transform.root.gameObject.asset;

        public void SetActive(bool value) { self = value; UnityHost.Sync(this); }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (on && c is MonoBehaviour mb) UnityHost.Wake(mb);
            return c;
        }

        public T GetComponent<T>() => (T)(object)components.FirstOrDefault(c => c is T && !c.destroyed);
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T GetComponentInChildren<T>() => transform.Walk(false).Select(t => t.gameObject.GetComponent<T>()).FirstOrDefault(c => c != null);
        /// <summary>
        /// This walks the parents whether or not they are active. Unity's GetComponentInParent
        /// without arguments skips inactive GameObjects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent) { var c = t.gameObject.GetComponent<T>(); if (c != null) return c; }
            return default;
        }

        public void SendMessage(string methodName, object value = null)
        {
            foreach (var mb in components.OfType<MonoBehaviour>().ToList()) UnityHost.Call(mb, methodName, value);
        }

        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
        /// <summary>
        /// Any tag string is accepted here, and an unused tag simply matches nothing. Unity throws
        /// a UnityException for a tag that is not defined in its tag manager.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => UnityHost.objects.Where(g => g.Running && g.tag == tag).ToArray();
    }

    public class Component : Object
    {
        [NonSerialized] GameObject owner;
        public GameObject gameObject { get => owner; internal set => owner = value; }
        public Transform transform => owner.transform;
        public override string name { get => owner.name; set => owner.name = value; }
        public string tag { get => owner.tag; set => owner.tag = value; }
        public T GetComponent<T>() => owner.GetComponent<T>();
        public T[] GetComponents<T>() => owner.GetComponents<T>();
        public T GetComponentInChildren<T>() => owner.GetComponentInChildren<T>();
        public T GetComponentInParent<T>() => owner.GetComponentInParent<T>();
        public void SendMessage(string methodName, object value = null) => owner.SendMessage(methodName, value);
    }

    public class Behaviour : Component
    {
        [UnityEngine.SerializeField] bool on = true;
        public bool enabled
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                if (gameObject.on && this is MonoBehaviour mb && mb.awoke) UnityHost.Call(mb, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoke, started;
        public Coroutine StartCoroutine(IEnumerator routine) => UnityHost.Run(this, routine);
    }

    public class Transform : Component, IEnumerable
    {
        [NonSerialized] Transform up;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get => up; set => SetParent(value, true); }
        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            Vector3 pos = position; Quaternion rot = rotation;
            up?.children.Remove(this);
            up = p;
            p?.children.Add(this);
            // Only world position and rotation are restored, not scale, so a scaled parent changes
            // the child's world size. Unity also adjusts localScale to keep it.
            if (worldPositionStays) { position = pos; rotation = rot; }
            UnityHost.Sync(gameObject);
        }
        public Transform root => up == null ? this : up.root;
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (var part in n.Split('/')) { t = t?.children.FirstOrDefault(c => c.name == part); }
            return t;
        }
        internal IEnumerable<Transform> Walk(bool inactive)
        {
            yield return this;
            foreach (var c in children.ToList())
                if (inactive || c.gameObject.self) foreach (var d in c.Walk(inactive)) yield return d;
        }

        public Vector3 lossyScale => up == null ? localScale : Vector3.Scale(up.lossyScale, localScale);
        public Quaternion rotation
        {
            get => up == null ? localRotation : up.rotation * localRotation;
            set => localRotation = up == null ? value : Quaternion.Inverse(up.rotation) * value;
        }
        public Vector3 position
        {
            get => up == null ? localPosition : up.TransformPoint(localPosition);
            set => localPosition = up == null ? value : up.InverseTransformPoint(value);
        }
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(rotation) * (p - position), s = lossyScale;
            return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
        }
        public void Rotate(Vector3 axis, float angle) => localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
        public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position, Vector3.up);
    }

    /// <summary>
    /// The class is empty, so none of Unity's anchor, pivot or size members exist here.
    /// </summary>
    public class RectTransform : Transform { }

    public class YieldInstruction { }
    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal float until;
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Method)] public class RuntimeInitializeOnLoadMethodAttribute : Attribute { }
}
