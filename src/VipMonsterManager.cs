/*
 * Static lookup from a VIP index to the current level's monster type and view. SetData must be
 * called with the level before these lookups return anything. Until then they give EMPTY or null,
 * and an index outside the level's VIP list does the same.
 */
using System;
using UnityEngine;

public class VipMonsterManager
{
    private static ILevel _level;

    /// <summary>
    /// Logs the request, then returns null when no level is set or id is out of range.
    /// </summary>
    internal static GameObject GetView(int id)
    {
        Debug.Log("Get view "+id);
        if (_level == null)
        {
            return null;
        }

        var vips = _level.Vips;
        if (id >= 0 && id < vips.Count)
        {
            return vips[id].MonsterView;
        }

        return null;
    }

    internal static PieceUtils.EType GetMonsterType(int id)
    {
        Debug.Log("Get type "+id);
        if (_level == null)
        {
            return PieceUtils.EType.EMPTY;
        }

        var vips = _level.Vips;
        if (id < 0 || id >= vips.Count)
        {
            return PieceUtils.EType.EMPTY;
        }

        return vips[id].MonsterType;
    }

    internal static void SetData(ILevel level)
    {
        _level = level;
    }
}
