/*
 * Enemy view with no extra behaviour; its preview coroutine ends after one frame.
 */
using UnityEngine;
using System.Collections;

public class Dummy : MonsterView<LogicDummyPiece>
{
	#region Metodos Predefenidos

	protected override IEnumerator PieceDemonstration ()
	{
		yield return null;
	}
	
	#endregion
}
