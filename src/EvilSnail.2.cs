using UnityEngine;

public class EvilSnail : MonsterView<LogicEvilSnailPiece>
{
	const string K_HOLD_PARAMETER = "HoldingAction";
	
	#region Metodos Predefenidos

	protected override void InitPieceLogic ()
	{
		base.InitPieceLogic();
	}

	#endregion
}
