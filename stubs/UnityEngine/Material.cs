// Stand-in for Unity's Material: keeps the colours, textures and texture offsets/scales set on it; renders nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        private const string k_MainTex = "_MainTex";

        [Serializable]
        private sealed class Property<T>
        {
            public string name;
            public T value;
        }

        [SerializeField]
        private List<Property<Color>> m_Colors = new List<Property<Color>>();
        [SerializeField]
        private List<Property<Texture>> m_Textures = new List<Property<Texture>>();
        [SerializeField]
        private List<Property<Vector2>> m_TextureOffsets = new List<Property<Vector2>>();
        [SerializeField]
        private List<Property<Vector2>> m_TextureScales = new List<Property<Vector2>>();

        internal Material()
        {
        }

        public Material(Material source)
        {
            name = source.name;
            m_Colors = CopyOf(source.m_Colors);
            m_Textures = CopyOf(source.m_Textures);
            m_TextureOffsets = CopyOf(source.m_TextureOffsets);
            m_TextureScales = CopyOf(source.m_TextureScales);
        }

        public Texture mainTexture
        {
            // The main texture is always the slot named _MainTex here. Unity takes it from the
            // shader, which can mark a property with another name as the main texture.
            get { return Get(m_Textures, k_MainTex, null); }
            set { Set(m_Textures, k_MainTex, value); }
        }

        public void SetColor(string name, Color value)
        {
            Set(m_Colors, name, value);
        }

        public void SetTextureOffset(string name, Vector2 value)
        {
            Set(m_TextureOffsets, name, value);
        }

        public void SetTextureScale(string name, Vector2 value)
        {
            Set(m_TextureScales, name, value);
        }

        private static List<Property<T>> CopyOf<T>(List<Property<T>> properties)
        {
            List<Property<T>> copy = new List<Property<T>>();
            foreach (Property<T> property in properties)
            {
                copy.Add(new Property<T> { name = property.name, value = property.value });
            }
            return copy;
        }

        private static T Get<T>(List<Property<T>> properties, string name, T fallback)
        {
            foreach (Property<T> property in properties)
            {
                if (property.name == name)
                {
                    return property.value;
                }
            }
            return fallback;
        }

        private static void Set<T>(List<Property<T>> properties, string name, T value)
        {
            foreach (Property<T> property in properties)
            {
                if (property.name == name)
                {
                    property.value = value;
                    return;
                }
            }
            properties.Add(new Property<T> { name = name, value = value });
        }
    }
}
