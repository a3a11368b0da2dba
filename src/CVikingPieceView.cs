public abstract class CVikingPieceView : PieceView<LogicVikingPiece> {
}
