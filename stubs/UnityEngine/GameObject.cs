// Stand-in for Unity's GameObject (the engine is not here): active state, components, messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> All = new List<GameObject>();
        internal readonly List<Component> ComponentList = new List<Component>();
        private bool _activeSelf = true;
        private readonly Transform _transform;

        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, true) { }

        public GameObject(string name, params Type[] components) : this(name, true)
        {
            foreach (Type t in components) AddComponent(t);
        }

        internal GameObject(string name, bool register)
        {
            this.name = name;
            _transform = new Transform();
            _transform.Attach(this);
            ComponentList.Add(_transform);
            All.Add(this);
        }

        public Transform transform { get { return _transform; } }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return _activeSelf; } }

        public bool activeInHierarchy
        {
            get { return !destroyed && _activeSelf && (_transform.parent == null || _transform.parent.gameObject.activeInHierarchy); }
        }

        internal static IEnumerable<GameObject> AllRoots()
        {
            foreach (GameObject go in All.ToArray())
                if (go.transform.parent == null && !go.destroyed) yield return go;
        }

        internal void SetActiveSelfQuiet(bool value) { _activeSelf = value; }

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            bool was = activeInHierarchy;
            if (!value && was) DeactivateTree();
            _activeSelf = value;
            if (value && activeInHierarchy) ActivateTree(false);
        }

        // Awake and OnEnable for every component that is now active in the hierarchy, Unity's order.
        internal void ActivateTree(bool fromInstantiate)
        {
            if (!activeInHierarchy) return;
            foreach (Component c in ComponentList.ToArray())
                if (c is Behaviour b) b.Activate();
            for (int i = 0; i < _transform.childCount; i++)
                _transform.GetChild(i).gameObject.ActivateTree(fromInstantiate);
        }

        internal void DeactivateTree()
        {
            if (!activeInHierarchy) return;
            foreach (Component c in ComponentList.ToArray())
                if (c is Behaviour b) b.Deactivate();
            for (int i = 0; i < _transform.childCount; i++)
                _transform.GetChild(i).gameObject.DeactivateTree();
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            Component c = AddComponentQuiet(type);
            if (c is Behaviour b && activeInHierarchy) b.Activate();
            return c;
        }

        internal Component AddComponentQuiet(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.Attach(this);
            ComponentList.Add(c);
            if (c is MonoBehaviour mb) PlayerLoop.Behaviours.Add(mb);
            return c;
        }

        internal void RemoveComponent(Component c) { ComponentList.Remove(c); }

        public T GetComponent<T>()
        {
            foreach (Component c in ComponentList)
                if (c is T t && !c.destroyed) return t;
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in ComponentList)
                if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in ComponentList)
                if (c.GetType().Name == type && !c.destroyed) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in ComponentList)
                if (c is T t && !c.destroyed) list.Add(t);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            list.AddRange(go.GetComponents<T>());
            for (int i = 0; i < go.transform.childCount; i++)
                Collect(go.transform.GetChild(i).gameObject, includeInactive, list);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = _transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }

        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }

        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in ComponentList.ToArray())
                if (c is MonoBehaviour mb && !c.destroyed)
                    received |= Messages.Send(mb, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        /// <summary>
        /// A name containing '/' is matched here only against each object's own name. Unity instead
        /// treats such a name as a path down the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in All.ToArray())
                if (go.activeInHierarchy && (go.name == name)) return go;
            return null;
        }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            DeactivateTree();
            for (int i = _transform.childCount - 1; i >= 0; i--)
                _transform.GetChild(i).gameObject.DestroyNow();
            foreach (Component c in ComponentList.ToArray()) c.DestroyNow();
            _transform.SetParentQuiet(null);
            All.Remove(this);
            destroyed = true;
        }
    }
}
