/*
 * View bound to LogicPirateMeleeSnailPiece that uses the base monster view unchanged.
 */
using UnityEngine;

public class PirateMeleeSnail : MonsterView<LogicPirateMeleeSnailPiece>
{
}
