/*
 * Serializable pairing of a monster index with a view prefab. MonsterType maps the index into
 * PieceUtils.Monsters and gives EMPTY for any index outside that list, such as -1 or the list's
 * Count.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class VipMonsterDefinition {

	[SerializeField] private int _monsterId;
	[SerializeField] private GameObject _monsterView;

    public int MonsterId { get { return _monsterId; } }
    public GameObject MonsterView { get { return _monsterView; } }
    public PieceUtils.EType MonsterType
    {
        get
        {
            List<PieceUtils.EType> monsters = PieceUtils.Monsters;
            if (_monsterId < 0 || _monsterId >= monsters.Count)
            {
                return PieceUtils.EType.EMPTY;
            }
            return monsters[_monsterId];
        }
    }
}
