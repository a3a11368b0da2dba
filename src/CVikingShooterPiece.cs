/// <summary>
/// View for the shooter bound to CLogicVikingShooterPiece; InitPieceLogic only defers to base.
/// </summary>
public class CVikingShooterPiece : CVikingPieceView<CLogicVikingShooterPiece> {

	protected override void InitPieceLogic() {
		base.InitPieceLogic();
	}

}
