// Stand-in for Unity's Object: name, null-on-destroy equality, Instantiate, Destroy and the scene-wide finds.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private static int s_nextInstanceId;
        private static readonly List<KeyValuePair<Object, float>> s_pendingDestroys = new List<KeyValuePair<Object, float>>();

        private readonly int m_instanceId;
        private string m_name = "";
        internal bool m_destroyed;

        public Object()
        {
            m_instanceId = ++s_nextInstanceId;
        }

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName()
        {
            return m_name;
        }

        internal virtual void SetName(string value)
        {
            m_name = value;
        }

        public override int GetHashCode()
        {
            return m_instanceId;
        }

        public override bool Equals(object other)
        {
            Object rhs = other as Object;
            if (rhs == null && other != null && !(other is Object))
            {
                return false;
            }
            return CompareBaseObjects(this, rhs);
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        private static bool IsNull(Object o)
        {
            return (object)o == null || o.m_destroyed;
        }

        private static bool CompareBaseObjects(Object lhs, Object rhs)
        {
            bool lhsNull = IsNull(lhs);
            bool rhsNull = IsNull(rhs);
            if (lhsNull || rhsNull)
            {
                return lhsNull && rhsNull;
            }
            return ReferenceEquals(lhs, rhs);
        }

        public static bool operator ==(Object x, Object y)
        {
            return CompareBaseObjects(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !CompareBaseObjects(x, y);
        }

        public static implicit operator bool(Object exists)
        {
            return !IsNull(exists);
        }

        public static Object Instantiate(Object original)
        {
            return Cloner.Clone(original, null, true, false, Vector3.zero, Quaternion.identity);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Cloner.Clone(original, null, true, true, position, rotation);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Instantiate((Object)original, position, rotation);
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj))
            {
                return;
            }
            s_pendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        public static void DestroyImmediate(Object obj)
        {
            if (IsNull(obj))
            {
                return;
            }
            obj.DestroyNow();
        }

        internal virtual void DestroyNow()
        {
            m_destroyed = true;
        }

        internal static void ProcessPendingDestroys()
        {
            while (true)
            {
                List<Object> due = new List<Object>();
                for (int i = s_pendingDestroys.Count - 1; i >= 0; i--)
                {
                    if (s_pendingDestroys[i].Value <= Time.time)
                    {
                        due.Add(s_pendingDestroys[i].Key);
                        s_pendingDestroys.RemoveAt(i);
                    }
                }
                if (due.Count == 0)
                {
                    return;
                }
                for (int i = due.Count - 1; i >= 0; i--)
                {
                    if (!IsNull(due[i]))
                    {
                        due[i].DestroyNow();
                    }
                }
            }
        }

        internal static void ClearPendingDestroys()
        {
            s_pendingDestroys.Clear();
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            Component component = target as Component;
            if (component != null)
            {
                go = component.gameObject;
            }
            if (go == null)
            {
                return;
            }
            if (go.transform.parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            go.m_dontDestroyOnLoad = true;
        }

        public static Object FindObjectOfType(Type type)
        {
            Object[] found = FindObjectsOfType(type);
            return found.Length > 0 ? found[0] : null;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            // Only GameObjects and their components are searched. Other kinds of loaded objects,
            // such as materials or textures, which Unity can return for such a type, are never
            // found here.
            foreach (GameObject go in GameObject.SceneObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    found.Add(go);
                }
                foreach (Component component in go.m_components)
                {
                    if (!component.m_destroyed && type.IsInstanceOfType(component))
                    {
                        found.Add(component);
                    }
                }
            }
            Object[] result = (Object[])Array.CreateInstance(type, found.Count);
            found.CopyTo(result);
            return result;
        }
    }
}
