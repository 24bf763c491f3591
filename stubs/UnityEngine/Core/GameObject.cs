// Stand-in for the Unity engine: GameObject and Component (objects, tags, layers, components, messages).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        internal bool keptOnLoad;
        internal bool isAsset;
        Transform transformValue;

        /// <summary>
        /// Any string is taken as a tag and any number as a layer in this stub; Unity throws for a
        /// tag not defined in the project and logs an error for a layer outside 0 to 31.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, typeof(Transform), true) { }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type t in components) AddComponent(t);
        }

        internal GameObject(string name, Type transformType, bool register)
        {
            this.name = name;
            transformValue = (Transform)Engine.NewInstance(transformType);
            transformValue.gameObject = this;
            components.Add(transformValue);
            if (register) Engine.Register(this);
        }

        public Transform transform { get { return transformValue; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return activeSelfValue; } }
        public bool active { get { return activeSelf; } set { SetActive(value); } }

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || !activeSelfValue) return false;
                Transform p = transformValue.parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        internal bool InScene { get { return !destroyed && !transformValue.root.gameObject.isAsset; } }

        public void SetActive(bool value)
        {
            if (value == activeSelfValue) return;
            bool before = activeInHierarchy;
            activeSelfValue = value;
            bool after = activeInHierarchy;
            if (!before && after) Activate();
            else if (before && !after) Deactivate();
        }

        // Awake and OnEnable down the tree, as the engine does when an object becomes active.
        internal void Activate()
        {
            if (!InScene || !activeInHierarchy || Engine.loading > 0) return;
            foreach (Component c in components.ToArray())
            {
                if (!activeInHierarchy) return;
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null) mb.Wake();
            }
            foreach (Transform child in transformValue.children.ToArray())
                if (child.gameObject.activeSelfValue) child.gameObject.Activate();
        }

        internal void Deactivate()
        {
            if (!InScene) return;
            foreach (Component c in components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null) mb.Sleep();
            }
            foreach (Transform child in transformValue.children.ToArray())
                if (child.gameObject.activeSelfValue) child.gameObject.Deactivate();
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                Transform old = transformValue;
                transformValue = (Transform)Engine.NewInstance(type);
                transformValue.gameObject = this;
                transformValue.TakeOver(old);
                components[components.IndexOf(old)] = transformValue;
                return transformValue;
            }
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
            Component c = (Component)Engine.NewInstance(type);
            c.gameObject = this;
            Engine.FillSerializedDefaults(c);
            components.Add(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && InScene && activeInHierarchy && Engine.loading == 0) mb.Wake();
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in components)
                if (!c.destroyed && c.GetType().Name == type) return c;
            return null;
        }

        public T[] GetComponents<T>() { return Collect<T>(false, true, false); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { T[] a = Collect<T>(true, includeInactive, false); return a.Length > 0 ? a[0] : default(T); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return Collect<T>(true, includeInactive, false); }
        public T GetComponentInParent<T>() { T[] a = Collect<T>(false, false, true); return a.Length > 0 ? a[0] : default(T); }

        T[] Collect<T>(bool children, bool includeInactive, bool parents)
        {
            List<T> result = new List<T>();
            foreach (Component c in Collect(typeof(T), children, includeInactive, parents)) result.Add((T)(object)c);
            return result.ToArray();
        }

        internal List<Component> Collect(Type type, bool children, bool includeInactive, bool parents)
        {
            List<Component> result = new List<Component>();
            Walk(this, type, children, includeInactive, parents, result, true);
            return result;
        }

        static void Walk(GameObject go, Type type, bool children, bool includeInactive, bool parents, List<Component> result, bool first)
        {
            if (!(children || parents) || includeInactive || go.activeInHierarchy)
                foreach (Component c in go.components)
                    if (!c.destroyed && type.IsInstanceOfType(c)) result.Add(c);
            if (children)
                foreach (Transform child in go.transform.children) Walk(child.gameObject, type, true, includeInactive, false, result, false);
            if (parents && go.transform.parent != null) Walk(go.transform.parent.gameObject, type, false, includeInactive, true, result, false);
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.destroyed && Messages.Call(mb, methodName, value, true)) received = true;
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
                foreach (GameObject go in Engine.Roots())
                    if (go.activeInHierarchy && go.name == parts[0])
                    {
                        Transform t = go.transform.Find(parts[1]);
                        if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                    }
                return null;
            }
            foreach (GameObject go in Engine.AllObjects())
                if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }

        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }

        /// <summary>
        /// An unknown tag simply finds nothing here, whereas Unity throws an exception for a tag
        /// not defined in the project.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in Engine.AllObjects())
                if (go.tag == tag && go.activeInHierarchy) return go;
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject go in Engine.AllObjects())
                if (go.tag == tag && go.activeInHierarchy) list.Add(go);
            return list.ToArray();
        }
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject { get { return go; } internal set { go = value; } }
        public Transform transform { get { return go.transform; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }
        public override string name { get { return go != null ? go.name : base.name; } set { if (go != null) go.name = value; else base.name = value; } }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public Component GetComponent(Type type) { return go.GetComponent(type); }
        public Component GetComponent(string type) { return go.GetComponent(type); }
        public T[] GetComponents<T>() { return go.GetComponents<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return go.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
        public void SendMessage(string methodName) { go.SendMessage(methodName); }
    }

    public class Behaviour : Component
    {
        internal bool enabledValue = true;

        public bool enabled
        {
            get { return enabledValue; }
            set
            {
                if (enabledValue == value) return;
                enabledValue = value;
                MonoBehaviour mb = this as MonoBehaviour;
                if (mb == null || !mb.awoken || go == null || !go.activeInHierarchy) return;
                if (!value) { mb.CallMessage("OnDisable"); return; }
                mb.CallMessage("OnEnable");
                Engine.PendingStart(mb);
            }
        }

        public bool isActiveAndEnabled { get { return enabledValue && go != null && go.activeInHierarchy; } }
    }
}
