/*
 * Position provider that returns Vector3.zero whatever its tag. The tag only appears in ToString.
 */
using UnityEngine;

public class PieceAnchoredPosition : ITransformPositionProvider
{  
    string m_tag;

    public PieceAnchoredPosition(string tag)
    {
        m_tag = tag;
    }

    public Vector3? Position
    {
        get
        {
            return Vector3.zero;
        }
    }

    public override string ToString()
    {
        return string.Format("[AnchorPos:{0}]", m_tag);
    }
}
