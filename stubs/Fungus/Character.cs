// Stand-in for Fungus's Character: the speaker of a Say line, known by its name text.
using UnityEngine;

namespace Fungus
{
    public class Character : MonoBehaviour
    {
        public string nameText;
    }
}
