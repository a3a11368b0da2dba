// Stand-in for Fungus's CustomTag: a text tag and its replacements, listed in activeCustomTags while enabled.
using System.Collections.Generic;
using UnityEngine;

namespace Fungus
{
    public class CustomTag : MonoBehaviour
    {
        public static List<CustomTag> activeCustomTags = new List<CustomTag>();

        public string tagStartSymbol = string.Empty;

        public string tagEndSymbol = string.Empty;

        public string replaceTagStartWith = string.Empty;

        public string replaceTagEndWith = string.Empty;

        protected virtual void OnEnable()
        {
            if (!activeCustomTags.Contains(this))
            {
                activeCustomTags.Add(this);
            }
        }

        protected virtual void OnDisable()
        {
            activeCustomTags.Remove(this);
        }
    }
}
