/*
 * Toxic spider view using only the inherited monster view behavior.
 */
using UnityEngine;

public class ToxicSpider : MonsterView<LogicToxicSpiderPiece>
{	
}
