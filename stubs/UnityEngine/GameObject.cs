// Stand-in for Unity's GameObject: components, activation with the MonoBehaviour lifecycle, tags, finds and messages.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        private static readonly List<GameObject> s_sceneObjects = new List<GameObject>();

        internal readonly List<Component> m_components = new List<Component>();
        internal Transform m_transform;
        internal bool m_activeSelf = true;
        internal bool m_inScene;
        internal bool m_dontDestroyOnLoad;
        private string m_tag = "Untagged";
        private int m_layer;

        public GameObject()
            : this("New Game Object")
        {
        }

        public GameObject(string name)
            : this(name, true)
        {
        }

        public GameObject(string name, params Type[] components)
            : this(name)
        {
            foreach (Type type in components)
            {
                AddComponent(type);
            }
        }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            m_transform = new Transform();
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
            if (inScene)
            {
                RegisterInScene();
            }
        }

        public Transform transform
        {
            get { return m_transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return m_activeSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (!m_activeSelf)
                {
                    return false;
                }
                Transform parent = m_transform.m_parent;
                return parent == null || parent.m_gameObject.activeInHierarchy;
            }
        }

        public string tag
        {
            get { return m_tag; }
            // Any string is stored here, whereas Unity throws for a tag that is not defined in the
            // project's tag list.
            set { m_tag = value; }
        }

        public int layer
        {
            get { return m_layer; }
            // Any int is stored here, whereas Unity accepts only layers 0 to 31 and logs an error
            // for others.
            set { m_layer = value; }
        }

        public bool CompareTag(string tag)
        {
            // A tag that is not defined just gives false here; Unity reports an error for it.
            return m_tag == tag;
        }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value)
            {
                return;
            }
            m_activeSelf = value;
            SyncHierarchy();
        }

        internal static List<GameObject> SceneObjects()
        {
            return new List<GameObject>(s_sceneObjects);
        }

        internal void RegisterInScene()
        {
            m_inScene = true;
            s_sceneObjects.Add(this);
            foreach (Component component in m_components)
            {
                MonoBehaviour behaviour = component as MonoBehaviour;
                if (behaviour != null)
                {
                    MonoBehaviour.Register(behaviour);
                }
            }
        }

        internal void SyncHierarchy()
        {
            if (!m_inScene || m_destroyed)
            {
                return;
            }
            foreach (Component component in m_components.ToArray())
            {
                if (!component.m_destroyed)
                {
                    component.SyncState();
                }
            }
            foreach (Transform child in m_transform.m_children.ToArray())
            {
                child.m_gameObject.SyncHierarchy();
            }
        }

        internal void CollectHierarchy(List<GameObject> result)
        {
            result.Add(this);
            foreach (Transform child in m_transform.m_children)
            {
                child.m_gameObject.CollectHierarchy(result);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            // Only the first type named by each RequireComponent is added here; Unity's attribute
            // can name up to three types and adds each one that is missing.
            foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(require.m_Type0) == null)
                {
                    AddComponent(require.m_Type0);
                }
            }
            Component component = CreateComponent(componentType);
            if (m_inScene)
            {
                MonoBehaviour behaviour = component as MonoBehaviour;
                if (behaviour != null)
                {
                    MonoBehaviour.Register(behaviour);
                }
                component.SyncState();
            }
            return component;
        }

        internal Component CreateComponent(Type componentType)
        {
            if (componentType == typeof(Transform))
            {
                return m_transform;
            }
            if (componentType == typeof(RectTransform))
            {
                return ReplaceTransform();
            }
            Component component = (Component)Activator.CreateInstance(componentType, true);
            component.m_gameObject = this;
            m_components.Add(component);
            return component;
        }

        private RectTransform ReplaceTransform()
        {
            RectTransform rect = m_transform as RectTransform;
            if (rect != null)
            {
                return rect;
            }
            rect = new RectTransform();
            rect.m_gameObject = this;
            m_transform.MoveStateTo(rect);
            m_components[m_components.IndexOf(m_transform)] = rect;
            m_transform.m_destroyed = true;
            m_transform = rect;
            return rect;
        }

        internal void RemoveComponent(Component component)
        {
            component.OnRemoved();
            component.m_destroyed = true;
            m_components.Remove(component);
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour != null)
            {
                MonoBehaviour.Unregister(behaviour);
            }
        }

        internal override void DestroyNow()
        {
            List<GameObject> hierarchy = new List<GameObject>();
            CollectHierarchy(hierarchy);
            foreach (GameObject go in hierarchy)
            {
                foreach (Component component in go.m_components.ToArray())
                {
                    Behaviour behaviour = component as Behaviour;
                    if (behaviour != null && behaviour.m_enableCalled && !behaviour.m_destroyed)
                    {
                        behaviour.m_enableCalled = false;
                        behaviour.CallOnDisable();
                    }
                }
            }
            foreach (GameObject go in hierarchy)
            {
                foreach (Component component in go.m_components.ToArray())
                {
                    if (!component.m_destroyed)
                    {
                        component.OnRemoved();
                    }
                }
            }
            if (m_transform.m_parent != null)
            {
                m_transform.m_parent.m_children.Remove(m_transform);
                m_transform.m_parent = null;
            }
            foreach (GameObject go in hierarchy)
            {
                go.m_destroyed = true;
                foreach (Component component in go.m_components)
                {
                    component.m_destroyed = true;
                    MonoBehaviour behaviour = component as MonoBehaviour;
                    if (behaviour != null)
                    {
                        MonoBehaviour.Unregister(behaviour);
                    }
                }
                if (go.m_inScene)
                {
                    s_sceneObjects.Remove(go);
                }
            }
        }

        internal static void DestroyAllInScene(bool keepDontDestroyOnLoad)
        {
            foreach (GameObject go in SceneObjects())
            {
                if (!go.m_destroyed && go.m_transform.m_parent == null && !(keepDontDestroyOnLoad && go.m_dontDestroyOnLoad))
                {
                    go.DestroyNow();
                }
            }
        }

        internal static void ClearScene()
        {
            foreach (GameObject go in s_sceneObjects)
            {
                go.m_destroyed = true;
                foreach (Component component in go.m_components)
                {
                    component.m_destroyed = true;
                }
            }
            s_sceneObjects.Clear();
        }

        public Component GetComponent(Type type)
        {
            foreach (Component component in m_components)
            {
                if (type.IsInstanceOfType(component))
                {
                    return component;
                }
            }
            return null;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            List<Component> found = new List<Component>();
            AddComponentsInChildren(typeof(T), includeInactive, found);
            return found.Count > 0 ? (T)(object)found[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<Component> found = new List<Component>();
            AddComponentsInChildren(typeof(T), includeInactive, found);
            return Cast<T>(found);
        }

        public T GetComponentInParent<T>()
        {
            T[] found = GetComponentsInParent<T>(false);
            return found.Length > 0 ? found[0] : default(T);
        }

        public T[] GetComponentsInParent<T>(bool includeInactive)
        {
            List<Component> found = new List<Component>();
            for (Transform t = m_transform; t != null; t = t.m_parent)
            {
                if (includeInactive || t.m_gameObject.activeInHierarchy)
                {
                    t.m_gameObject.AddComponents(typeof(T), found);
                }
            }
            return Cast<T>(found);
        }

        private void AddComponents(Type type, List<Component> result)
        {
            foreach (Component component in m_components)
            {
                if (type.IsInstanceOfType(component))
                {
                    result.Add(component);
                }
            }
        }

        private void AddComponentsInChildren(Type type, bool includeInactive, List<Component> result)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return;
            }
            AddComponents(type, result);
            foreach (Transform child in m_transform.m_children)
            {
                child.m_gameObject.AddComponentsInChildren(type, includeInactive, result);
            }
        }

        private static T[] Cast<T>(List<Component> components)
        {
            T[] result = new T[components.Count];
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = (T)(object)components[i];
            }
            return result;
        }

        public static GameObject Find(string name)
        {
            string[] path = name.Split('/');
            foreach (GameObject go in s_sceneObjects)
            {
                if (go.m_destroyed || !go.activeInHierarchy || go.name != path[path.Length - 1])
                {
                    continue;
                }
                Transform t = go.m_transform;
                bool matches = true;
                for (int i = path.Length - 2; i >= 0 && matches; i--)
                {
                    if (path[i].Length == 0 && i == 0)
                    {
                        matches = t.m_parent == null;
                        break;
                    }
                    t = t.m_parent;
                    matches = t != null && t.m_gameObject.name == path[i];
                }
                if (matches)
                {
                    return go;
                }
            }
            return null;
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            // Messages reach the behaviours of an inactive object too in this stub; Unity sends no
            // message to inactive objects.
            if (!Deliver(methodName, value) && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        private bool Deliver(string methodName, object value)
        {
            bool received = false;
            foreach (Component component in m_components.ToArray())
            {
                MonoBehaviour behaviour = component as MonoBehaviour;
                if (behaviour == null || behaviour.m_destroyed)
                {
                    continue;
                }
                MethodInfo method = Lifecycle.FindMessage(behaviour.GetType(), methodName, value);
                if (method != null)
                {
                    received = true;
                    Lifecycle.Call(method, behaviour, method.GetParameters().Length == 0 ? null : new object[] { value });
                }
            }
            return received;
        }
    }
}
