/*
 * Moves this object every frame, in edit mode too, to an anchor point on a renderer's world bounds
 * chosen by a SpriteAlignment, plus an offset. The setters change one offset axis each, and the
 * change takes effect on the next Update.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MeshAnchor : MonoBehaviour
{
    [SerializeField]
    Renderer m_renderer;

    [SerializeField]
    SpriteAlignment m_align;

    [SerializeField]
    Vector3 _localOffset = Vector3.zero;

    public void Update()
    {
        if( m_renderer != null )
            transform.position = GetPosition( m_renderer.bounds , m_align );
    }

    public void SetOffsetX( float offsetX )
    {
        _localOffset.x = offsetX;
    }

    public void SetOffsetY( float offsetY )
    {
        _localOffset.y = offsetY;
    }

    public void SetOffsetZ(float offsetZ)
    {
        _localOffset.z = offsetZ;
    }

    Vector3 GetPosition(Bounds bounds, SpriteAlignment align)
    {
        // Fractions across width and height: 0 is the left or bottom edge, 0.5 the centre and 1
        // the right or top edge. Alignments not listed keep 0.
        float x = 0.0f;
        switch (align)
        {
            case SpriteAlignment.TopLeft:
            case SpriteAlignment.LeftCenter:
            case SpriteAlignment.BottomLeft:
            {
                x = 0.0f;
            }
            break;
            case SpriteAlignment.TopCenter:
            case SpriteAlignment.Center:
            case SpriteAlignment.BottomCenter:
            {
                x = 0.5f;
            }
            break;
            case SpriteAlignment.TopRight:
            case SpriteAlignment.RightCenter:
            case SpriteAlignment.BottomRight:
            {
                x = 1.0f;
            }
            break;
        }

        float y = 0.0f;
        switch (align)
        {
            case SpriteAlignment.BottomLeft:
            case SpriteAlignment.BottomCenter:
            case SpriteAlignment.BottomRight:
            {
                y = 0.0f;
            }
            break;
            case SpriteAlignment.LeftCenter:
            case SpriteAlignment.Center:
            case SpriteAlignment.RightCenter:
            {
                y = 0.5f;
            }
            break;
            case SpriteAlignment.TopLeft:
            case SpriteAlignment.TopCenter:
            case SpriteAlignment.TopRight:
            {
                y = 1.0f;
            }
            break;
        }

        Vector3 localOffset = _localOffset;
        if (transform.parent != null)
        {
            // The offset is multiplied by the parent's world scale; for example, an x offset of 1
            // under a parent scaled by 2 moves the object 2 units.
            localOffset = Vector3.Scale(localOffset, transform.parent.lossyScale);
        }
        // Z always sits on the bounds' far edge. For example, bounds with min (0, 0) and size (4,
        // 2) at Center give (2, 1) plus the offset.
        return localOffset + new Vector3(
                            bounds.min.x + bounds.size.x * x,
                            bounds.min.y + bounds.size.y * y,
                            bounds.max.z);
    }
}
