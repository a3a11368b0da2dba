/*
 * Weighted list of piece types for one board slot, with lookup, editing, random picks and text
 * output. SetWeight keeps each piece once by updating an existing entry or appending a new one.
 * Random draws a piece in proportion to its weight while skipping pieces that are over their cap.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class SlotBalanceCapsule : ISlotBalance
{
	List<SlotBalanceData> _data;

	public SlotBalanceCapsule()
	{
		_data = new List<SlotBalanceData>();
	}
	
	public SlotBalanceCapsule(PieceUtils.EType onlyType) : this()
	{
		SetWeight(onlyType, 1);
	}

    public SlotBalanceCapsule(Dictionary<PieceUtils.EType, float> weights)
        : this()
	{
		foreach(var i in weights)
			SetWeight(i.Key, i.Value);
	}
	
	/// <summary>
	/// Shares the passed list rather than copying it.
	/// </summary>
	public SlotBalanceCapsule(List<SlotBalanceData> data){ _data = data; }

    public ISlotBalanceData this[int id] 
    { 
        get 
        {
            // Checks the range explicitly so the error is an IndexOutOfRangeException.
            if (id < 0 || id >= Count)
                throw new System.IndexOutOfRangeException();
            return _data[id]; 
        } 
    }

	public int Count{ get{ return _data.Count; } }
	
	public int IndexOf(PieceUtils.EType piece)
	{
		for (int i = 0; i < _data.Count; i++)
			if (_data[i].Piece == piece)
				return i;
		return -1;
	}
	
	public float Weight(PieceUtils.EType piece)
	{
		int i = IndexOf(piece);
		if (i >= 0 && i < _data.Count)
			return _data[i].Weight;
		return 0;
	}
	
	public void SetWeight(PieceUtils.EType piece, float weight)
	{
		int i = IndexOf(piece);
		if (i >= 0 && i < _data.Count)
			_data[i].Weight = weight;
		else
			_data.Add(new SlotBalanceData(piece, weight));
	}
	
	public void RemoveWeight(PieceUtils.EType piece)
	{
		int i = IndexOf(piece);
		if (i >= 0 && i < _data.Count)
			_data.RemoveAt(i);
	}

	public bool Contains(PieceUtils.EType piece)
	{
		return IndexOf(piece) != -1;
	}
	
	/// <summary>
	/// Example with weights 1 and 3 and nothing capped: the total is 4. A roll of 0.3 leaves 0.05
	/// after the first piece (0.25) and ends on the second piece.
	/// </summary>
	public PieceUtils.EType Random(System.Collections.Generic.HashSet<PieceUtils.EType> _overCap)
	{
        float total = 0;
		for (int i = 0 ; i < _data.Count; i++)
			if (!_overCap.Contains(_data[i].Piece))
				total += Mathf.Max(_data[i].Weight, 0);

		float val = UnityEngine.Random.value;
		PieceUtils.EType? first = null;
		for (int i = 0; i < _data.Count; i++)
			if (!_overCap.Contains(_data[i].Piece))
		{
			first = _data[i].Piece;
			val -= _data[i].Weight / total;
			if (val <= 0)
				return _data[i].Piece;
		}
		// If rounding leaves val above zero, the last allowed piece is returned. With no piece
		// allowed, EMPTY is returned.
		return first ?? PieceUtils.EType.EMPTY;
	}
	
	/// <summary>
	/// True when no weight is positive, including when the list is empty.
	/// </summary>
	public bool OnlyNull
	{
		get{
			for (int i = 0 ; i < _data.Count; i++)
				if (_data[i].Weight > 0) 
					return false;
			return true;
		}
	}

    /// <summary>
    /// Each access builds a new instance, so changes to one result don't affect others.
    /// </summary>
    public static SlotBalanceCapsule NULL { get { return new SlotBalanceCapsule(); } }
    public static SlotBalanceCapsule EMPTY { get { return new SlotBalanceCapsule(PieceUtils.EType.EMPTY); } }

    public override string ToString()
    {
        return Write(_data);
    }

    public static string Write(List<SlotBalanceData> datas)
    {
        // Entries are joined as "{ E1, E2 }", and an empty list prints "{}".
        string res = datas.Count > 0 ? "{ " : "{}";
        for (int i = 0; i < datas.Count; i++)
            res += datas[i].ToString() + (i + 1 < datas.Count ? ", " : " }");
        return res;
    }
}
