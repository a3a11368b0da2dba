using UnityEngine;


/// <summary>
/// Any component related to PieceView can inherit this class - this avoids the cost of getting the PieceView through GetCompoenent<PieceView>()
/// </summary>
public abstract class PieceViewComponent : MonoBehaviour
{
	private PieceView _piece;
	
	protected PieceViewComponent(){}

	void Awake()
	{
		_piece=GetComponent<PieceView> ();
	}
	
	protected PieceView Piece
	{
		get { return _piece; }
	}
}
