// Stand-in for the Unity engine, which can't run here: not the engine, only the parts that the game's
// scripts call, doing that work for real. This file holds the scene of game objects, their components
// and messages, and the host's side (Engine) that the example drives: building scenes and stepping frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        private string m_Name;

        public string name
        {
            // A component returns its game object's name, but setting the name on a component
            // stores it only on the component. In Unity, setting it renames the game object.
            get { return this is Component c ? c.gameObject.name : m_Name; }
            set { m_Name = value; }
        }

        public override string ToString() => name + " (" + GetType().FullName + ")";

        // Clones a game object with its children and components, references inside it pointing at the copies.
        public static T Instantiate<T>(T original) where T : Object
        {
            var map = new Dictionary<object, object>();
            // Only a game object can be cloned here, and every field is copied, private ones too.
            // Unity also accepts a component, and it copies only serialized fields.
            var clone = Engine.Clone(original as GameObject, map);
            foreach (var pair in map.ToList())
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                    Engine.Copy(pair.Key, pair.Value, map);
            }
            clone.name += "(Clone)";
            Engine.Wake(clone);
            return clone as T;
        }

        /// <summary>
        /// The object leaves the scene at once, and no OnDisable or OnDestroy runs. Unity defers
        /// this to the end of the frame, calls those messages, and also accepts a component.
        /// </summary>
        public static void Destroy(Object obj)
        {
            var t = ((GameObject)obj).transform;
            t.Siblings.Remove(t);
            t.m_Parent = null;
            t.gameObject.m_InScene = false;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool m_InScene = true;
        /// <summary>
        /// Any string is accepted here. Unity throws on a tag that is not defined.
        /// </summary>
        public string tag = "Untagged";

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = (Transform)AddComponent(typeof(Transform));
            Engine.roots.Add(transform);
            foreach (var type in components)
                AddComponent(type);
        }

        public Transform transform { get; }
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent != null ? transform.parent.gameObject.activeInHierarchy : m_InScene);

        internal Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T GetComponentInChildren<T>() => Engine.Tree(transform).SelectMany(g => g.components.OfType<T>()).FirstOrDefault();

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var component = t.gameObject.GetComponent<T>();
                if (component != null)
                    return component;
            }
            return default(T);
        }

        /// <summary>
        /// Deactivating an object sends no OnDisable here, unlike Unity.
        /// </summary>
        public void SetActive(bool value)
        {
            if (activeSelf == value)
                return;
            activeSelf = value;
            if (value)
                Engine.Wake(this);
        }

        /// <summary>
        /// If no behaviour has the method, nothing happens here. Unity logs an error by default.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToList())
                Engine.Call(behaviour, methodName, value);
        }

        public static GameObject Find(string name) => Engine.All().FirstOrDefault(g => g.activeInHierarchy && g.name == name);

        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.All().Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
    }

    public class Transform : Component
    {
        internal Transform m_Parent;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 position { get; set; }

        internal List<Transform> Siblings => m_Parent != null ? m_Parent.children : Engine.roots;

        public Transform parent
        {
            get { return m_Parent; }
            set
            {
                Siblings.Remove(this);
                m_Parent = value;
                Siblings.Add(this);
            }
        }

        public void SetAsLastSibling()
        {
            Siblings.Remove(this);
            Siblings.Add(this);
        }

        public int GetSiblingIndex() => Siblings.IndexOf(this);
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Toggling this sends neither OnEnable nor OnDisable, unlike Unity.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;
        internal bool m_Started;

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            var next = Engine.time + time;
            Engine.invokes.Add(() =>
            {
                if (gameObject.activeInHierarchy && Engine.time >= next)
                {
                    next += repeatRate;
                    Engine.Call(this, methodName);
                }
            });
        }
    }

    // The host's side: the example registers a builder for each level, loads the first and steps frames.
    public static class Engine
    {
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static bool quit;
        internal static readonly List<Transform> roots = new List<Transform>();
        internal static readonly List<Action> invokes = new List<Action>();
        internal static float time;
        internal static string pending;

        // Replaces the scene by the named one, then wakes it: every Awake and OnEnable before any Start.
        public static void Load(string name)
        {
            foreach (var root in roots)
                root.gameObject.m_InScene = false;
            roots.Clear();
            invokes.Clear();
            pending = null;
            Application.loadedLevelName = name;
            scenes[name]();
            foreach (var root in roots.ToList())
                Wake(root.gameObject);
        }

        // One frame: Start where due, Update, due invokes, then a pending level load; true when it loaded one.
        public static bool Frame()
        {
            Func<MonoBehaviour, bool> live = b => b.enabled && b.gameObject.activeInHierarchy;
            var behaviours = All().SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(live).ToList();
            foreach (var behaviour in behaviours.Where(b => !b.m_Started && live(b)))
            {
                behaviour.m_Started = true;
                Call(behaviour, "Start");
            }
            foreach (var behaviour in behaviours.Where(live))
                Call(behaviour, "Update");
            foreach (var invoke in invokes.ToList())
                invoke();
            time += Time.deltaTime;
            Input.m_Down = false;
            if (pending == null)
                return false;
            Load(pending);
            return true;
        }

        // A game object out of the scene, to instantiate from.
        public static GameObject Prefab(GameObject gameObject)
        {
            roots.Remove(gameObject.transform);
            gameObject.m_InScene = false;
            return gameObject;
        }

        public static void Mouse(float x, float y)
        {
            Input.mousePosition = new Vector3(x, y, 0);
            Input.m_Down = true;
        }

        // Every object of the scene, active or not, in hierarchy order.
        public static IEnumerable<GameObject> All() => roots.ToList().SelectMany(Tree);

        internal static IEnumerable<GameObject> Tree(Transform t) => t.children.ToList().SelectMany(Tree).Prepend(t.gameObject);

        internal static void Wake(GameObject gameObject)
        {
            if (!gameObject.activeInHierarchy)
                return;
            foreach (var behaviour in gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                if (!behaviour.m_Awoken)
                {
                    behaviour.m_Awoken = true;
                    Call(behaviour, "Awake");
                }
                if (behaviour.enabled)
                    Call(behaviour, "OnEnable");
            }
            foreach (var child in gameObject.transform.children.ToList())
                Wake(child.gameObject);
        }

        // Calls a message by name, private methods too; like the engine, logs what it throws and goes on.
        internal static void Call(MonoBehaviour behaviour, string name, object value = null)
        {
            var method = behaviour.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                method?.Invoke(behaviour, method.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException);
            }
        }

        internal static GameObject Clone(GameObject original, Dictionary<object, object> map)
        {
            var clone = new GameObject(original.name) { tag = original.tag, activeSelf = original.activeSelf };
            clone.transform.position = original.transform.position;
            map[original] = clone;
            map[original.transform] = clone.transform;
            foreach (var component in original.components.Skip(1))
                map[component] = clone.AddComponent(component.GetType());
            foreach (var child in original.transform.children)
                Clone(child.gameObject, map).transform.parent = clone.transform;
            return clone;
        }

        internal static void Copy(object from, object to, Dictionary<object, object> map)
        {
            for (var t = from.GetType(); t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                if (t == typeof(MonoBehaviour))
                    continue;
                foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    field.SetValue(to, Remap(field.GetValue(from), map));
            }
        }

        // A field's value in the clone: what it points at in the original is swapped for its copy, and
        // listeners follow their targets, a lambda's captured values too.
        private static object Remap(object value, Dictionary<object, object> map)
        {
            if (value == null)
                return null;
            if (map.TryGetValue(value, out var copy))
                return copy;
            if (value is UnityEvent unityEvent)
            {
                var remapped = new UnityEvent();
                foreach (var call in unityEvent.m_Listeners)
                    remapped.AddListener((UnityAction)Remap(call, map));
                return remapped;
            }
            if (value is Delegate d && d.Target != null)
                return Delegate.CreateDelegate(d.GetType(), Remap(d.Target, map), d.Method);
            if (!value.GetType().IsDefined(typeof(CompilerGeneratedAttribute)))
                return value;
            var closure = RuntimeHelpers.GetUninitializedObject(value.GetType());
            Copy(value, closure, map);
            return closure;
        }
    }
}
