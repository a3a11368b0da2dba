// Stand-in for the part of Unity's player that finds and calls the MonoBehaviour messages (Awake, Update, ...) by name.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal sealed class LifecycleMethods
    {
        public MethodInfo Awake;
        public MethodInfo OnEnable;
        public MethodInfo Start;
        public MethodInfo Update;
        public MethodInfo LateUpdate;
        public MethodInfo OnDisable;
        public MethodInfo OnDestroy;
    }

    internal static class Lifecycle
    {
        private const BindingFlags k_declaredInstance = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        private static readonly Dictionary<Type, LifecycleMethods> s_methods = new Dictionary<Type, LifecycleMethods>();

        public static LifecycleMethods For(Type type)
        {
            LifecycleMethods methods;
            if (!s_methods.TryGetValue(type, out methods))
            {
                methods = new LifecycleMethods();
                methods.Awake = FindMethod(type, "Awake");
                methods.OnEnable = FindMethod(type, "OnEnable");
                methods.Start = FindMethod(type, "Start");
                methods.Update = FindMethod(type, "Update");
                methods.LateUpdate = FindMethod(type, "LateUpdate");
                methods.OnDisable = FindMethod(type, "OnDisable");
                methods.OnDestroy = FindMethod(type, "OnDestroy");
                s_methods[type] = methods;
            }
            return methods;
        }

        private static bool IsEngineType(Type type)
        {
            return type == typeof(MonoBehaviour) || type == typeof(ScriptableObject) || type == typeof(Behaviour)
                || type == typeof(Component) || type == typeof(Object) || type == typeof(object);
        }

        public static MethodInfo FindMethod(Type type, string name)
        {
            for (Type t = type; t != null && !IsEngineType(t); t = t.BaseType)
            {
                MethodInfo method = t.GetMethod(name, k_declaredInstance, null, Type.EmptyTypes, null);
                if (method != null)
                {
                    return method;
                }
            }
            return null;
        }

        public static MethodInfo FindMessage(Type type, string name, object value)
        {
            for (Type t = type; t != null && !IsEngineType(t); t = t.BaseType)
            {
                foreach (MethodInfo method in t.GetMethods(k_declaredInstance))
                {
                    if (method.Name != name || method.IsGenericMethodDefinition)
                    {
                        continue;
                    }
                    ParameterInfo[] parameters = method.GetParameters();
                    if (parameters.Length == 0)
                    {
                        return method;
                    }
                    if (parameters.Length == 1 && (value == null ? !parameters[0].ParameterType.IsValueType : parameters[0].ParameterType.IsInstanceOfType(value)))
                    {
                        return method;
                    }
                }
            }
            return null;
        }

        public static object Call(MethodInfo method, object target, object[] arguments)
        {
            if (method == null)
            {
                return null;
            }
            try
            {
                return method.Invoke(target, arguments);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }
    }
}
