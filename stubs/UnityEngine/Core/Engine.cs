// Stand-in for the Unity engine: the host's frame loop (what the engine's player does each frame).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> toStart = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> toDestroy = new List<KeyValuePair<Object, float>>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<AsyncOperation> operations = new List<AsyncOperation>();
        internal static string pendingScene;

        /// <summary>Called by the scene loader with the scene's name, after the old scene's objects are gone: the host makes the new scene's objects here.</summary>
        public static Action<string> SceneBuilder;

        public static bool QuitRequested { get; internal set; }

        /// <summary>The last exception that a message threw (the engine logs it and goes on).</summary>
        public static Exception LastException { get; internal set; }

        class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public float at, repeat;
        }

        /// <summary>Clears the world: every object, coroutine, scene and clock, for a fresh start (tests).</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                foreach (Component c in go.components) c.destroyed = true;
                go.destroyed = true;
            }
            objects.Clear(); toStart.Clear(); coroutines.Clear(); toDestroy.Clear(); invokes.Clear(); operations.Clear();
            pendingScene = null; SceneBuilder = null; QuitRequested = false; loading = 0; LastException = null;
            Time.Reset();
            SceneManagement.SceneManager.Reset();
            Input.Reset();
            Resources.Reset();
            Physics.Reset();
            InControl.InputManager.AttachDevice(null);
            Screen.SetResolution(1920, 1080, true);
            QualitySettings.SetQualityLevel(0, true);
            RenderSettings.ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
        }

        /// <summary>Makes a prefab: the object leaves the scene (no messages, not found, kept across loads) and only its clones live.</summary>
        public static GameObject MakePrefab(GameObject root, bool active = true)
        {
            root.transform.SetParent(null, false);
            root.isAsset = true;
            root.activeSelfValue = active;
            objects.Remove(root);
            return root;
        }

        internal static int loading;

        /// <summary>Makes a scene's objects the way a scene load does: all of them exist before the first Awake runs.</summary>
        public static void LoadObjects(Action make)
        {
            loading++;
            try { make(); }
            finally { loading--; }
            if (loading > 0) return;
            foreach (GameObject go in AllObjects().ToList())
                foreach (Component c in go.components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && !mb.awoken && go.activeInHierarchy && !mb.destroyed) mb.Wake();
                }
        }

        /// <summary>Runs the given number of frames.</summary>
        public static void Step(int frames)
        {
            for (int i = 0; i < frames; i++) Step();
        }

        /// <summary>Runs one frame: FixedUpdate and physics (when time runs), Update, coroutines, Invoke, LateUpdate, end of frame.</summary>
        public static void Step()
        {
            Input.NextFrame();
            InControl.InputManager.Update();
            Time.Advance();
            RunStarts();
            // This stub runs exactly one fixed step per frame, with Time.fixedDeltaTime, whenever
            // time runs; Unity runs as many fixed steps as the elapsed game time calls for, which
            // can be none or several in one frame.
            if (Time.timeScale > 0f && Application.isPlaying)
            {
                Time.inFixedStep = true;
                Broadcast("FixedUpdate");
                Physics.Simulate(Time.fixedDeltaTime);
                Resume(c => c.waitingOn is WaitForFixedUpdate);
                Time.inFixedStep = false;
            }
            Broadcast("Update");
            RunInvokes();
            foreach (AsyncOperation op in operations.ToArray()) op.Tick();
            operations.RemoveAll(o => o.isDone);
            Resume(c => !(c.waitingOn is WaitForFixedUpdate) && !(c.waitingOn is WaitForEndOfFrame));
            Broadcast("LateUpdate");
            Resume(c => c.waitingOn is WaitForEndOfFrame);
            RunDestroys();
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                SceneManagement.SceneManager.Load(scene);
            }
        }

        internal static object NewInstance(Type type)
        {
            ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(type);
        }

        // The engine's serializer gives serialized fields left null an empty value.
        internal static void FillSerializedDefaults(object target)
        {
            for (Type t = target.GetType(); t != null && (t.Namespace == null || !t.Namespace.StartsWith("UnityEngine")); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Cloner.IsSerialized(f) || f.GetValue(target) != null) continue;
                    object value = EmptyValue(f.FieldType);
                    if (value != null) f.SetValue(target, value);
                }
        }

        static object EmptyValue(Type type)
        {
            if (type == typeof(string)) return "";
            if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(type);
            if (type.IsClass && type.IsSerializable && !type.IsAbstract && !typeof(Object).IsAssignableFrom(type) && !typeof(Delegate).IsAssignableFrom(type)
                && type.GetConstructor(Type.EmptyTypes) != null)
            {
                object value = Activator.CreateInstance(type);
                return value;
            }
            return null;
        }

        internal static void Register(GameObject go)
        {
            if (!go.InScene) return;
            foreach (GameObject o in Tree(go)) if (!objects.Contains(o)) objects.Add(o);
        }

        static IEnumerable<GameObject> Tree(GameObject go)
        {
            yield return go;
            foreach (Transform c in go.transform.children.ToArray())
                foreach (GameObject o in Tree(c.gameObject)) yield return o;
        }

        internal static IEnumerable<GameObject> AllObjects()
        {
            foreach (GameObject go in objects.ToArray()) if (!go.destroyed && go.InScene) yield return go;
        }

        internal static IEnumerable<GameObject> Roots()
        {
            foreach (GameObject go in AllObjects()) if (go.transform.parent == null) yield return go;
        }

        internal static IEnumerable<Object> LiveObjectsOfType(Type type)
        {
            if (typeof(GameObject).IsAssignableFrom(type))
            {
                foreach (GameObject go in AllObjects()) if (go.activeInHierarchy) yield return go;
                yield break;
            }
            foreach (GameObject go in AllObjects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                    if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            foreach (GameObject go in AllObjects())
                foreach (Component c in go.components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && !mb.destroyed && mb.awoken && mb.enabledValue && go.activeInHierarchy) yield return mb;
                }
        }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in Behaviours().ToList())
                if (!mb.destroyed && mb.isActiveAndEnabled)
                {
                    if (!mb.started) continue;
                    mb.CallMessage(message);
                }
        }

        /// <summary>Sends a message to every live behaviour (OnLevelWasLoaded and the like).</summary>
        internal static void SendToAll(string message, object arg)
        {
            foreach (MonoBehaviour mb in Behaviours().ToList()) if (!mb.destroyed) mb.CallMessage(message, arg);
        }

        internal static void PendingStart(MonoBehaviour mb)
        {
            if (!mb.started && !toStart.Contains(mb)) toStart.Add(mb);
        }

        static void RunStarts()
        {
            while (toStart.Count > 0)
            {
                MonoBehaviour[] batch = toStart.ToArray();
                toStart.Clear();
                foreach (MonoBehaviour mb in batch)
                {
                    if (mb.destroyed || mb.started || !mb.go.InScene) continue;
                    if (!mb.isActiveAndEnabled) continue;
                    mb.started = true;
                    mb.CallMessage("Start");
                }
            }
        }

        // ---- Coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Coroutine c = new Coroutine { owner = owner, root = routine, methodName = methodName };
            if (routine == null) { c.done = true; return c; }
            c.stack.Push(routine);
            if (owner.go == null || !owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                c.done = true;
                return c;
            }
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutine(MonoBehaviour owner, Func<Coroutine, bool> match)
        {
            foreach (Coroutine c in coroutines.ToArray())
                if (c.owner == (object)owner && match(c)) { c.done = true; coroutines.Remove(c); }
        }

        internal static void StopCoroutines(MonoBehaviour owner, string unused)
        {
            StopCoroutine(owner, c => true);
        }

        static bool Ready(Coroutine c)
        {
            object w = c.waitingOn;
            if (w == null) return true;
            if (w is WaitForSeconds) return Time.time >= c.resumeAt;
            Coroutine other = w as Coroutine;
            if (other != null) return other.done;
            AsyncOperation op = w as AsyncOperation;
            if (op != null) return op.isDone;
            return true;
        }

        static void Resume(Func<Coroutine, bool> phase)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done || !coroutines.Contains(c)) continue;
                if (c.owner.destroyed || c.owner.go == null || !c.owner.go.activeInHierarchy) { c.done = true; coroutines.Remove(c); continue; }
                if (!phase(c) || !Ready(c)) continue;
                Advance(c);
            }
        }

        static void Advance(Coroutine c)
        {
            while (c.stack.Count > 0 && !c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    // The engine logs an exception thrown inside a coroutine and ends that coroutine.
                    LastException = e;
                    Debug.LogError(e);
                    c.done = true;
                    coroutines.Remove(c);
                    return;
                }
                if (c.done) return;
                if (!more) { c.stack.Pop(); continue; }
                object y = top.Current;
                IEnumerator nested = y as IEnumerator;
                if (nested != null && !(y is CustomYieldInstruction && !((CustomYieldInstruction)y).keepWaiting)) { c.stack.Push(nested); continue; }
                if (nested != null) continue;
                c.waitingOn = y;
                WaitForSeconds ws = y as WaitForSeconds;
                if (ws != null) c.resumeAt = Time.time + ws.seconds;
                return;
            }
            c.done = true;
            coroutines.Remove(c);
        }

        // ---- Invoke ----
        internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeat)
        {
            invokes.Add(new Invocation { target = target, method = method, at = Time.time + time, repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour target, string method)
        {
            invokes.RemoveAll(i => i.target == (object)target && (method == null || i.method == method));
        }

        static void RunInvokes()
        {
            foreach (Invocation i in invokes.ToArray())
            {
                if (!invokes.Contains(i) || Time.time < i.at) continue;
                if (i.target.destroyed) { invokes.Remove(i); continue; }
                if (i.repeat > 0f) i.at += i.repeat; else invokes.Remove(i);
                if (i.target.go.activeInHierarchy) i.target.CallMessage(i.method);
            }
        }

        // ---- Destroy ----
        internal static void ScheduleDestroy(Object obj, float delay)
        {
            toDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        static void RunDestroys()
        {
            foreach (KeyValuePair<Object, float> p in toDestroy.ToArray())
            {
                if (Time.time + 1e-6f < p.Value && p.Value > 0f) continue;
                toDestroy.Remove(p);
                if (p.Key) DestroyNow(p.Key);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            GameObject go = obj as GameObject;
            if (go != null)
            {
                if (go.activeInHierarchy) go.Deactivate();
                foreach (GameObject o in Tree(go).ToList()) KillObject(o);
                go.transform.AttachTo(null);
                return;
            }
            Component c = obj as Component;
            if (c != null)
            {
                // Destroying a Transform here destroys its whole object; Unity refuses to destroy
                // a Transform component, logs an error and leaves the object in place.
                if (c is Transform) { DestroyNow(c.gameObject); return; }
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && c.go.activeInHierarchy) mb.Sleep();
                if (mb != null && mb.awoken) mb.CallMessage("OnDestroy");
                c.destroyed = true;
                c.go.components.Remove(c);
                return;
            }
            obj.destroyed = true;
        }

        static void KillObject(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && mb.awoken) mb.CallMessage("OnDestroy");
                c.destroyed = true;
            }
            go.destroyed = true;
            objects.Remove(go);
            coroutines.RemoveAll(c => c.owner.go == go);
            invokes.RemoveAll(i => i.target.go == go);
        }

        /// <summary>Destroys every object not kept with DontDestroyOnLoad (a scene load).</summary>
        internal static void UnloadScene()
        {
            foreach (GameObject go in Roots().ToList())
                if (!go.keptOnLoad) DestroyNow(go);
        }
    }
}
