/*
 * View for the pirate putrid piece. Its preview plays only the attack trigger, once every 1.6
 * seconds, without a hit animation.
 */
using UnityEngine;
using System.Collections;

public class PiratePutrid : MonsterView<LogicPiratePutridPiece>
{
    protected override IEnumerator PieceDemonstration()
    {
        while (true)
        {
            yield return new WaitForSeconds(1.0f);
			
            OnAttack();
			
            yield return new WaitForSeconds(0.6f);
        }
    }
}
