/// <summary>
/// Armored vulcan view whose init only runs the base monster view setup.
/// </summary>
public class VulcanArmored : MonsterView<LogicVulcanArmoredPiece>
{
	protected override void InitPieceLogic ()
	{
		base.InitPieceLogic ();
	}
}
