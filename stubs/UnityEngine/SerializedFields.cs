// Stand-in for Unity's serializer rules: which fields are serialized, how Instantiate copies them, and how missing values are filled in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class SerializedFields
    {
        /// <summary>
        /// Nesting of serialized classes stops at this depth in this stub, while Unity's serializer
        /// allows 10 levels.
        /// </summary>
        public const int MaxDepth = 7;

        private const BindingFlags k_declaredInstance = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        private static readonly Dictionary<Type, FieldInfo[]> s_serialized = new Dictionary<Type, FieldInfo[]>();
        private static readonly Dictionary<Type, FieldInfo[]> s_copied = new Dictionary<Type, FieldInfo[]>();
        private static readonly FieldInfo s_behaviourEnabled = typeof(Behaviour).GetField("m_enabled", k_declaredInstance);

        public static bool IsEngineAssembly(Type type)
        {
            return type.Assembly == typeof(Object).Assembly;
        }

        private static bool IsCoreType(Type type)
        {
            return type == typeof(object) || type == typeof(ValueType) || type == typeof(Object) || type == typeof(Component)
                || type == typeof(Behaviour) || type == typeof(MonoBehaviour) || type == typeof(ScriptableObject);
        }

        public static bool IsList(Type type)
        {
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);
        }

        public static Type ElementType(Type type)
        {
            return type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
        }

        public static bool IsCollection(Type type)
        {
            return (type.IsArray && type.GetArrayRank() == 1) || IsList(type);
        }

        public static bool IsSerializableType(Type type)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type))
            {
                return type != typeof(IntPtr) && type != typeof(UIntPtr);
            }
            if (IsCollection(type))
            {
                Type element = ElementType(type);
                return !IsCollection(element) && IsSerializableType(element);
            }
            return IsSerializableComposite(type);
        }

        public static bool IsSerializableComposite(Type type)
        {
            return !type.IsAbstract && !type.IsInterface && !type.IsArray && !type.ContainsGenericParameters
                && !type.IsPrimitive && !type.IsEnum && !typeof(Delegate).IsAssignableFrom(type)
                && type.Assembly != typeof(object).Assembly && (type.Namespace == null || !type.Namespace.StartsWith("System", StringComparison.Ordinal))
                && type.IsDefined(typeof(SerializableAttribute), false);
        }

        public static bool IsSerializedField(FieldInfo field)
        {
            return !field.IsStatic && !field.IsInitOnly && !field.IsLiteral && !field.IsDefined(typeof(NonSerializedAttribute), false)
                && (field.IsPublic || field.IsDefined(typeof(SerializeField), false))
                && IsSerializableType(field.FieldType);
        }

        public static FieldInfo[] Serialized(Type type)
        {
            FieldInfo[] fields;
            if (!s_serialized.TryGetValue(type, out fields))
            {
                List<FieldInfo> list = new List<FieldInfo>();
                for (Type t = type; t != null && !IsCoreType(t); t = t.BaseType)
                {
                    foreach (FieldInfo field in t.GetFields(k_declaredInstance))
                    {
                        if (IsSerializedField(field))
                        {
                            list.Add(field);
                        }
                    }
                }
                fields = list.ToArray();
                s_serialized[type] = fields;
            }
            return fields;
        }

        private static FieldInfo[] Copied(Type type)
        {
            FieldInfo[] fields;
            if (!s_copied.TryGetValue(type, out fields))
            {
                List<FieldInfo> list = new List<FieldInfo>();
                for (Type t = type; t != null && !IsCoreType(t); t = t.BaseType)
                {
                    foreach (FieldInfo field in t.GetFields(k_declaredInstance))
                    {
                        if (IsEngineAssembly(t) ? !field.IsStatic && !field.IsLiteral : IsSerializedField(field))
                        {
                            list.Add(field);
                        }
                    }
                }
                if (typeof(Behaviour).IsAssignableFrom(type))
                {
                    list.Add(s_behaviourEnabled);
                }
                fields = list.ToArray();
                s_copied[type] = fields;
            }
            return fields;
        }

        public static object NewInstance(Type type)
        {
            if (type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                return Activator.CreateInstance(type, true);
            }
            return RuntimeHelpers.GetUninitializedObject(type);
        }

        public static void CopyInto(Object source, Object destination, Dictionary<Object, Object> remap)
        {
            foreach (FieldInfo field in Copied(source.GetType()))
            {
                field.SetValue(destination, CopyValue(field.GetValue(source), field.FieldType, remap, 0));
            }
        }

        private static object CopyValue(object value, Type type, Dictionary<Object, Object> remap, int depth)
        {
            if (typeof(Object).IsAssignableFrom(type))
            {
                Object mapped;
                Object reference = value as Object;
                if (reference != null && remap != null && remap.TryGetValue(reference, out mapped))
                {
                    return mapped;
                }
                return value;
            }
            if (!IsSerializableType(type) || type.IsPrimitive || type.IsEnum || (type.IsValueType && IsEngineAssembly(type)))
            {
                return value;
            }
            if (type == typeof(string))
            {
                return value ?? "";
            }
            if (IsCollection(type))
            {
                Type elementType = ElementType(type);
                IList source = value as IList;
                int count = source == null ? 0 : source.Count;
                IList copy = type.IsArray ? (IList)Array.CreateInstance(elementType, count) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < count; i++)
                {
                    object element = CopyValue(source[i], elementType, remap, depth + 1);
                    if (type.IsArray)
                    {
                        copy[i] = element;
                    }
                    else
                    {
                        copy.Add(element);
                    }
                }
                return copy;
            }
            if (depth >= MaxDepth)
            {
                return type.IsValueType ? NewInstance(type) : null;
            }
            object result = NewInstance(type);
            foreach (FieldInfo field in Serialized(type))
            {
                object fieldValue = value == null ? field.GetValue(result) : field.GetValue(value);
                field.SetValue(result, CopyValue(fieldValue, field.FieldType, remap, depth + 1));
            }
            return result;
        }

        public static object Normalize(object value, Type type, int depth)
        {
            return CopyValue(value, type, null, depth);
        }
    }
}
