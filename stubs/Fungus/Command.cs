// Stand-in for Fungus's Command: one step of a Block, entered by the block and finished by its Continue().
using UnityEngine;

namespace Fungus
{
    public abstract class Command : MonoBehaviour
    {
        [System.NonSerialized]
        public bool isExecuting;

        public Block ParentBlock { get; set; }

        public Flowchart GetFlowchart()
        {
            Flowchart flowchart = GetComponent<Flowchart>();
            if (flowchart == null && ParentBlock != null)
            {
                flowchart = ParentBlock.GetComponent<Flowchart>();
            }
            return flowchart;
        }

        public virtual void OnEnter()
        {
        }

        public virtual void OnExit()
        {
        }

        public virtual void OnReset()
        {
        }

        /// <summary>
        /// May be called inside OnEnter or later.
        /// </summary>
        public void Continue()
        {
            if (ParentBlock != null)
            {
                ParentBlock.Continue(this);
            }
        }

        public virtual string GetSummary()
        {
            return string.Empty;
        }

        public virtual Color GetButtonColor()
        {
            return Color.white;
        }
    }
}
