// Stand-in for Unity's Component, Behaviour and MonoBehaviour (the engine is not here): lifecycle
// messages found by name, coroutines on the player loop.
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        private GameObject _gameObject;

        internal void Attach(GameObject go) { _gameObject = go; }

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

        public Component GetComponent(Type type) { return _gameObject.GetComponent(type); }

        public T[] GetComponents<T>() { return _gameObject.GetComponents<T>(); }

        public T GetComponentInChildren<T>() { return _gameObject.GetComponentInChildren<T>(); }

        public T GetComponentInChildren<T>(bool includeInactive) { return _gameObject.GetComponentInChildren<T>(includeInactive); }

        public T[] GetComponentsInChildren<T>() { return _gameObject.GetComponentsInChildren<T>(); }

        public T[] GetComponentsInChildren<T>(bool includeInactive) { return _gameObject.GetComponentsInChildren<T>(includeInactive); }

        public T GetComponentInParent<T>() { return _gameObject.GetComponentInParent<T>(); }

        public void SendMessage(string methodName) { _gameObject.SendMessage(methodName); }

        public void SendMessage(string methodName, object value) { _gameObject.SendMessage(methodName, value); }

        public void SendMessage(string methodName, object value, SendMessageOptions options) { _gameObject.SendMessage(methodName, value, options); }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            if (this is Behaviour b) b.Deactivate();
            if (this is MonoBehaviour mb)
            {
                if (mb.awoken) Messages.Send(mb, "OnDestroy", null);
                mb.StopAllCoroutines();
                PlayerLoop.Behaviours.Remove(mb);
            }
            _gameObject.RemoveComponent(this);
            destroyed = true;
        }
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;
        internal bool awoken;
        internal bool onEnableCalled;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (gameObject != null && gameObject.activeInHierarchy)
                {
                    if (value) Activate(); else if (onEnableCalled) { onEnableCalled = false; OnDisabled(); }
                }
            }
        }

        internal void Activate()
        {
            if (!awoken)
            {
                awoken = true;
                if (this is MonoBehaviour mb) Messages.Send(mb, "Awake", null);
            }
            if (_enabled && !onEnableCalled && !destroyed && gameObject.activeInHierarchy)
            {
                onEnableCalled = true;
                if (this is MonoBehaviour mb) Messages.Send(mb, "OnEnable", null);
            }
        }

        internal void Deactivate()
        {
            if (this is MonoBehaviour mb) mb.StopAllCoroutines();
            if (!onEnableCalled) return;
            onEnableCalled = false;
            OnDisabled();
        }

        void OnDisabled()
        {
            if (this is MonoBehaviour mb) Messages.Send(mb, "OnDisable", null);
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new ArgumentNullException(nameof(routine));
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            return PlayerLoop.Start(this, routine);
        }

        public void StopCoroutine(Coroutine routine) { PlayerLoop.Stop(this, routine); }

        public void StopAllCoroutines() { PlayerLoop.StopAll(this); }
    }
}
