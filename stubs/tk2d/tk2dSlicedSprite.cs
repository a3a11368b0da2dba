// Stand-in for 2D Toolkit's tk2dSlicedSprite: a nine-sliced sprite keeping its dimensions and borders.
using UnityEngine;

public class tk2dSlicedSprite : tk2dBaseSprite
{
    [SerializeField]
    private Vector2 m_dimensions = new Vector2(50f, 50f);

    public float borderLeft = 0.2f;
    public float borderRight = 0.2f;
    public float borderTop = 0.2f;
    public float borderBottom = 0.2f;

    public Vector2 dimensions
    {
        get { return m_dimensions; }
        set { m_dimensions = value; }
    }
}
