/*
 * Quest condition tied to one world node: completion is read from the node's cleared flag each
 * time it is checked.
 */
using UnityEngine;

public class CompleteLevelQuestLogic : BasicQuestLogic
{
    private WorldNode _worldNode;
    public CompleteLevelQuestLogic(WorldNode worldNode)
    {
        _worldNode = worldNode;
    }

    public override bool IsCompleted
    {
        get
        {
            // A null node counts as already completed, so such a quest finishes on the first
            // check.
            return _worldNode == null ?  true : _worldNode.IsCleared;
        }
    }

    public string NodeName
    {
        get
        {
            // Yields the literal "NULL" when no node was given; both ToString and Description use
            // it.
            string name = "NULL";

            if (_worldNode != null)
            {
                name = _worldNode.CodeNameQuoted;
            }

            return name;
        }
    }

    public override string ToString()
    {
        return string.Format("Complete Level {0}", NodeName);
    }

    public override string Description
    {
        get
        {
            return string.Format("{0}&{1}", base.Description, NodeName);
        }
    }
}
