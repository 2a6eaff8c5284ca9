// Stand-in for the NGUI widget library: EventDelegate, the callback lists of buttons, toggles,
// inputs, bars, triggers and tweens. One calls a delegate, or a method found by name (public or
// not) on a target behaviour when it runs. As in NGUI, the target and the method name are
// serialized: a copy made by Instantiate calls the copy of its target.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    readonly Callback m_Callback;
    [SerializeField] MonoBehaviour m_Target;
    [SerializeField] string m_MethodName;

    EventDelegate()
    {
    }

    public EventDelegate(Callback call)
    {
        m_Callback = call;
        if (call != null && call.Target is MonoBehaviour)
        {
            m_Target = (MonoBehaviour)call.Target;
            m_MethodName = call.Method.Name;
        }
    }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        m_Target = target;
        m_MethodName = methodName;
    }

    /// <summary>
    /// Calls the delegate or the named method; false when there is nothing to call (no callback,
    /// a destroyed target, or no such method).
    /// </summary>
    public bool Execute()
    {
        if (m_Callback != null)
        {
            m_Callback();
            return true;
        }
        if (m_Target == null || string.IsNullOrEmpty(m_MethodName))
        {
            return false;
        }
        MethodInfo method = FindMethod(m_Target.GetType(), m_MethodName);
        if (method == null)
        {
            Debug.LogError("Could not find method '" + m_MethodName + "' on " + m_Target.GetType());
            return false;
        }
        ParameterInfo[] ps = method.GetParameters();
        object[] args = new object[ps.Length];
        for (int i = 0; i < ps.Length; i++)
        {
            args[i] = ps[i].HasDefaultValue ? ps[i].DefaultValue : null;
        }
        try
        {
            method.Invoke(m_Target, args);
        }
        catch (TargetInvocationException e)
        {
            ExceptionDispatchInfo.Capture(e.InnerException).Throw();
        }
        return true;
    }

    /// <summary>
    /// The instance method of that name, public or not, declared on the type or a base type; one
    /// without parameters is preferred.
    /// </summary>
    static MethodInfo FindMethod(Type type, string name)
    {
        MethodInfo found = null;
        for (Type t = type; t != null; t = t.BaseType)
        {
            foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (m.Name != name)
                {
                    continue;
                }
                if (m.GetParameters().Length == 0)
                {
                    return m;
                }
                found = found ?? m;
            }
        }
        return found;
    }

    /// <summary>
    /// Runs each entry of the list in order. Entries added or removed by a handler are seen as the
    /// list stands when the loop reaches them.
    /// </summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
        {
            return;
        }
        for (int i = 0; i < list.Count; i++)
        {
            EventDelegate del = list[i];
            if (del != null)
            {
                del.Execute();
            }
        }
    }
}
