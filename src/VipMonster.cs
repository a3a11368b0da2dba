/*
 * VIP marker for enemy pieces that only carries its index in the level's VIP list.
 */
using UnityEngine;

public class VipMonster : PieceComponent<LogicBaseEnemy>
{
    private int _id;

    public VipMonster(int id)
    {
        _id = id;
    }

    public int ID
    {
        get { return _id; }
    }

    protected override void ExecuteConnection(LogicBaseEnemy p)
    {
    }

    protected override void ExecuteDisconnection(LogicBaseEnemy p)
    {
    }
}
