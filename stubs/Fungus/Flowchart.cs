// Stand-in for Fungus's Flowchart: holds the Blocks on its GameObject and executes them by name.
using UnityEngine;

namespace Fungus
{
    public class Flowchart : MonoBehaviour
    {
        public Block selectedBlock;

        public Block CreateBlock(Vector2 position)
        {
            Block block = gameObject.AddComponent<Block>();
            selectedBlock = block;
            return block;
        }

        public string SubstituteVariables(string text)
        {
            return text;
        }
    }
}
