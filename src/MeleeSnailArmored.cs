/*
 * View bound to LogicMeleeSnailArmoredPiece that uses the base monster view unchanged.
 */
using UnityEngine;

public class MeleeSnailArmored : MonsterView<LogicMeleeSnailArmoredPiece> {

}
