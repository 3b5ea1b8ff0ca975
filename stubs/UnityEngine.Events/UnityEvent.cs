// Stand-in for UnityEngine.Events' UnityEvent and UnityAction (the engine is not available here).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    // A listener wired as in the inspector: a public method on a target object, with an optional argument.
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
        public string argument;
    }

    [Serializable]
    public class UnityEvent
    {
        List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        [NonSerialized] List<UnityAction> m_Listeners;

        public void AddListener(UnityAction call)
        {
            if (m_Listeners == null)
            {
                m_Listeners = new List<UnityAction>();
            }
            m_Listeners.Add(call);
        }

        // Removes the listeners added from code; the persistent ones stay, as in Unity.
        public void RemoveAllListeners()
        {
            m_Listeners?.Clear();
        }

        // Host hook: wires target.methodName (public, no parameter or one converted from argument).
        // It is copied with the object on Instantiate and points at the clone's counterpart.
        public void AddPersistentListener(Object target, string methodName, string argument = null)
        {
            if (m_PersistentCalls == null)
            {
                m_PersistentCalls = new List<PersistentCall>();
            }
            m_PersistentCalls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument });
        }

        // Host hook: how many calls a click runs.
        public int ListenerCount => (m_PersistentCalls?.Count ?? 0) + (m_Listeners?.Count ?? 0);

        public void Invoke()
        {
            if (m_PersistentCalls != null)
            {
                foreach (PersistentCall call in m_PersistentCalls.ToArray())
                {
                    if (call.target == null)
                    {
                        continue;
                    }
                    MethodInfo method = null;
                    foreach (MethodInfo m in call.target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
                    {
                        if (m.Name == call.methodName && m.GetParameters().Length == (call.argument == null ? 0 : 1))
                        {
                            method = m;
                            break;
                        }
                    }
                    if (method == null)
                    {
                        throw new MissingMethodException(call.target.GetType().Name, call.methodName);
                    }
                    object[] args = call.argument == null ? null : new object[] { Convert(call.argument, method.GetParameters()[0].ParameterType) };
                    try
                    {
                        method.Invoke(call.target, args);
                    }
                    catch (TargetInvocationException e)
                    {
                        ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                    }
                }
            }
            if (m_Listeners != null)
            {
                foreach (UnityAction call in m_Listeners.ToArray())
                {
                    call();
                }
            }
        }

        static object Convert(string value, Type type)
        {
            if (type.IsEnum)
            {
                return Enum.Parse(type, value);
            }
            return System.Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
