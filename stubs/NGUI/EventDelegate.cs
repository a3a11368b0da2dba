// Stand-in for NGUI's EventDelegate: a callback, or a target MonoBehaviour and a method name, run by Execute.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Only a parameterless method named by m_methodName can be run in this stub, whereas NGUI's
/// EventDelegate can also pass stored parameters to the target method.
/// </summary>
[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    [SerializeField]
    private MonoBehaviour m_target;
    [SerializeField]
    private string m_methodName;
    private Callback m_callback;

    public EventDelegate(Callback call)
    {
        m_callback = call;
    }

    public bool Execute()
    {
        if (m_callback != null)
        {
            m_callback();
            return true;
        }
        if (m_target != null && !string.IsNullOrEmpty(m_methodName))
        {
            MethodInfo method = m_target.GetType().GetMethod(m_methodName,
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (method != null)
            {
                method.Invoke(m_target, null);
                return true;
            }
        }
        return false;
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
        {
            return;
        }
        foreach (EventDelegate del in list.ToArray())
        {
            if (del != null)
            {
                del.Execute();
            }
        }
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        if (list == null)
        {
            return null;
        }
        foreach (EventDelegate existing in list)
        {
            if (existing != null && existing.m_callback != null && existing.m_callback.Equals(callback))
            {
                return existing;
            }
        }
        EventDelegate del = new EventDelegate(callback);
        list.Add(del);
        return del;
    }
}
