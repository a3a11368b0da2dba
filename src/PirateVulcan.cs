/// <summary>
/// Pirate vulcan view whose InitPieceLogic override only calls the base setup.
/// </summary>
public class PirateVulcan : MonsterView<LogicPirateVulcanPiece>
{
	protected override void InitPieceLogic()
	{
		base.InitPieceLogic();		
	}
}
