// Stand-in for the Unity engine's object model: objects, components, their lifecycle and the
// engine's loop. It holds only the members the game's scripts call, doing what the engine does for them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
#pragma warning disable 660, 661
    public class Object
    {
        private static int s_NextId;
        private readonly int id = ++s_NextId;
        internal bool destroyed;
        private string objectName = "";

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public int GetInstanceID()
        {
            return id;
        }

        // As in the engine, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static GameObject Instantiate(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = Copy(original, map);
            copy.name = original.name + "(Clone)";
            // Like the engine, only public fields are copied, and references into the copied
            // hierarchy point at the copies.
            foreach (var pair in map)
            {
                if (pair.Key is GameObject)
                {
                    ((GameObject)pair.Value).activeSelfFlag = ((GameObject)pair.Key).activeSelfFlag;
                    continue;
                }
                // Every public instance field is copied here, even non-serializable ones such as a
                // Dictionary. Non-public [SerializeField] fields are left at their defaults.
                // Unity's Instantiate copies only serialized fields, which include
                // [SerializeField] private ones.
                foreach (FieldInfo field in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    object value = field.GetValue(pair.Key);
                    Object mapped;
                    if (value is Object && map.TryGetValue((Object)value, out mapped))
                    {
                        value = mapped;
                    }
                    field.SetValue(pair.Value, value);
                }
                if (pair.Key is Behaviour)
                {
                    ((Behaviour)pair.Value).enabledSelf = ((Behaviour)pair.Key).enabledSelf;
                }
            }
            copy.Refresh();
            return copy;
        }

        private static GameObject Copy(GameObject original, Dictionary<Object, Object> map)
        {
            // Inactive until its fields are copied, so that nothing wakes early.
            var copy = new GameObject(original.name, original.transform.GetType()) { layer = original.layer, activeSelfFlag = false };
            map[original] = copy;
            foreach (Component component in original.components)
            {
                map[component] = component is Transform ? copy.transform : copy.Attach((Component)Activator.CreateInstance(component.GetType()));
            }
            foreach (Transform child in original.transform)
            {
                Copy(child.gameObject, map).transform.parent = copy.transform;
            }
            return copy;
        }

        // Destroyed at once; OnDisable runs on each behaviour that was enabled.
        public static void Destroy(GameObject obj)
        {
            if (obj == null)
            {
                return;
            }
            foreach (Transform child in obj.transform)
            {
                Destroy(child.gameObject);
            }
            // No OnDestroy message is sent here, while Unity sends OnDestroy to the destroyed
            // behaviours.
            obj.destroyed = true;
            obj.components.ForEach(component => component.destroyed = true);
            obj.Refresh();
            obj.transform.parent?.children.Remove(obj.transform);
            GameObject.s_All.Remove(obj);
        }

        public static void DestroyImmediate(GameObject obj)
        {
            Destroy(obj);
        }

        public static void DontDestroyOnLoad(GameObject target)
        {
            target.keptOnLoad = true;
        }
    }
#pragma warning restore 660, 661

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> s_All = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true;
        internal bool keptOnLoad;
        public int layer;

        public GameObject(string name = "New Game Object", params Type[] components)
        {
            this.name = name;
            Attach((Component)Activator.CreateInstance(components.FirstOrDefault(t => typeof(Transform).IsAssignableFrom(t)) ?? typeof(Transform)));
            s_All.Add(this);
            foreach (Type type in components.Where(t => !typeof(Transform).IsAssignableFrom(t)))
            {
                AddComponent(type);
            }
        }

        public Transform transform { get { return (Transform)components[0]; } }

        public bool activeSelf { get { return activeSelfFlag; } }

        public bool activeInHierarchy
        {
            get { return activeSelfFlag && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            activeSelfFlag = value;
            Refresh();
        }

        public Component AddComponent(Type type)
        {
            Component component = Attach((Component)Activator.CreateInstance(type));
            (component as Behaviour)?.Refresh();
            return component;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// A method that no behaviour has is silently skipped here, where Unity's default
        /// SendMessage logs an error for a message with no receiver.
        /// </summary>
        public void SendMessage(string methodName)
        {
            foreach (Behaviour behaviour in components.OfType<Behaviour>().ToArray())
            {
                Engine.Call(behaviour, methodName);
            }
        }

        public void BroadcastMessage(string methodName)
        {
            SendMessage(methodName);
            foreach (Transform child in transform)
            {
                child.gameObject.BroadcastMessage(methodName);
            }
        }

        internal Component Attach(Component component)
        {
            component.owner = this;
            components.Add(component);
            return component;
        }

        // Brings every behaviour here and below in line with its object's state: Awake once it is
        // first active, then OnEnable or OnDisable where that changed.
        internal void Refresh()
        {
            foreach (Behaviour behaviour in components.OfType<Behaviour>().ToArray())
            {
                behaviour.Refresh();
            }
            foreach (Transform child in transform)
            {
                child.gameObject.Refresh();
            }
        }
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject { get { return owner; } }

        public Transform transform { get { return owner.transform; } }

        public override string name { get { return owner.name; } set { owner.name = value; } }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentsInChildren<T>().FirstOrDefault();
        }

        /// <summary>
        /// Components on inactive objects are included here, where Unity's default
        /// GetComponentsInChildren skips them.
        /// </summary>
        public T[] GetComponentsInChildren<T>()
        {
            var found = owner.components.OfType<T>().ToList();
            foreach (Transform child in transform)
            {
                found.AddRange(child.GetComponentsInChildren<T>());
            }
            return found.ToArray();
        }
    }

    public class Behaviour : Component
    {
        internal bool enabledSelf = true;
        internal bool awake;
        internal bool started;
        internal bool isOn;

        public bool enabled
        {
            get { return enabledSelf; }
            set { enabledSelf = value; Refresh(); }
        }

        internal void Refresh()
        {
            if (!awake && gameObject.activeInHierarchy)
            {
                awake = true;
                Engine.Call(this, "Awake");
            }
            bool on = !destroyed && enabledSelf && gameObject.activeInHierarchy;
            if (on != isOn && awake)
            {
                isOn = on;
                Engine.Call(this, on ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time)
        {
            Engine.s_Invokes.Add(Tuple.Create(this, methodName, Time.time + time));
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;

        public int childCount { get { return children.Count; } }

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 world = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = world;
                gameObject.Refresh();
            }
        }

        public Vector3 position
        {
            // The world position here is the parent's position plus localPosition. Parent rotation
            // and scale are ignored, though Unity applies both.
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
        public Vector2 sizeDelta;
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    // The host's side of the engine: its frame loop and its scene load.
    public static class Engine
    {
        internal static readonly List<Tuple<MonoBehaviour, string, float>> s_Invokes = new List<Tuple<MonoBehaviour, string, float>>();

        // One frame: Start where due, then FixedUpdate and Update on every enabled behaviour of an
        // active object, then the Invoke'd methods that fall due.
        public static void Step(float deltaTime)
        {
            Time.time += deltaTime;
            Time.deltaTime = deltaTime;
            Behaviour[] live = GameObject.s_All.ToArray().SelectMany(go => go.components.OfType<Behaviour>()).ToArray();
            foreach (Behaviour behaviour in live.Where(b => b.isOn && !b.started))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            // FixedUpdate runs exactly once per step here, just before Update. Unity runs it on
            // its own fixed timestep, so a frame can have zero, one or several FixedUpdate calls.
            foreach (string method in new[] { "FixedUpdate", "Update" })
            {
                foreach (Behaviour behaviour in live.Where(b => b.isOn && b.started))
                {
                    Call(behaviour, method);
                }
            }
            foreach (var due in s_Invokes.Where(i => i.Item3 <= Time.time).ToList())
            {
                s_Invokes.Remove(due);
                if (due.Item1 != null)
                {
                    Call(due.Item1, due.Item2);
                }
            }
        }

        // A new scene: every root object not kept with DontDestroyOnLoad is destroyed.
        public static void LoadScene()
        {
            foreach (GameObject go in GameObject.s_All.Where(go => go.transform.parent == null && !go.keptOnLoad).ToArray())
            {
                Object.Destroy(go);
            }
            s_Invokes.RemoveAll(i => i.Item1 == null);
        }

        internal static void Call(Behaviour target, string methodName)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (method != null)
                {
                    method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
                    return;
                }
            }
        }
    }
}
