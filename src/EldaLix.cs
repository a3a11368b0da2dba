/*
 * Monster view whose demonstration loop plays the attack animation every 1.6 seconds, until the
 * coroutine stops.
 */
using System.Collections;
using UnityEngine;

public class EldaLix : MonsterView<LogicEldaLixPiece> 
{	
	protected override IEnumerator PieceDemonstration() 
	{
		while (true)
		{
			yield return new WaitForSeconds(1f);
			OnAttack();
			yield return new WaitForSeconds(0.6f);
		}
	}
}
