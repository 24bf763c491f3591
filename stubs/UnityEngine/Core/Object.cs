// Stand-in for the Unity engine: Object (the base of everything the engine owns), Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        readonly int instanceId = ++nextId;
        internal bool destroyed;
        string objectName = "";

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public int GetInstanceID() { return instanceId; }

        public override int GetHashCode() { return instanceId; }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            if (other != null && o == null) return false;
            return this == o;
        }

        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        static bool IsDead(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public static implicit operator bool(Object o) { return !IsDead(o); }

        public static bool operator ==(Object a, Object b)
        {
            if (ReferenceEquals(a, b)) return true;
            if (IsDead(a) && IsDead(b)) return true;
            return false;
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        // Destroying happens at the end of the frame (or after t seconds), as the engine does it.
        public static void Destroy(Object obj, float t = 0f)
        {
            if (IsDead(obj)) return;
            Engine.ScheduleDestroy(obj, t);
        }

        /// <summary>
        /// allowDestroyingAssets is ignored here, while Unity refuses to destroy an asset unless it
        /// is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false)
        {
            if (IsDead(obj)) return;
            Engine.DestroyNow(obj);
        }

        public static void DestroyObject(Object obj, float t = 0f) { Destroy(obj, t); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go == null && target is Component) go = ((Component)target).gameObject;
            if (go != null) go.transform.root.gameObject.keptOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        public static Object FindObjectOfType(Type type)
        {
            foreach (Object o in Engine.LiveObjectsOfType(type)) return o;
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> list = new List<T>();
            foreach (Object o in Engine.LiveObjectsOfType(typeof(T))) list.Add((T)o);
            return list.ToArray();
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            return TypedArray(new List<Object>(Engine.LiveObjectsOfType(type)), type);
        }

        // Every object of the type, inactive ones too.
        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            List<Object> list = new List<Object>();
            foreach (GameObject go in Engine.AllObjects())
                foreach (Component c in go.components)
                    if (!c.destroyed && type.IsInstanceOfType(c)) list.Add(c);
            return TypedArray(list, type);
        }

        // The engine hands back an array of the type asked, so that a cast to T[] works.
        static Object[] TypedArray(List<Object> list, Type type)
        {
            Object[] array = (Object[])Array.CreateInstance(type, list.Count);
            list.CopyTo(array);
            return array;
        }

        public static Object Instantiate(Object original) { return Clone(original, null, false, null, null); }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Clone(original, null, false, position, rotation);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
        {
            return Clone(original, parent, false, position, rotation);
        }

        public static Object Instantiate(Object original, Transform parent) { return Clone(original, parent, false, null, null); }

        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace)
        {
            return Clone(original, parent, instantiateInWorldSpace, null, null);
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Instantiate((Object)original, position, rotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)Instantiate((Object)original, position, rotation, parent);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }

        static Object Clone(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
        {
            if (IsDead(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject;
            Component sourceComponent = original as Component;
            if (source == null && sourceComponent != null) source = sourceComponent.gameObject;
            if (source == null)
            {
                Object copy = (Object)Engine.NewInstance(original.GetType());
                Cloner.CopyFields(original, copy, new Dictionary<object, object>());
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<object, object> map = new Dictionary<object, object>();
            GameObject clone = Cloner.CloneTree(source, map);
            clone.name = source.name + "(Clone)";
            Transform t = clone.transform;
            Vector3 worldPos = source.transform.position;
            Quaternion worldRot = source.transform.rotation;
            if (parent != null)
            {
                t.SetParent(parent, worldStays);
                if (!worldStays && position == null)
                {
                    t.localPosition = source.transform.localPosition;
                    t.localRotation = source.transform.localRotation;
                }
            }
            if (position != null) t.position = position.Value;
            if (rotation != null) t.rotation = rotation.Value;
            Cloner.Awaken(clone);
            if (sourceComponent != null) return (Object)map[sourceComponent];
            return clone;
        }
    }

    // Copies a hierarchy the way the engine copies a prefab: serialized fields copied (deep for plain data),
    // references into the copied hierarchy pointed at the copies.
    static class Cloner
    {
        internal static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject clone = CloneObjects(source, null, map, pairs);
            foreach (KeyValuePair<Component, Component> p in pairs) CopyFields(p.Key, p.Value, map);
            return clone;
        }

        static GameObject CloneObjects(GameObject source, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject go = new GameObject(source.name, source.transform.GetType(), false);
            map[source] = go;
            go.tag = source.tag;
            go.layer = source.layer;
            go.activeSelfValue = source.activeSelf;
            Transform st = source.transform, t = go.transform;
            map[st] = t;
            if (parent != null) t.AttachTo(parent);
            t.localPosition = st.localPosition;
            t.localRotation = st.localRotation;
            t.localScale = st.localScale;
            pairs.Add(new KeyValuePair<Component, Component>(st, t));
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                Component copy = (Component)Engine.NewInstance(c.GetType());
                copy.gameObject = go;
                go.components.Add(copy);
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (Transform child in st.children.ToArray()) CloneObjects(child.gameObject, t, map, pairs);
            return go;
        }

        internal static void Awaken(GameObject root)
        {
            Engine.Register(root);
            if (root.activeInHierarchy) root.Activate();
        }

        static bool IsEngineBase(Type t)
        {
            return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform);
        }

        internal static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(object) && !IsEngineBase(t); t = t.BaseType)
            {
                bool stub = t.Namespace != null && t.Namespace.StartsWith("UnityEngine");
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!stub && !IsSerialized(f)) continue;
                    object value = f.GetValue(from);
                    object copy;
                    if (TryCopy(value, f.FieldType, map, 0, out copy)) f.SetValue(to, copy);
                }
            }
            Behaviour b = from as Behaviour;
            if (b != null) ((Behaviour)to).enabledValue = b.enabledValue;
        }

        internal static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsNotSerialized) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
        }

        static bool TryCopy(object value, Type type, Dictionary<object, object> map, int depth, out object copy)
        {
            copy = value;
            if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum) return true;
            Object uo = value as Object;
            if (!ReferenceEquals(uo, null))
            {
                object mapped;
                if (map.TryGetValue(uo, out mapped)) copy = mapped;
                return true;
            }
            Type vt = value.GetType();
            if (depth > 8) return false;
            if (vt.IsArray)
            {
                Array src = (Array)value;
                Array dst = Array.CreateInstance(vt.GetElementType(), src.Length);
                for (int i = 0; i < src.Length; i++)
                {
                    object e;
                    TryCopy(src.GetValue(i), vt.GetElementType(), map, depth + 1, out e);
                    dst.SetValue(e, i);
                }
                copy = dst;
                return true;
            }
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList src = (IList)value;
                IList dst = (IList)Activator.CreateInstance(vt);
                foreach (object item in src)
                {
                    object e;
                    TryCopy(item, vt.GetGenericArguments()[0], map, depth + 1, out e);
                    dst.Add(e);
                }
                copy = dst;
                return true;
            }
            if (vt.IsValueType) return true;
            if (vt.IsSerializable && !typeof(Delegate).IsAssignableFrom(vt) && !(value is IDictionary))
            {
                object dst = Engine.NewInstance(vt);
                foreach (FieldInfo f in vt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (f.IsNotSerialized) continue;
                    object e;
                    if (TryCopy(f.GetValue(value), f.FieldType, map, depth + 1, out e)) f.SetValue(dst, e);
                }
                copy = dst;
                return true;
            }
            return false;
        }
    }
}
