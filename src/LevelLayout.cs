/*
 * Maps board positions to slot balances and piece types to caps.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelLayout : ILevelLayout {
		
	Dictionary<PiecePosition, ISlotBalance> _layout = new Dictionary<PiecePosition, ISlotBalance>();
	Dictionary<PieceUtils.EType, int> _pieceCap = new Dictionary<PieceUtils.EType, int>();

    public LevelLayout()
    {

    }

    public LevelLayout(Dictionary<PiecePosition, ISlotBalance> layout, Dictionary<PieceUtils.EType, int> pieceCap)
    {
        _layout = layout;
        _pieceCap = pieceCap;
    }
	
	public ISlotBalance Balance(PiecePosition position)
	{
		ISlotBalance res;
		if (_layout.TryGetValue(position, out res))
			return res;
		// Positions not in the layout get a new empty balance.
		return SlotBalanceCapsule.NULL;
	}
	
	public int Cap(PieceUtils.EType piece)
	{
		// Pieces with no cap entry are unlimited, reported as int.MaxValue.
		int res = int.MaxValue;
		if (!_pieceCap.TryGetValue(piece, out res))
			res = int.MaxValue;
		return res;
	}
}
