// Stand-in for Fungus's Flowchart: holds the Blocks on its GameObject and, at its Start, executes those started by a GameStarted event handler.
using UnityEngine;

namespace Fungus
{
    public class Flowchart : MonoBehaviour
    {
        public Block selectedBlock;

        private void Start()
        {
            foreach (Block block in GetComponentsInChildren<Block>())
            {
                if (block._EventHandler is GameStarted)
                {
                    block.Execute();
                }
            }
        }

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
