/*
 * Serializable pairing of a piece type with its cap value; LevelPartLayout.Cap returns the first
 * match.
 */
using System;
using UnityEngine;

[Serializable]
public class PieceCapData
{
    [SerializeField]
    private PieceUtils.EType _piece;
    [SerializeField]
    private int _cap;

    public PieceCapData()
    {

    }

    public int Cap
    {
        get { return _cap; }
    }

    public PieceUtils.EType Piece
    {
        get { return _piece; }
    }
}
