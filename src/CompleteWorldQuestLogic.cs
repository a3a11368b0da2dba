/*
 * Quest condition for clearing a whole world instance, read from the world's cleared flag each
 * time it is checked. A missing world counts as completed.
 */
using UnityEngine;

public class CompleteWorldQuestLogic : BasicQuestLogic
{
    private WorldInstance _world;

    public CompleteWorldQuestLogic(WorldInstance world)
    {
        _world = world;
    }

    public override bool IsCompleted
    {
        get
        {
            return _world != null ?  _world.IsCleared : true;
        }
    }

    public override string ToString()
    {
        return string.Format("Complete World {0}", _world != null ? _world.CodeName : "NOT_SETTED");
    }

    public override string Description
    {
        get
        {
            // Description uses the Unity object name, while ToString uses the world's code name.
            return base.Description + "&" + (_world != null ? _world.name : "NULL");
        }
    }
}
