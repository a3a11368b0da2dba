// Stand-in for Fungus's Flowchart: holds the Blocks on its GameObject and executes them by name.
using UnityEngine;

namespace Fungus
{
    public class Flowchart : MonoBehaviour
    {
        /// <summary>
        /// The block last created or executed.
        /// </summary>
        public Block selectedBlock;

        /// <summary>
        /// Adds an empty block to this flowchart. The position is its place in the flowchart
        /// editor, which has no counterpart here.
        /// </summary>
        public Block CreateBlock(Vector2 position)
        {
            Block block = gameObject.AddComponent<Block>();
            selectedBlock = block;
            return block;
        }

        /// <summary>
        /// Replaces flowchart variables in the text. This flowchart defines no variables, so the
        /// text comes back unchanged.
        /// </summary>
        public string SubstituteVariables(string text)
        {
            return text;
        }
    }
}
