/// <summary>
/// View bound to CLogicVikingTankPiece, adding no behaviour of its own.
/// </summary>
public class CVikingTankPiece : CVikingPieceView<CLogicVikingTankPiece> { public CVikingTankPiece() { } }
