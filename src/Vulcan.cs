/// <summary>
/// Vulcan view whose init only runs the base monster view setup.
/// </summary>
public class Vulcan : MonsterView<LogicVulcanPiece>
{
	protected override void InitPieceLogic ()
	{
		base.InitPieceLogic ();
	}
}
