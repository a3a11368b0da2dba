/// <summary>
/// View for the sneaky viking bound to CLogicVikingSneakyPiece; InitPieceLogic only defers to base.
/// </summary>
public class CVikingSneakyPiece : CVikingPieceView<CLogicVikingSneakyPiece> {

	protected override void InitPieceLogic() {
		base.InitPieceLogic();
	}

}
