using UnityEngine;

public class CNonEmptyInteraction : PieceViewComponent 
{
	public int m_intensity = 1;

	public bool Use(int x, int y)
	{
		//pos on View is not always == pos on Logic. (think of Tileset pieces being ignored on logic).
		PiecePosition pos = new PiecePosition(x, y);
		PieceView bodyPiece = Guaranteed<CBoard>.Instance.GetPieceView(Guaranteed<CBoard>.Instance.CurrentMatch.Board.GetPiece(pos));

		if ( bodyPiece is CEmptyPiece)
			return false;
		
		ILogicBoard board = Guaranteed<CBoard>.Instance.CurrentMatch.Board; 

		board.GameStack.AddCommand(board.CommandFactory.CreateHitCommand(Piece.LogicPiece, pos, HitInfo.DefaultMonsterHit(m_intensity),-1));
		
		return true;
	}

	public int Intensity
	{
		get { return m_intensity; }
	}

}
