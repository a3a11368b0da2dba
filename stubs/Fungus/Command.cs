// Stand-in for Fungus's Command: one step of a Block, entered by the block and finished by its Continue().
using UnityEngine;

namespace Fungus
{
    public abstract class Command : MonoBehaviour
    {
        /// <summary>
        /// True from the moment the block enters the command until it continues or the block stops.
        /// </summary>
        [System.NonSerialized]
        public bool isExecuting;

        /// <summary>
        /// The block running this command; set by the block when it starts.
        /// </summary>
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
        /// Ends this command and lets the block go on with the next one. It may be called inside
        /// OnEnter or later, e.g. from a coroutine or a callback.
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
