// Stand-in for the Unity engine (not available here): the object model. Objects live in the
// current scene or, after DontDestroyOnLoad, across scene loads; a destroyed object compares equal
// to null, as in Unity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        private static int s_nextId;
        private readonly int _id = ++s_nextId;
        internal bool _destroyed;
        private string _name;

        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        public static implicit operator bool(Object o) { return IsAlive(o); }

        public static bool operator ==(Object a, Object b)
        {
            bool aAlive = IsAlive(a), bAlive = IsAlive(b);
            if (!aAlive || !bAlive) return !aAlive && !bAlive;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        private static bool IsAlive(Object o) { return !ReferenceEquals(o, null) && !o._destroyed; }

        public override bool Equals(object other) { return other is Object && this == (Object)other || (other == null && !IsAlive(this)); }
        public override int GetHashCode() { return _id; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        /// <summary>Takes effect at the end of the frame (or after t seconds of game time).</summary>
        public static void Destroy(Object obj, float t)
        {
            if (!IsAlive(obj)) return;
            Engine.ScheduleDestroy(obj, t);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            // For a child object this stub marks the root of its hierarchy, whereas Unity warns
            // that DontDestroyOnLoad works only for root GameObjects and does not keep the child.
            if (go != null) go.transform.root.gameObject._dontDestroyOnLoad = true;
        }

        /// <summary>Only prefabs (registered with Resources) are instantiated in this game.</summary>
        public static Object Instantiate(Object original) { return Engine.InstantiatePrefab(original, null); }

        public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.LiveObjects.Where(go => go.activeInHierarchy).SelectMany(go => go._components).OfType<T>().ToArray();
        }
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal bool _activeSelf = true;
        internal bool _dontDestroyOnLoad;
        internal bool _isAsset;
        internal Func<GameObject> _builder;
        private Transform _transform;

        public string tag = "Untagged";
        public int layer;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            _transform = AddNew<Transform>();
            Engine.Register(this);
            foreach (var type in components) AddComponent(type);
        }

        /// <summary>A prefab asset: not in any scene; instantiating it runs the builder.</summary>
        internal GameObject(string name, Func<GameObject> builder)
        {
            this.name = name;
            _isAsset = true;
            _builder = builder;
            _transform = AddNew<Transform>();
        }

        public Transform transform { get { return _transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return _activeSelf; } }

        public bool activeInHierarchy
        {
            get { return !_isAsset && !_destroyed && _activeSelf && (_transform._parent == null || _transform._parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            bool was = activeInHierarchy;
            _activeSelf = value;
            Engine.OnHierarchyActiveChanged(this, was);
        }

        private T AddNew<T>() where T : Component, new()
        {
            var c = new T();
            c._gameObject = this;
            _components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform) && !(_transform is RectTransform)) return ReplaceTransform();
            // As in the engine, the bare MonoBehaviour is no script to add: reported, and null given.
            if (type == typeof(MonoBehaviour)) { Debug.LogError("A bare MonoBehaviour cannot be added to " + name); return null; }
            // Only the first type each RequireComponent names is added, whereas Unity also adds
            // the second and third types the attribute can name.
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(require.m_Type0) == null) AddComponent(require.m_Type0);
            }
            var component = (Component)Activator.CreateInstance(type, true);
            component._gameObject = this;
            _components.Add(component);
            Engine.OnComponentAdded(component);
            return component;
        }

        /// <summary>A UI object's Transform is a RectTransform, as in Unity.</summary>
        private RectTransform ReplaceTransform()
        {
            var rect = new RectTransform { _gameObject = this };
            var old = _transform;
            rect.localPosition = old.localPosition;
            rect.localRotation = old.localRotation;
            rect.localScale = old.localScale;
            rect._parent = old._parent;
            rect._children.AddRange(old._children);
            foreach (var child in old._children) child._parent = rect;
            if (old._parent != null) old._parent._children[old._parent._children.IndexOf(old)] = rect;
            _components[_components.IndexOf(old)] = rect;
            _transform = rect;
            return rect;
        }

        public Component GetComponent(Type type) { return _components.FirstOrDefault(c => !c._destroyed && type.IsInstanceOfType(c)); }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public T[] GetComponents<T>() { return _components.Where(c => !c._destroyed).OfType<T>().ToArray(); }

        public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var result = new List<T>();
            CollectInChildren(this, includeInactive, result);
            return result.ToArray();
        }

        private static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> result)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            result.AddRange(go.GetComponents<T>());
            foreach (var child in go.transform._children.ToList()) CollectInChildren(child.gameObject, includeInactive, result);
        }

        public T GetComponentInParent<T>()
        {
            // The walk also returns components on inactive objects, whereas Unity's
            // GetComponentInParent without includeInactive skips inactive GameObjects.
            for (var t = transform; t != null; t = t._parent)
            {
                var c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        /// <summary>By name, or by an "A/B" path whose last names must match; active objects only.</summary>
        public static GameObject Find(string name)
        {
            var parts = name.Trim('/').Split('/');
            foreach (var go in Engine.LiveObjects)
            {
                if (!go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
                var t = go.transform;
                bool match = true;
                for (int i = parts.Length - 2; i >= 0 && match; i--)
                {
                    t = t._parent;
                    match = t != null && t.name == parts[i];
                }
                if (match && (!name.StartsWith("/") || t._parent == null)) return go;
            }
            return null;
        }

        public static GameObject FindWithTag(string tag)
        {
            return Engine.LiveObjects.FirstOrDefault(go => go.activeInHierarchy && go.tag == tag);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (var behaviour in _components.OfType<MonoBehaviour>().ToList())
            {
                if (!behaviour._destroyed) received |= Engine.Invoke(behaviour, methodName, value);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
            }
        }

        /// <summary>This object, then each parent up to the root.</summary>
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            for (var t = transform; t != null; t = t._parent)
            {
                // The options argument is ignored and each object gets DontRequireReceiver, so no
                // error is logged when nothing receives the message, unlike Unity with
                // RequireReceiver.
                t.gameObject.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
            }
        }

        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            foreach (var go in new[] { this }.Concat(GetComponentsInChildren<Transform>().Select(t => t.gameObject)).Distinct().ToList())
            {
                // The options are ignored here too, so RequireReceiver logs no error when no
                // object handles the message, unlike Unity.
                if (go.activeInHierarchy) go.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    public class Component : Object
    {
        internal GameObject _gameObject;

        public GameObject gameObject { get { return _gameObject; } }
        public Transform transform { get { return _gameObject.transform; } }

        public override string name
        {
            get { return _gameObject.name; }
            set { _gameObject.name = value; }
        }

        public string tag
        {
            get { return _gameObject.tag; }
            set { _gameObject.tag = value; }
        }

        public T GetComponent<T>() { return _gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return _gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return _gameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return _gameObject.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return _gameObject.GetComponentInParent<T>(); }
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { _gameObject.SendMessageUpwards(methodName, value, options); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { _gameObject.BroadcastMessage(methodName, null, options); }
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                Engine.OnEnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled { get { return _enabled && !_destroyed && _gameObject.activeInHierarchy; } }
    }
}
