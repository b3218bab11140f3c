// Stand-in for Unity's scene objects: Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform and RectTransform, with the messages, coroutines and Invoke that the engine drives.
using System.Collections;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        private string objectName;

        public virtual string name { get => objectName; set => objectName = value; }

        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();

        public static Object Instantiate(Object original) => UnityHost.Clone(original);
        public static T Instantiate<T>(T original) where T : Object => (T)UnityHost.Clone(original);
        public static void Destroy(Object obj) => UnityHost.Destroy(obj);
        public static T FindObjectOfType<T>() where T : Object => UnityHost.roots.SelectMany(root => root.transform.GetComponentsInChildren<T>()).FirstOrDefault();

        /// <summary>
        /// Keeps any object, with no check that it is a root, whereas Unity only keeps root objects
        /// and warns for others.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => UnityHost.kept.Add(target is Component c ? c.gameObject : (GameObject)target);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, wasActive;

        public Transform transform { get; internal set; }
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        internal GameObject(Transform transform)
        {
            Attach(transform);
            this.transform = transform;
        }

        public GameObject(string name, params Type[] components) : this(components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform())
        {
            this.name = name;
            UnityHost.roots.Add(this);
            wasActive = true;
            foreach (Type type in components)
                if (!typeof(Transform).IsAssignableFrom(type))
                    AddComponent(type);
        }

        internal void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
        }

        public void SetActive(bool value)
        {
            // A destroyed object is left unchanged without an error here, whereas Unity throws a
            // MissingReferenceException when a destroyed GameObject is used.
            if (destroyed)
                return;
            active = value;
            UnityHost.Refresh(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type, true);
            UnityHost.InitSerializedFields(component);
            Attach(component);
            if (wasActive && component is MonoBehaviour behaviour)
                UnityHost.Wake(behaviour);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject owner;

        public GameObject gameObject { get => owner; internal set => owner = value; }
        public Transform transform => owner.transform;
        public override string name { get => owner.name; set => owner.name = value; }

        public T GetComponent<T>() => owner.GetComponent<T>();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Below(owner, includeInactive).OfType<T>().ToArray();

        static IEnumerable<Component> Below(GameObject gameObject, bool includeInactive) =>
            includeInactive || gameObject.activeInHierarchy
                ? gameObject.components.Concat(gameObject.transform.children.SelectMany(child => Below(child.gameObject, includeInactive)))
                : Enumerable.Empty<Component>();
    }

    public class Transform : Component
    {
        [NonSerialized] internal Transform parentTransform;
        [NonSerialized] internal List<Transform> children = new List<Transform>();
        private Vector3 euler;
        public Vector3 localPosition;

        public Transform parent => parentTransform;

        // Rotation is kept as Euler angles, which is all the game turns (one axis at a time).
        public Vector3 eulerAngles
        {
            get => euler;
            set => euler = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z));
        }

        public Quaternion rotation { get => new Quaternion(euler); set => eulerAngles = value.euler; }

        static float Wrap(float angle) => ((angle % 360f) + 360f) % 360f;

        public void Rotate(Vector3 axis, float angle) => eulerAngles = euler + axis * angle;

        public void SetParent(Transform parent) => SetParent(parent, true);

        // World positions are not modelled, so worldPositionStays changes nothing.
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parentTransform != null)
                parentTransform.children.Remove(this);
            else
                UnityHost.roots.Remove(gameObject);
            parentTransform = parent;
            if (parent != null)
                parent.children.Add(this);
            else
                UnityHost.roots.Add(gameObject);
            UnityHost.Refresh(gameObject);
        }
    }

    public class RectTransform : Transform { }

    public class Behaviour : Component
    {
        private bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                isEnabled = value;
                if (this is MonoBehaviour behaviour && behaviour.awoken)
                {
                    if (value)
                        UnityHost.Wake(behaviour);
                    else
                        UnityHost.Disable(behaviour);
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, enableCalled, started;

        public Coroutine StartCoroutine(IEnumerator routine) => UnityHost.StartCoroutine(this, routine);

        public void Invoke(string methodName, float time) => UnityHost.invokes.Add((this, methodName, UnityHost.now + time));
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int frame;
        internal double resumeAt;
        internal bool stopped;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }
}
