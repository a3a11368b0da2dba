// Stand-in for 2D Toolkit's tk2dBaseSprite: the base of tk2d sprites, keeping their color and scale; SortingOrder is its renderer's.
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public abstract class tk2dBaseSprite : MonoBehaviour
{
    [SerializeField]
    private Color m_color = Color.white;
    [SerializeField]
    private Vector3 m_scale = Vector3.one;

    public Color color
    {
        get { return m_color; }
        set { m_color = value; }
    }

    public Vector3 scale
    {
        get { return m_scale; }
        set { m_scale = value; }
    }

    public int SortingOrder
    {
        get { return GetComponent<Renderer>().sortingOrder; }
    }
}
