// Stand-in for Unity's Animator: keeps its parameters and the state last played; runs no state machine.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private const string k_BaseLayer = "Base Layer";

        [Serializable]
        private sealed class Parameter<T>
        {
            public string name;
            public T value;
        }

        private List<Parameter<bool>> m_Bools = new List<Parameter<bool>>();
        private List<Parameter<int>> m_Integers = new List<Parameter<int>>();
        private List<Parameter<float>> m_Floats = new List<Parameter<float>>();
        private RuntimeAnimatorController m_Controller;
        private string m_StateName = "";

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return m_Controller; }
            set { m_Controller = value; }
        }

        /// <summary>
        /// Kept as a plain bool that nothing clears; in Unity a trigger resets once a transition
        /// consumes it.
        /// </summary>
        public void SetTrigger(string name)
        {
            Set(m_Bools, name, true);
        }

        public void SetBool(string name, bool value)
        {
            Set(m_Bools, name, value);
        }

        public bool GetBool(string name)
        {
            return Get(m_Bools, name);
        }

        public void SetInteger(string name, int value)
        {
            Set(m_Integers, name, value);
        }

        public void SetFloat(string name, float value)
        {
            Set(m_Floats, name, value);
        }

        private static T Get<T>(List<Parameter<T>> parameters, string name)
        {
            foreach (Parameter<T> parameter in parameters)
            {
                if (parameter.name == name)
                {
                    return parameter.value;
                }
            }
            return default(T);
        }

        /// <summary>
        /// An unknown name is added as a new parameter; Unity warns that it does not exist.
        /// </summary>
        private static void Set<T>(List<Parameter<T>> parameters, string name, T value)
        {
            foreach (Parameter<T> parameter in parameters)
            {
                if (parameter.name == name)
                {
                    parameter.value = value;
                    return;
                }
            }
            parameters.Add(new Parameter<T> { name = name, value = value });
        }

        public void Play(string stateName)
        {
            m_StateName = stateName.StartsWith(k_BaseLayer + ".") ? stateName.Substring(k_BaseLayer.Length + 1) : stateName;
        }

        /// <summary>
        /// Ignores layerIndex and always reports a Base Layer state; in Unity the result depends on
        /// the layer.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(StringToHash(k_BaseLayer + "." + m_StateName), StringToHash(m_StateName));
        }

        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in Encoding.UTF8.GetBytes(name))
            {
                crc ^= b;
                for (int i = 0; i < 8; i++)
                {
                    crc = (crc & 1u) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
                }
            }
            return unchecked((int)~crc);
        }
    }
}
