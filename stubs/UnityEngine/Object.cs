// Stand-in for the Unity engine's object model: Object with its "fake null" after Destroy,
// GameObject and its components, MonoBehaviour's lifecycle, coroutines and the Transform hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's object model inside one process. Object keeps Unity's fake null, so a
    /// destroyed object compares equal to null. GameObject keeps its Transform at component index
    /// 0, followed by its other components. The internal PlayerLoop runs Awake, OnEnable, Start,
    /// Update, OnDisable and OnDestroy, along with coroutines and queued destroys, once per
    /// EngineHost step. Lifecycle methods are found by reflection and cached per type and name, and
    /// exceptions thrown from them are logged rather than rethrown. Instantiate makes a shallow
    /// copy of a whole tree, then points component fields at the copies.
    /// </summary>
    public class Object
    {
        internal bool destroyed;
        string objectName = string.Empty;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b))
                return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && IsNull(this);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().Name + ")";
        }

        /// <summary>
        /// The delay t is ignored here: the object is queued and destroyed at the end of the next
        /// EngineHost.Step, whereas Unity waits t seconds before destroying it.
        /// </summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (!IsNull(obj))
                PlayerLoop.toDestroy.Add(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            PlayerLoop.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            // There is one scene and no scene loading here, so every object already lasts.
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = PlayerLoop.CloneTree(source, null, map);
            copy.name = source.name + "(Clone)";
            foreach (Object clone in map.Values)
            {
                if (clone is Component && !(clone is Transform))
                    PlayerLoop.RemapFields(clone, map);
            }
            if (copy.activeInHierarchy)
                PlayerLoop.ActivationChanged(copy, true);
            return (T)map[original];
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in PlayerLoop.AllObjects())
            {
                if (!go.activeInHierarchy)
                    continue;
                foreach (Component c in go.components)
                {
                    if (c is T found)
                        return found;
                }
            }
            return null;
        }

        internal Object CloneShallow()
        {
            return (Object)MemberwiseClone();
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool active = true;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Transform t = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            t.gameObject = this;
            this.components.Add(t);
            PlayerLoop.roots.Add(t);
            foreach (Type type in components)
                AddComponent(type);
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value)
                return;
            bool before = activeInHierarchy;
            active = value;
            if (before != activeInHierarchy)
                PlayerLoop.ActivationChanged(this, value);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
                return type == typeof(RectTransform) ? transform.MakeRect() : transform;
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(require.m_Type0) == null)
                    AddComponent(require.m_Type0);
            }
            Component component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            if (activeInHierarchy && component is Behaviour behaviour)
                PlayerLoop.Awaken(behaviour);
            return component;
        }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
        }

        public T GetComponent<T>()
        {
            object found = GetComponent(typeof(T));
            return found == null ? default(T) : (T)found;
        }

        /// <summary>
        /// Unlike Unity, which by default logs an error when no component has a method of that
        /// name, a message with no receiver is dropped silently here. For each MonoBehaviour, only
        /// the most derived method of that name with at most one parameter is called.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component c in components.ToArray())
            {
                if (!(c is MonoBehaviour))
                    continue;
                for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    MethodInfo method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length <= 1);
                    if (method == null)
                        continue;
                    ParameterInfo[] ps = method.GetParameters();
                    object[] args = ps.Length == 0 ? null : new object[] { ps[0].ParameterType == typeof(float) && value != null ? Convert.ToSingle(value) : value };
                    PlayerLoop.Invoke(c, method, args);
                    break;
                }
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            if (gameObject.activeInHierarchy)
            {
                T found = gameObject.GetComponent<T>();
                if (found != null)
                    return found;
            }
            foreach (Transform child in transform)
            {
                T found = child.GetComponentInChildren<T>();
                if (found != null)
                    return found;
            }
            return default(T);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null)
                    return found;
            }
            return default(T);
        }
    }

    public class Behaviour : Component
    {
        internal bool awoken;
        internal bool started;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(this, routine);
            coroutine.Advance();
            if (!coroutine.done)
                PlayerLoop.coroutines.Add(coroutine);
            return coroutine;
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public void Reset()
        {
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal bool done;
        internal int lastFrame;
        Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object waitFor;
        float resumeTime;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal bool Ready
        {
            get
            {
                if (waitFor is CustomYieldInstruction custom)
                    return !custom.keepWaiting;
                if (waitFor is Coroutine other)
                    return other.done;
                return Time.time >= resumeTime;
            }
        }

        internal void Advance()
        {
            lastFrame = PlayerLoop.frame;
            waitFor = null;
            while (stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception ex)
                {
                    Debug.LogError(ex);
                    break;
                }
                if (!more)
                {
                    stack.Pop();
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested && !(current is CustomYieldInstruction))
                {
                    stack.Push(nested);
                    continue;
                }
                waitFor = current;
                resumeTime = current is WaitForSeconds wait ? Time.time + wait.seconds : 0f;
                return;
            }
            done = true;
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;

        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        /// <summary>
        /// This is a plain stored value, unrelated to the parent's rotation, whereas in Unity
        /// eulerAngles is the world rotation.
        /// </summary>
        public Vector3 eulerAngles { get; set; }

        /// <summary>
        /// Parent scale and rotation are ignored, and world position is just the sum of local
        /// positions up the chain. For example, a child at (1,0,0) under a parent at (5,0,0) with
        /// scale 2 ends up at (6,0,0), where Unity would give (7,0,0).
        /// </summary>
        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        public Transform parent
        {
            get { return parentTransform; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToList().GetEnumerator();
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 world = position;
            bool before = gameObject.activeInHierarchy;
            Siblings.Remove(this);
            parentTransform = newParent;
            Siblings.Add(this);
            if (worldPositionStays)
                position = world;
            if (before != gameObject.activeInHierarchy)
                PlayerLoop.ActivationChanged(gameObject, !before);
        }

        List<Transform> Siblings
        {
            get { return parentTransform == null ? PlayerLoop.roots : parentTransform.children; }
        }

        public int GetSiblingIndex()
        {
            return Siblings.IndexOf(this);
        }

        public void SetSiblingIndex(int index)
        {
            List<Transform> siblings = Siblings;
            siblings.Remove(this);
            siblings.Insert(Math.Max(0, Math.Min(index, siblings.Count)), this);
        }

        public void SetAsFirstSibling()
        {
            SetSiblingIndex(0);
        }

        public void SetAsLastSibling()
        {
            SetSiblingIndex(Siblings.Count);
        }

        internal RectTransform MakeRect()
        {
            if (this is RectTransform rect)
                return rect;
            rect = new RectTransform();
            rect.gameObject = gameObject;
            rect.localPosition = localPosition;
            rect.localScale = localScale;
            rect.eulerAngles = eulerAngles;
            rect.parentTransform = parentTransform;
            rect.children = children;
            foreach (Transform child in children)
                child.parentTransform = rect;
            List<Transform> siblings = Siblings;
            siblings[siblings.IndexOf(this)] = rect;
            gameObject.components[0] = rect;
            return rect;
        }
    }

    public sealed class RectTransform : Transform
    {
        /// <summary>
        /// This is just the x and y of localPosition, with no anchors or pivot, unlike Unity, where
        /// anchoredPosition is measured from the anchor reference point.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }

    /// <summary>
    /// The frame loop behind EngineHost: lifecycle calls, coroutines and deferred destroys.
    /// </summary>
    internal static class PlayerLoop
    {
        internal static List<Transform> roots = new List<Transform>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Object> toDestroy = new List<Object>();
        internal static int frame;
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static IEnumerable<GameObject> AllObjects()
        {
            List<GameObject> all = new List<GameObject>();
            Collect(roots, all);
            return all;
        }

        static void Collect(List<Transform> level, List<GameObject> all)
        {
            foreach (Transform t in level.ToList())
            {
                all.Add(t.gameObject);
                Collect(t.children, all);
            }
        }

        internal static void Step()
        {
            frame++;
            List<Behaviour> behaviours = AllObjects().Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components.OfType<Behaviour>()).ToList();
            foreach (Behaviour b in behaviours)
            {
                if (!b.started && b.gameObject.activeInHierarchy && !b.destroyed)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            foreach (Behaviour b in behaviours)
            {
                if (b.started && b.gameObject.activeInHierarchy && !b.destroyed)
                    Call(b, "Update");
            }
            foreach (Coroutine c in coroutines.ToList())
            {
                if (!c.done && c.lastFrame < frame && c.Ready)
                    c.Advance();
            }
            coroutines.RemoveAll(c => c.done);
            List<Object> pending = toDestroy.ToList();
            toDestroy.Clear();
            foreach (Object o in pending)
                DestroyNow(o);
        }

        internal static void Awaken(Behaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            if (b.gameObject.activeInHierarchy && !b.destroyed)
                Call(b, "OnEnable");
        }

        internal static void ActivationChanged(GameObject go, bool nowActive)
        {
            foreach (Behaviour b in go.components.OfType<Behaviour>().ToList())
            {
                if (nowActive)
                {
                    Awaken(b);
                }
                else if (b.awoken)
                {
                    Call(b, "OnDisable");
                }
            }
            if (!nowActive)
                coroutines.RemoveAll(c => c.owner.gameObject == go);
            foreach (Transform child in go.transform.children.ToList())
            {
                if (child.gameObject.active)
                    ActivationChanged(child.gameObject, nowActive);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed)
                return;
            GameObject go = obj as GameObject;
            if (go == null)
            {
                Component component = (Component)obj;
                if (component is Behaviour b && b.awoken && b.gameObject.activeInHierarchy)
                    Call(b, "OnDisable");
                component.destroyed = true;
                component.gameObject.components.Remove(component);
                coroutines.RemoveAll(c => c.owner == component);
                return;
            }
            if (go.activeInHierarchy)
                ActivationChanged(go, false);
            // Destroyed, the object is inactive for its children, which have had their OnDisable.
            go.destroyed = true;
            foreach (Transform child in go.transform.children.ToList())
                DestroyNow(child.gameObject);
            foreach (Behaviour b in go.components.OfType<Behaviour>())
            {
                if (b.awoken)
                    Call(b, "OnDestroy");
            }
            foreach (Component c in go.components)
                c.destroyed = true;
            (go.transform.parentTransform == null ? roots : go.transform.parentTransform.children).Remove(go.transform);
        }

        internal static void Call(Behaviour b, string name)
        {
            Type type = b.GetType();
            MethodInfo method;
            if (!methods.TryGetValue((type, name), out method))
            {
                for (Type t = type; method == null && t != typeof(Behaviour); t = t.BaseType)
                    method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[(type, name)] = method;
            }
            if (method != null)
                Invoke(b, method, null);
        }

        internal static void Invoke(object target, MethodInfo method, object[] args)
        {
            try
            {
                object result = method.Invoke(target, args);
                if (result is IEnumerator routine && target is MonoBehaviour mono && method.Name == "Start")
                    mono.StartCoroutine(routine);
            }
            catch (TargetInvocationException ex)
            {
                Debug.LogError(ex.InnerException);
            }
        }

        internal static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            copy.active = source.active;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            copy.transform.eulerAngles = source.transform.eulerAngles;
            if (parent != null)
                copy.transform.SetParent(parent, false);
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components.Skip(1))
            {
                Component clone = (Component)c.CloneShallow();
                clone.gameObject = copy;
                if (clone is Behaviour b)
                {
                    b.awoken = false;
                    b.started = false;
                }
                copy.components.Add(clone);
                map[c] = clone;
            }
            foreach (Transform child in source.transform.children.ToList())
                CloneTree(child.gameObject, copy.transform, map);
            return copy;
        }

        internal static void RemapFields(Object clone, Dictionary<Object, Object> map)
        {
            for (Type t = clone.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    Object value = field.GetValue(clone) as Object;
                    Object replacement;
                    if (!ReferenceEquals(value, null) && map.TryGetValue(value, out replacement))
                        field.SetValue(clone, replacement);
                }
            }
        }
    }
}
