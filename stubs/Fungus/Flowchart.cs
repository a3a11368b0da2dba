// Stand-in for Fungus's Flowchart: holds the Blocks on its GameObject; at its Start it executes those whose event handler is GameStarted.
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
                if (block.eventHandler is GameStarted)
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
