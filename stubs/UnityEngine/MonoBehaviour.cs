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
            if (!gameObject.activeInHierarchy) Engine.StopCoroutines(this, c => true);
        }

        internal bool CallMessage(string methodName, object value)
        {
            MethodInfo m = Engine.FindMethod(GetType(), methodName, -1);
            if (m == null) return false;
            Engine.Invoke(this, m, m.GetParameters().Length == 1 ? new[] { value } : null);
            return true;
        }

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

        public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, c => c.m_methodName == methodName); }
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

        internal bool IsDue(bool endOfFrame)
        {
            bool later = Time.frameCount > m_frame;
            if (m_wait is WaitForEndOfFrame) return endOfFrame && (later || !m_inEndOfFrame);
            if (endOfFrame || !later) return false;
            if (m_wait is WaitForSeconds) return Time.time >= m_until;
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

    // A yield that keeps the coroutine waiting while keepWaiting is true (checked once a frame).
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_predicate;
        public WaitUntil(Func<bool> predicate) { m_predicate = predicate; }
        public override bool keepWaiting => !m_predicate();
    }

    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            Engine.CallAny(so, "Awake");
            Engine.CallAny(so, "OnEnable");
            return so;
        }
    }
}
