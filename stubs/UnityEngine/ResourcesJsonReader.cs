// Stand-in for Unity's asset deserializer: builds prefabs and ScriptableObjects from the JSON files under Resources.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    internal static class ResourcesJsonReader
    {
        private static readonly Dictionary<string, Type> s_types = new Dictionary<string, Type>();

        public static Object ReadAsset(JObject json, string name, Type requested, Action<Object> register)
        {
            if (json["components"] != null)
            {
                return ReadPrefab(json, name, register);
            }
            return ReadData(json, name, requested, register);
        }

        private static GameObject ReadPrefab(JObject json, string defaultName, Action<Object> register)
        {
            List<KeyValuePair<Component, JObject>> filled = new List<KeyValuePair<Component, JObject>>();
            GameObject root = BuildPrefab(json, defaultName, register, filled);
            foreach (KeyValuePair<Component, JObject> pair in filled)
            {
                Fill(pair.Key, pair.Value, 0, root);
            }
            return root;
        }

        private static GameObject BuildPrefab(JObject json, string defaultName, Action<Object> register, List<KeyValuePair<Component, JObject>> filled)
        {
            GameObject go = new GameObject((string)json["name"] ?? defaultName, false);
            if (register != null)
            {
                register(go);
            }
            go.m_activeSelf = (bool?)json["active"] ?? true;
            go.tag = (string)json["tag"] ?? go.tag;
            go.layer = (int?)json["layer"] ?? go.layer;
            foreach (JProperty property in json.Properties())
            {
                if (property.Name != "name" && property.Name != "active" && property.Name != "tag" && property.Name != "layer"
                    && property.Name != "components" && property.Name != "children")
                {
                    Debug.LogWarning("Resources: prefab '" + go.name + "' has an unknown key '" + property.Name + "'.");
                }
            }

            foreach (JObject entry in (JArray)json["components"] ?? new JArray())
            {
                Type type = ResolveType((string)entry["$type"]);
                if (type == null || !typeof(Component).IsAssignableFrom(type))
                {
                    Debug.LogWarning("Resources: prefab '" + go.name + "' has a component of unknown type '" + (string)entry["$type"] + "'.");
                    continue;
                }
                filled.Add(new KeyValuePair<Component, JObject>(go.CreateComponent(type), entry));
            }
            foreach (Component component in go.m_components.ToArray())
            {
                foreach (RequireComponent require in component.GetType().GetCustomAttributes(typeof(RequireComponent), true))
                {
                    if (go.GetComponent(require.m_Type0) == null)
                    {
                        go.CreateComponent(require.m_Type0);
                    }
                }
            }

            JArray children = json["children"] as JArray;
            if (children != null)
            {
                foreach (JObject child in children)
                {
                    go.transform.AttachChild(BuildPrefab(child, "GameObject", null, filled).transform);
                }
            }
            return go;
        }

        private static Object ReadData(JObject json, string name, Type requested, Action<Object> register)
        {
            string typeName = (string)json["$type"];
            Type type = typeName != null ? ResolveType(typeName) : requested;
            if (type == null || !typeof(Object).IsAssignableFrom(type) || type.IsAbstract || typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject))
            {
                Debug.LogWarning("Resources: '" + name + "' names no asset type it can be read as ('" + (typeName ?? requested.FullName) + "').");
                return null;
            }
            Object asset = (Object)SerializedFields.NewInstance(type);
            asset.name = name;
            if (register != null)
            {
                register(asset);
            }
            Fill(asset, json, 0, null);
            ScriptableObject data = asset as ScriptableObject;
            if (data != null)
            {
                data.RunAwakeAndEnable();
            }
            return asset;
        }

        private static Type ResolveType(string name)
        {
            if (name == null)
            {
                return null;
            }
            Type type;
            if (s_types.TryGetValue(name, out type))
            {
                return type;
            }
            type = FindType(name) ?? FindType("UnityEngine." + name);
            if (type != null)
            {
                s_types[name] = type;
            }
            return type;
        }

        private static Type FindType(string name)
        {
            Type type = null;
            string candidate = name;
            while (type == null)
            {
                foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    type = assembly.GetType(candidate, false);
                    if (type != null)
                    {
                        break;
                    }
                }
                int dot = candidate.LastIndexOf('.');
                if (type != null || dot < 0)
                {
                    break;
                }
                candidate = candidate.Substring(0, dot) + "+" + candidate.Substring(dot + 1);
            }
            return type;
        }

        private static void Fill(object target, JObject json, int depth, GameObject prefab)
        {
            Type type = target.GetType();
            FieldInfo[] fields = SerializedFields.Serialized(type);
            HashSet<FieldInfo> read = new HashSet<FieldInfo>();
            foreach (JProperty property in json.Properties())
            {
                if (property.Name.StartsWith("$", StringComparison.Ordinal))
                {
                    continue;
                }
                FieldInfo field = Array.Find(fields, f => f.Name == property.Name);
                if (field != null)
                {
                    field.SetValue(target, ReadValue(property.Value, field.FieldType, field.GetValue(target), depth, prefab));
                    read.Add(field);
                    continue;
                }
                PropertyInfo engineProperty = FindEngineProperty(type, property.Name);
                if (engineProperty != null)
                {
                    engineProperty.SetValue(target, ReadValue(property.Value, engineProperty.PropertyType, null, depth, prefab));
                    continue;
                }
                // Unity's deserializer drops data for fields the type doesn't have without a word;
                // this stub logs a warning for each such key.
                Debug.LogWarning("Resources: " + type.FullName + " has no serialized field '" + property.Name + "'.");
            }
            foreach (FieldInfo field in fields)
            {
                if (!read.Contains(field))
                {
                    field.SetValue(target, SerializedFields.Normalize(field.GetValue(target), field.FieldType, depth));
                }
            }
        }

        private static PropertyInfo FindEngineProperty(Type type, string name)
        {
            foreach (PropertyInfo property in type.GetProperties(BindingFlags.Instance | BindingFlags.Public))
            {
                if (property.Name == name && property.SetMethod != null && property.SetMethod.IsPublic
                    && property.GetIndexParameters().Length == 0 && SerializedFields.IsEngineAssembly(property.DeclaringType))
                {
                    return property;
                }
            }
            return null;
        }

        private static object ReadValue(JToken token, Type type, object existing, int depth, GameObject prefab)
        {
            if (typeof(Object).IsAssignableFrom(type))
            {
                return ReadReference(token, type, prefab);
            }
            if (token.Type == JTokenType.Null)
            {
                return SerializedFields.Normalize(null, type, depth);
            }
            if (type.IsEnum)
            {
                if (token.Type == JTokenType.String)
                {
                    return Enum.Parse(type, (string)token);
                }
                return Enum.ToObject(type, Convert.ToInt64(((JValue)token).Value, CultureInfo.InvariantCulture));
            }
            if (type.IsPrimitive)
            {
                return Convert.ChangeType(((JValue)token).Value, type, CultureInfo.InvariantCulture);
            }
            if (type == typeof(string))
            {
                return Convert.ToString(((JValue)token).Value, CultureInfo.InvariantCulture);
            }
            if (SerializedFields.IsCollection(type))
            {
                Type elementType = SerializedFields.ElementType(type);
                JArray array = (JArray)token;
                IList list = type.IsArray ? (IList)Array.CreateInstance(elementType, array.Count) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < array.Count; i++)
                {
                    object element = ReadValue(array[i], elementType, null, depth + 1, prefab);
                    if (type.IsArray)
                    {
                        list[i] = element;
                    }
                    else
                    {
                        list.Add(element);
                    }
                }
                return list;
            }
            object value = existing ?? SerializedFields.NewInstance(type);
            Fill(value, (JObject)token, depth + 1, prefab);
            return value;
        }

        private static Object ReadReference(JToken token, Type type, GameObject prefab)
        {
            if (token.Type == JTokenType.Null)
            {
                return null;
            }
            JObject json = token as JObject;
            if (token.Type == JTokenType.String && ((string)token).StartsWith("#", StringComparison.Ordinal))
            {
                string name = ((string)token).Substring(1);
                GameObject target = prefab == null ? null : FindInPrefab(prefab, name);
                if (target == null)
                {
                    Debug.LogWarning("Resources: no object named '" + name + "' in the prefab.");
                    return null;
                }
                return typeof(Component).IsAssignableFrom(type) ? target.GetComponent(type) : target;
            }
            if (token.Type == JTokenType.String || json["$ref"] != null)
            {
                string path = json == null ? (string)token : (string)json["$ref"];
                Type assetType = json == null || json["$type"] == null ? type : ResolveType((string)json["$type"]);
                Object asset = assetType == null ? null : Resources.Load(path, assetType);
                if (asset == null)
                {
                    Debug.LogWarning("Resources: no " + (assetType ?? type).Name + " at '" + path + "'.");
                }
                return asset;
            }
            if (json["components"] != null)
            {
                GameObject inline = ReadPrefab(json, "GameObject", null);
                return typeof(Component).IsAssignableFrom(type) ? inline.GetComponent(type) : inline;
            }
            return ReadData(json, "", type, null);
        }

        private static GameObject FindInPrefab(GameObject go, string name)
        {
            if (go.name == name)
            {
                return go;
            }
            foreach (Transform child in go.transform.m_children)
            {
                GameObject found = FindInPrefab(child.m_gameObject, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }
}
