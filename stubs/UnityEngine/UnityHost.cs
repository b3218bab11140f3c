// Stand-in for the Unity player itself: the frame loop that sends the MonoBehaviour messages and
// resumes coroutines and Invoke calls, Instantiate and Destroy, and the host-side calls Unity
// makes with no public API (setting serialized fields, running frames, quitting the player).
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public static class UnityHost
    {
        /// <summary>
        /// Each frame advances time by exactly this step, whereas Unity's frame time varies with
        /// the frame rate.
        /// </summary>
        public const float FrameTime = 0.02f;
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly HashSet<GameObject> kept = new HashSet<GameObject>();
        internal static readonly List<(MonoBehaviour owner, string method, double at)> invokes = new List<(MonoBehaviour, string, double)>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static double now, levelLoadTime;
        static int frame;

        /// <summary>Sets a component's fields, serialized or not, from the properties of values.</summary>
        public static void SetFields(Object target, object values)
        {
            foreach (PropertyInfo property in values.GetType().GetProperties())
                FindField(target.GetType(), property.Name).SetValue(target, property.GetValue(values));
        }

        static FieldInfo FindField(Type type, string name)
        {
            for (; type != null; type = type.BaseType)
                if (type.GetField(name, Members) is FieldInfo field)
                    return field;
            throw new MissingFieldException(name);
        }

        /// <summary>Runs frames of FrameTime seconds until the given time has passed.</summary>
        public static void Run(float seconds)
        {
            for (double end = now + seconds - FrameTime / 2; now < end;)
                Frame();
        }

        /// <summary>Quits the player: every object is destroyed and the prefs saved, so the next start is a new launch.</summary>
        public static void Quit()
        {
            foreach (GameObject root in roots.ToArray())
                Destroy(root);
            kept.Clear();
            invokes.Clear();
            coroutines.Clear();
            PlayerPrefs.Save();
            now = levelLoadTime = frame = 0;
            SceneManagement.SceneManager.activeScene = default;
        }

        static void Frame()
        {
            frame++;
            now = frame * (double)FrameTime;
            MonoBehaviour[] behaviours = roots.ToArray().SelectMany(root => root.transform.GetComponentsInChildren<MonoBehaviour>()).ToArray();
            foreach (MonoBehaviour behaviour in behaviours)
                if (!behaviour.started && IsRunning(behaviour))
                {
                    behaviour.started = true;
                    if (Call(behaviour, "Start") is IEnumerator routine)
                        StartCoroutine(behaviour, routine);
                }
            foreach (MonoBehaviour behaviour in behaviours)
                if (behaviour.started && IsRunning(behaviour))
                    Call(behaviour, "Update");
            foreach (var invoke in invokes.ToArray())
                if (invoke.at <= now + 1e-6)
                {
                    invokes.Remove(invoke);
                    if (!invoke.owner.destroyed)
                        Call(invoke.owner, invoke.method);
                }
            foreach (Coroutine coroutine in coroutines.ToArray())
                if (!coroutine.stopped && frame > coroutine.frame && now + 1e-6 >= coroutine.resumeAt && !(coroutine.routine.Current is Coroutine { stopped: false }))
                    Step(coroutine);
            coroutines.RemoveAll(coroutine => coroutine.stopped);
        }

        static bool IsRunning(MonoBehaviour behaviour) => behaviour.awoken && behaviour.enabled && !behaviour.destroyed && behaviour.gameObject.activeInHierarchy;

        static object Call(MonoBehaviour behaviour, string method)
        {
            for (Type type = behaviour.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
                if (type.GetMethod(method, Members, Type.EmptyTypes) is MethodInfo info)
                    return info.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
            return null;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        static void Step(Coroutine coroutine)
        {
            if (!coroutine.routine.MoveNext())
            {
                coroutine.stopped = true;
                return;
            }
            coroutine.frame = frame;
            coroutine.resumeAt = now + (coroutine.routine.Current is WaitForSeconds wait ? wait.seconds : 0);
        }

        // Sends Awake, OnEnable, OnDisable to the objects whose activeInHierarchy has changed.
        internal static void Refresh(GameObject gameObject)
        {
            bool active = gameObject.activeInHierarchy;
            if (active != gameObject.wasActive)
            {
                gameObject.wasActive = active;
                foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (active)
                        Wake(behaviour);
                    else
                    {
                        Disable(behaviour);
                        coroutines.ForEach(coroutine => coroutine.stopped |= coroutine.owner == behaviour);
                    }
                }
            }
            foreach (Transform child in gameObject.transform.children.ToArray())
                Refresh(child.gameObject);
        }

        internal static void Wake(MonoBehaviour behaviour)
        {
            if (!behaviour.gameObject.activeInHierarchy || behaviour.destroyed)
                return;
            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                Call(behaviour, "Awake");
            }
            if (behaviour.enabled && !behaviour.enableCalled && behaviour.gameObject.activeInHierarchy)
            {
                behaviour.enableCalled = true;
                Call(behaviour, "OnEnable");
            }
        }

        internal static void Disable(MonoBehaviour behaviour)
        {
            if (behaviour.enableCalled)
            {
                behaviour.enableCalled = false;
                Call(behaviour, "OnDisable");
            }
        }

        /// <summary>
        /// Destruction takes effect at once, whereas Unity's Object.Destroy waits until after the
        /// current Update loop. A component here is only flagged and stays in its object's
        /// component list, and this method sends no OnDestroy; Unity removes the component and
        /// sends OnDestroy.
        /// </summary>
        internal static void Destroy(Object obj)
        {
            if (!(obj is GameObject gameObject))
            {
                if (!(obj is null))
                    obj.destroyed = true;
                return;
            }
            if (gameObject.destroyed)
                return;
            gameObject.SetActive(false);
            if (gameObject.transform.parent != null)
                gameObject.transform.parent.children.Remove(gameObject.transform);
            roots.Remove(gameObject);
            kept.Remove(gameObject);
            MarkDestroyed(gameObject);
        }

        static void MarkDestroyed(GameObject gameObject)
        {
            gameObject.destroyed = true;
            gameObject.components.ForEach(component => component.destroyed = true);
            gameObject.transform.children.ForEach(child => MarkDestroyed(child.gameObject));
        }

        static bool IsSerialized(FieldInfo field) =>
            !field.IsNotSerialized && (field.IsPublic || field.IsDefined(typeof(SerializeField)) || field.DeclaringType.Assembly == typeof(Object).Assembly);

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (; type != typeof(Object); type = type.BaseType)
                foreach (FieldInfo field in type.GetFields(Members))
                    if (IsSerialized(field))
                        yield return field;
        }

        // As Unity's serializer leaves them: empty strings and arrays rather than null.
        internal static void InitSerializedFields(Component component)
        {
            foreach (FieldInfo field in SerializedFields(component.GetType()))
                if (field.GetValue(component) == null)
                {
                    if (field.FieldType == typeof(string))
                        field.SetValue(component, string.Empty);
                    else if (field.FieldType.IsArray)
                        field.SetValue(component, Array.CreateInstance(field.FieldType.GetElementType(), 0));
                }
        }

        // Copies the original's hierarchy; references inside it are pointed at the copies.
        internal static Object Clone(Object original)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            GameObject copy = CopyHierarchy(source, copies);
            foreach (KeyValuePair<Object, Object> pair in copies)
                if (pair.Key is Component)
                    foreach (FieldInfo field in SerializedFields(pair.Key.GetType()))
                        field.SetValue(pair.Value, Remap(field.GetValue(pair.Key), copies));
            roots.Add(copy);
            Refresh(copy);
            return copies[original];
        }

        static GameObject CopyHierarchy(GameObject source, Dictionary<Object, Object> copies)
        {
            GameObject copy = null;
            foreach (Component component in source.components)
            {
                Component componentCopy = (Component)Activator.CreateInstance(component.GetType(), true);
                if (copy == null)
                    copy = new GameObject((Transform)componentCopy);
                else
                    copy.Attach(componentCopy);
                copies[component] = componentCopy;
            }
            copy.name = source.name;
            copy.active = source.active;
            copies[source] = copy;
            foreach (Transform child in source.transform.children)
            {
                Transform childCopy = CopyHierarchy(child.gameObject, copies).transform;
                childCopy.parentTransform = copy.transform;
                copy.transform.children.Add(childCopy);
            }
            return copy;
        }

        /// <summary>
        /// Arrays of value types, lists and other non-Object references come back as the same
        /// instances, so a clone shares them with its original; Unity's Instantiate gives the clone
        /// its own copies.
        /// </summary>
        static object Remap(object value, Dictionary<Object, Object> copies)
        {
            if (value is Object obj)
                return copies.TryGetValue(obj, out Object copy) ? copy : obj;
            if (value is Array array && !array.GetType().GetElementType().IsValueType)
            {
                Array arrayCopy = (Array)array.Clone();
                for (int i = 0; i < array.Length; i++)
                    arrayCopy.SetValue(Remap(array.GetValue(i), copies), i);
                return arrayCopy;
            }
            return value;
        }
    }
}
