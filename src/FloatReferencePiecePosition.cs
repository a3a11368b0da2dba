/*
 * Turns fractional board coordinates into a world position by bilinear interpolation between the
 * four surrounding cells reported by the current scenario's guide. It returns null when there is
 * no guide.
 */
using UnityEngine;

public class FloatReferencePiecePosition : ITransformPositionProvider {

    private float m_x;
    private float m_y;

	public FloatReferencePiecePosition(float x, float y) {
        m_x = x;
        m_y = y;
    }

    #region ITransformPositionProvider implementation

    private Vector3? CalculatePosition(float x, float y)
    {
        IBoardGuideLines guide = GameScenarioManager.Current.Guide;
        if (guide != null)
        {
            int flX = Mathf.FloorToInt(x);
            int flY = Mathf.FloorToInt(y);
            int clX = Mathf.CeilToInt(x);
            int clY = Mathf.CeilToInt(y);

            Vector3 originPos = guide.RealCellPosition(Mathf.FloorToInt(x), Mathf.FloorToInt(y));
            Vector3 xPos = guide.RealCellPosition(Mathf.CeilToInt(x), Mathf.FloorToInt(y));
            Vector3 yPos = guide.RealCellPosition(Mathf.FloorToInt(x), Mathf.CeilToInt(y));
            Vector3 xyPos = guide.RealCellPosition(Mathf.CeilToInt(x), Mathf.CeilToInt(y));

            // For example, x=2.25 and y=3.5 use cells (2,3), (3,3), (2,4) and (3,4). Each row is
            // blended 25% toward x=3, then the result is taken halfway between the rows. Integer
            // inputs collapse all four corners into one cell.
            float xGloss = x - flX;
            float yGloss = y - flY;

            Vector3 interpOrigin = originPos + (xPos - originPos) * xGloss;
            Vector3 interpSecond = yPos + (xyPos - yPos) * xGloss;

            return interpOrigin + (interpSecond - interpOrigin) * yGloss;
        }
        return null;
    }

    public Vector3? Position {
        get
        {
            return CalculatePosition(m_x, m_y);
        }
    }

    #endregion

    public override string ToString()
    {
        return string.Format("[FloatPos:{0},{1}]", m_x, m_y);
    }
}
