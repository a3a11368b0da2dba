/*
 * Position provider that maps a fixed board cell to a world position through the current
 * scenario's guide lines. It is recomputed on every read and yields null while no guide is
 * available.
 */
using UnityEngine;

public class ReferencePiecePosition : ITransformPositionProvider
{
    PiecePosition m_referencePosition;

    public ReferencePiecePosition(PiecePosition pos)
    {
        m_referencePosition = pos;
    }

    Vector3? CalculatePosition(PiecePosition m_referencePosition)
    {
        IBoardGuideLines guides = GameScenarioManager.Current.Guide;
        if (guides == null) return null;
        return guides.RealCellPosition(m_referencePosition.X, m_referencePosition.Y); 
    }

    public Vector3? Position
    {
        get
        {
            return CalculatePosition(m_referencePosition);
        }
    }

    public override string ToString()
    {
        return string.Format("[RefPos:{0}]", m_referencePosition);
    }
}
