// Stand-in for UnityEngine's MonoBehaviour, ScriptableObject, coroutines and yield instructions (the engine is not available here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_awoken;
        internal bool m_live;
        internal bool m_started;

        // Runs Awake once the object is active, then OnEnable/OnDisable as enabled-and-active changes.
        internal void Refresh()
        {
            if (m_destroyed) return;
            if (!m_awoken && gameObject.activeInHierarchy)
            {
                m_awoken = true;
                Engine.Call(this, "Awake");
            }
            bool want = !m_destroyed && m_enabled && gameObject.activeInHierarchy;
            if (want && !m_live)
            {
                m_live = true;
                Engine.Call(this, "OnEnable");
            }
            else if (!want && m_live)
            {
                m_live = false;
                Engine.Call(this, "OnDisable");
            }
            if (!gameObject.activeInHierarchy) Engine.StopCoroutines(this, c => !c.m_invoke);
        }

        internal bool CallMessage(string methodName, object value)
        {
            MethodInfo m = Engine.FindMethod(GetType(), methodName, -1);
            if (m == null) return false;
            Engine.Invoke(this, m, m.GetParameters().Length == 1 ? new[] { value } : null);
            return true;
        }

        public bool useGUILayout { get; set; } = true;

        public static void print(object message) { Debug.Log(message); }

        public Coroutine StartCoroutine(IEnumerator routine) => StartCoroutine(routine, null);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Engine.FindMethod(GetType(), methodName, -1);
            if (m == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            var routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null);
            return StartCoroutine(routine, methodName);
        }

        Coroutine StartCoroutine(IEnumerator routine, string methodName)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine) { m_methodName = methodName };
            Engine.s_coroutines.Add(c);
            c.Advance();
            return c;
        }

        public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutines(this, c => c.m_routine == routine); }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.Stop(); }
        public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, c => c.m_methodName == methodName && !c.m_invoke); }
        public void StopAllCoroutines() { Engine.StopCoroutines(this, c => !c.m_invoke); }

        public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1f); }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            var c = new Coroutine(this, InvokeRoutine(methodName, time, repeatRate)) { m_methodName = methodName, m_invoke = true };
            Engine.s_coroutines.Add(c);
            c.Advance();
        }

        IEnumerator InvokeRoutine(string methodName, float time, float repeatRate)
        {
            yield return time > 0 ? new WaitForSeconds(time) : null;
            while (true)
            {
                if (isActiveAndEnabled || repeatRate < 0)
                {
                    MethodInfo m = Engine.FindMethod(GetType(), methodName, 0);
                    if (m == null) Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called.");
                    else Engine.Invoke(this, m, null);
                }
                if (repeatRate < 0) yield break;
                yield return repeatRate > 0 ? new WaitForSeconds(repeatRate) : null;
            }
        }

        public void CancelInvoke() { Engine.StopCoroutines(this, c => c.m_invoke); }
        public void CancelInvoke(string methodName) { Engine.StopCoroutines(this, c => c.m_invoke && c.m_methodName == methodName); }
        public bool IsInvoking() => Engine.s_coroutines.Any(c => c.m_owner == this && c.m_invoke && !c.m_done);
        public bool IsInvoking(string methodName) => Engine.s_coroutines.Any(c => c.m_owner == this && c.m_invoke && !c.m_done && c.m_methodName == methodName);
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_owner;
        internal readonly IEnumerator m_routine;
        readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal string m_methodName;
        internal bool m_invoke;
        internal bool m_done;
        object m_wait;
        float m_until;
        int m_frame;
        bool m_inEndOfFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_owner = owner;
            m_routine = routine;
            m_stack.Push(routine);
        }

        internal void Stop() { m_done = true; }

        internal bool IsDue(bool endOfFrame)
        {
            bool later = Time.frameCount > m_frame;
            if (m_wait is WaitForEndOfFrame) return endOfFrame && (later || !m_inEndOfFrame);
            if (endOfFrame || !later) return false;
            if (m_wait is WaitForSeconds) return Time.time >= m_until;
            if (m_wait is WaitForSecondsRealtime) return Time.unscaledTime >= m_until;
            if (m_wait is Coroutine c) return c.m_done;
            if (m_wait is AsyncOperation op) return op.isDone;
            return true;
        }

        // Runs the routine (and the routines it yields) until the next wait or its end.
        internal void Advance()
        {
            while (!m_done)
            {
                IEnumerator top = m_stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    m_done = true;
                    return;
                }
                if (m_done) return;
                if (!moved)
                {
                    m_stack.Pop();
                    if (m_stack.Count == 0)
                    {
                        m_done = true;
                        foreach (Coroutine waiter in Engine.s_coroutines.ToArray())
                            if (waiter.m_wait == this && !waiter.m_done) waiter.Advance();
                    }
                    continue;
                }
                object cur = top.Current;
                if (cur is IEnumerator nested)
                {
                    m_stack.Push(nested);
                    continue;
                }
                m_wait = cur;
                m_frame = Time.frameCount;
                m_inEndOfFrame = Engine.s_endOfFrame;
                if (cur is WaitForSeconds w) m_until = Time.time + w.m_seconds;
                if (cur is WaitForSecondsRealtime wr) m_until = Time.unscaledTime + wr.waitTime;
                return;
            }
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_seconds;
        public WaitForSeconds(float seconds) { m_seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    // A yield that keeps the coroutine waiting while keepWaiting is true (checked once a frame).
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : YieldInstruction
    {
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_predicate;
        public WaitUntil(Func<bool> predicate) { m_predicate = predicate; }
        public override bool keepWaiting => !m_predicate();
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> m_predicate;
        public WaitWhile(Func<bool> predicate) { m_predicate = predicate; }
        public override bool keepWaiting => m_predicate();
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(string className)
        {
            Type t = Engine.FindType(className);
            return t == null ? null : CreateInstance(t);
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            Engine.CallAny(so, "Awake");
            Engine.CallAny(so, "OnEnable");
            return so;
        }
    }
}
