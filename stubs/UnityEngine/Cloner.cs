// Stand-in for Unity's Instantiate: a deep copy of a GameObject hierarchy (or of an asset) through the serializer rules.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class Cloner
    {
        public static Object Clone(Object original, Transform parent, bool instantiateInWorldSpace, bool setPose, Vector3 position, Quaternion rotation)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            Component component = original as Component;
            GameObject source = component != null ? component.gameObject : original as GameObject;
            if (source == null)
            {
                Object copy = (Object)SerializedFields.NewInstance(original.GetType());
                SerializedFields.CopyInto(original, copy, null);
                copy.name = original.name + "(Clone)";
                ScriptableObject data = copy as ScriptableObject;
                if (data != null)
                {
                    data.RunAwakeAndEnable();
                }
                return copy;
            }

            Dictionary<Object, Object> remap = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject clone = CloneHierarchy(source, remap, pairs);
            foreach (KeyValuePair<Component, Component> pair in pairs)
            {
                SerializedFields.CopyInto(pair.Key, pair.Value, remap);
            }
            clone.name = source.name + "(Clone)";

            Vector3 worldPosition = source.transform.position;
            Quaternion worldRotation = source.transform.rotation;
            clone.transform.SetParent(parent, false);
            if (setPose)
            {
                clone.transform.position = position;
                clone.transform.rotation = rotation;
            }
            else if (instantiateInWorldSpace)
            {
                clone.transform.position = worldPosition;
                clone.transform.rotation = worldRotation;
            }

            List<GameObject> hierarchy = new List<GameObject>();
            clone.CollectHierarchy(hierarchy);
            foreach (GameObject go in hierarchy)
            {
                go.RegisterInScene();
            }
            clone.SyncHierarchy();
            return component != null ? remap[component] : clone;
        }

        private static GameObject CloneHierarchy(GameObject source, Dictionary<Object, Object> remap, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject clone = new GameObject(source.name, false);
            clone.m_activeSelf = source.m_activeSelf;
            clone.tag = source.tag;
            clone.layer = source.layer;
            remap[source] = clone;
            foreach (Component component in source.m_components)
            {
                Component copy = clone.CreateComponent(component.GetType());
                if (copy is Transform)
                {
                    ((Transform)copy).CopyLocalFrom((Transform)component);
                }
                else
                {
                    pairs.Add(new KeyValuePair<Component, Component>(component, copy));
                }
                remap[component] = copy;
            }
            foreach (Transform child in source.transform.m_children)
            {
                GameObject childClone = CloneHierarchy(child.gameObject, remap, pairs);
                clone.transform.AttachChild(childClone.transform);
            }
            return clone;
        }
    }
}
