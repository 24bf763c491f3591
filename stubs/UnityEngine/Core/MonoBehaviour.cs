// Stand-in for the Unity engine: MonoBehaviour (messages called by name, coroutines, Invoke).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        internal void Wake()
        {
            if (!awoken)
            {
                awoken = true;
                CallMessage("Awake");
                if (destroyed || !go.activeInHierarchy) return;
            }
            if (!enabledValue) return;
            CallMessage("OnEnable");
            Engine.PendingStart(this);
        }

        internal void Sleep()
        {
            if (!awoken) return;
            Engine.StopCoroutines(this, null);
            if (enabledValue) CallMessage("OnDisable");
        }

        internal void CallMessage(string message, object arg = null)
        {
            Messages.Call(this, message, arg, false);
        }

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Messages.Find(GetType(), methodName, value);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            IEnumerator routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
            return Engine.StartCoroutine(this, routine, methodName);
        }

        public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutine(this, r => r.root == routine); }
        public void StopCoroutine(Coroutine routine) { Engine.StopCoroutine(this, r => r == routine); }
        public void StopCoroutine(string methodName) { Engine.StopCoroutine(this, r => r.methodName == methodName); }
        public void StopAllCoroutines() { Engine.StopCoroutines(this, null); }

        public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }
        public void CancelInvoke() { Engine.CancelInvoke(this, null); }
        public void CancelInvoke(string methodName) { Engine.CancelInvoke(this, methodName); }

        public static void print(object message) { Debug.Log(message); }
    }

    // Finds and calls the engine's messages (Awake, Update, OnTriggerEnter, ...) by name, private ones too.
    static class Messages
    {
        static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo[]> cache = new Dictionary<KeyValuePair<Type, string>, MethodInfo[]>();

        static MethodInfo[] Candidates(Type type, string name)
        {
            KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, name);
            MethodInfo[] found;
            if (cache.TryGetValue(key, out found)) return found;
            List<MethodInfo> list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1 && !list.Exists(x => x.GetBaseDefinition() == m.GetBaseDefinition()))
                        list.Add(m);
            found = list.ToArray();
            cache[key] = found;
            return found;
        }

        internal static MethodInfo Find(Type type, string name, object arg)
        {
            MethodInfo none = null;
            foreach (MethodInfo m in Candidates(type, name))
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType || ps[0].HasDefaultValue : ps[0].ParameterType.IsInstanceOfType(arg))) return m;
                if (ps.Length == 0 && none == null) none = m;
                if (ps.Length == 1 && arg == null && none == null && ps[0].ParameterType.IsValueType) none = m;
            }
            return none;
        }

        internal static bool Call(MonoBehaviour target, string name, object arg, bool anyState)
        {
            MethodInfo m = Find(target.GetType(), name, arg);
            if (m == null) return false;
            ParameterInfo[] ps = m.GetParameters();
            object[] args = null;
            if (ps.Length == 1)
            {
                object a = arg;
                if (a == null && ps[0].HasDefaultValue) a = ps[0].DefaultValue;
                else if (a == null && ps[0].ParameterType.IsValueType) a = Activator.CreateInstance(ps[0].ParameterType);
                args = new[] { a };
            }
            object result;
            try { result = m.Invoke(target, args); }
            catch (TargetInvocationException e)
            {
                // The engine logs an exception thrown by a message and goes on with the next one.
                Engine.LastException = e.InnerException;
                Debug.LogError(e.InnerException);
                return true;
            }
            IEnumerator routine = result as IEnumerator;
            if (routine != null) Engine.StartCoroutine(target, routine, null);
            return true;
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitingOn;
        internal float resumeAt;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float until;
        public WaitForSecondsRealtime(float time) { until = Time.realtimeSinceStartup + time; }
        /// <summary>
        /// Counts the stub's simulated unscaled clock, which moves by fixedDeltaTime per frame, not
        /// the wall clock Unity uses.
        /// </summary>
        public override bool keepWaiting { get { return Time.realtimeSinceStartup < until; } }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal Action complete;
        internal int framesLeft = 1;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; }
        /// <summary>
        /// Stored but never read, while Unity uses it to order pending asynchronous operations.
        /// </summary>
        public int priority { get; set; }

        public AsyncOperation() { allowSceneActivation = true; }

        /// <summary>
        /// The first tick only waits; the second sets progress to 0.9 and, if activation is
        /// allowed, runs the load and finishes, while Unity raises progress as loading goes on.
        /// </summary>
        internal void Tick()
        {
            if (isDone) return;
            if (framesLeft > 0) { framesLeft--; return; }
            progress = 0.9f;
            if (!allowSceneActivation) return;
            if (complete != null) complete();
            progress = 1f;
            isDone = true;
        }
    }
}
