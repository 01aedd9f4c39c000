// Stand-in for the Unity engine: objects, components, messages, coroutines and the frame loop, with
// no renderer and no physics. The host (example/) builds each scene and runs the frames through Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Any non-null reference is true here; Unity also gives false for a destroyed object.
        /// </summary>
        public static implicit operator bool(Object o) => o is not null;

        public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();

        public static Object[] FindObjectsOfType(Type type)
        {
            var found = Host.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();
            var array = (Object[])Array.CreateInstance(type, found.Length);
            found.CopyTo(array, 0);
            return array;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf = true;
        public Transform transform;
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Host.objects.Add(this);
        }

        public GameObject gameObject => this;

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only a flag: Unity calls OnEnable or OnDisable at once, while here nothing runs until
        /// the frame loop next looks.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>
        /// Unity runs Awake at once when a component is added to an active object; here Awake waits
        /// for the next Host.Frame, as Start does.
        /// </summary>
        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (!components.Any(required.type.IsInstanceOfType))
                    AddComponent(required.type);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T[] GetComponentsInChildren<T>() =>
            components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();

        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            foreach (var behaviour in GetComponents<MonoBehaviour>())
                received |= Host.Call(behaviour, methodName, value);
            if (!received)
                Console.WriteLine("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name) => Host.objects.FirstOrDefault(g => g.activeInHierarchy && g.name == name);

        public static GameObject FindGameObjectWithTag(string tag) => Host.objects.FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Transform parent;
        internal List<Transform> children = new List<Transform>();

        public Vector3 eulerAngles => rotation.eulerAngles;

        public Vector3 forward => rotation * Vector3.forward;

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        public void LookAt(Transform target)
        {
            var d = target.position - position;
            rotation = Quaternion.Euler((float)(-Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z)) * 180 / Math.PI),
                (float)(Math.Atan2(d.x, d.z) * 180 / Math.PI), 0);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        List<IEnumerator> routines = new List<IEnumerator>();

        public static void print(object message) => Console.WriteLine(message);

        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
                routines.Add(routine);
        }

        public void Invoke(string methodName, float time) => StartCoroutine(InvokeLater(methodName, time));

        IEnumerator InvokeLater(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            Host.Call(this, methodName);
        }

        internal void RunCoroutines()
        {
            if (!gameObject.activeInHierarchy)
                routines.Clear();
            foreach (var routine in routines.ToArray())
            {
                if (routine.Current is WaitForSeconds wait && (wait.seconds -= Time.deltaTime) > 0
                    || routine.Current is WaitUntil until && !until.predicate())
                    continue;
                if (!routine.MoveNext())
                    routines.Remove(routine);
            }
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class WaitUntil
    {
        internal Func<bool> predicate;

        public WaitUntil(Func<bool> predicate) => this.predicate = predicate;
    }

    /// <summary>
    /// What Unity itself does with the build's scenes: loads them through the host's builder and runs
    /// the frames.
    /// </summary>
    public static class Host
    {
        public static List<GameObject> objects = new List<GameObject>();
        public static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static string[] scenes;
        public static Action<string> builder;
        public static string scene, pending;
        public static bool quit;
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static void Start(string[] buildList, Action<string> build)
        {
            scenes = buildList;
            builder = build;
            quit = false;
            Load(scenes[0]);
        }

        static void Load(string name)
        {
            // Unity calls OnDestroy on every object of the old scene; here those objects are
            // dropped with no call.
            objects.Clear();
            scene = name;
            pending = null;
            builder(name);
        }

        /// <summary>
        /// Runs one frame; true when a scene was loaded at its end.
        /// </summary>
        public static bool Frame(float dt)
        {
            Time.deltaTime = dt * Time.timeScale;
            var all = objects.SelectMany(g => g.GetComponents<MonoBehaviour>()).ToArray();
            foreach (var b in all.Where(b => !b.awoken && b.gameObject.activeInHierarchy))
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            foreach (var b in all.Where(b => !b.started && Live(b)))
            {
                b.started = true;
                Call(b, "Start");
            }
            foreach (var b in all)
                Call(b, "Update");
            foreach (var b in all)
                b.RunCoroutines();
            foreach (var b in all)
                Call(b, "LateUpdate");
            keys.Clear();
            if (pending == null)
                return false;
            Load(pending);
            return true;
        }

        static bool Live(MonoBehaviour b) => b.enabled && b.gameObject.activeInHierarchy;

        internal static bool Call(MonoBehaviour b, string name, object value = null)
        {
            var key = (b.GetType(), name);
            if (!methods.TryGetValue(key, out var method))
                methods[key] = method = b.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
                    .FirstOrDefault(m => m.Name == name);
            if (method == null || !Live(b))
                return false;
            method.Invoke(b, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { value }, null);
            return true;
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type type;

        public RequireComponent(Type type) => this.type = type;
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class SpaceAttribute : Attribute { }

    public class SerializeField : Attribute { }

    public class HideInInspector : Attribute { }
}
