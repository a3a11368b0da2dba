/*
 * Serializable piece-and-weight pair. The weight defaults to 1, and the text form is the piece's
 * first code with the weight, in brackets.
 */
using UnityEngine;

[System.Serializable]
public class SlotBalanceData : ISlotBalanceData 
{
	[SerializeField]
	PieceUtils.EType _piece;

    [SerializeField]
	float _weight = 1;

    public SlotBalanceData() { }
    public SlotBalanceData(PieceUtils.EType piece, float weight)
    {
        _piece = piece;
        _weight = weight;
    }

    public PieceUtils.EType Piece{ get { return _piece; }}
    public float Weight { get { return _weight; } set { _weight = value; } }


    public override string ToString()
    {
        return string.Format("[{0},{1}]", PieceUtils.GetCodes(_piece)[0], _weight);
    }
}
