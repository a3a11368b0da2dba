/*
 * View that sets the armored snail's HoldingAction animator flag on the logic's TellBegin and
 * clears it on TellEnd, with both events handled at PRE_TICK and no delay.
 */
using UnityEngine;

public class EvilSnailArmored : MonsterView<LogicArmoredEvilSnailPiece>
{
	const string K_HOLD_PARAMETER = "HoldingAction";
	
	#region Metodos Predefenidos
	
	protected override void InitPieceLogic()
	{
		base.InitPieceLogic();
        LogicEnemy.TellBegin.Register(new StackEventSelfRegister(ELinkPlayMoment.PRE_TICK, 0f, TellBegin));
        LogicEnemy.TellEnd.Register(new StackEventSelfRegister(ELinkPlayMoment.PRE_TICK, 0f, TellEnd));
	}

    private void TellBegin()
    {
        Debug.Log("Tell Begin");
        // Skips the parameter when no animator is set.
        if (Animator)
        {
            Animator.SetBool(K_HOLD_PARAMETER, true);
        }
    }

    private void TellEnd()
    {
        Debug.Log("Tell end");
        if (Animator)
        {
            Animator.SetBool(K_HOLD_PARAMETER, false);
        }
    }

	#endregion
}
