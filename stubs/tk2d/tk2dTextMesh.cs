// Stand-in for 2D Toolkit's tk2dTextMesh: keeps the text and its settings as set; Commit() has no mesh to build; SortingOrder is its renderer's.
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class tk2dTextMesh : MonoBehaviour
{
    [SerializeField]
    private string m_text = string.Empty;
    [SerializeField]
    private Color m_color = Color.white;
    [SerializeField]
    private int m_maxChars = 16;
    [SerializeField]
    private TextAnchor m_anchor = TextAnchor.LowerLeft;
    [SerializeField]
    private int m_wordWrapWidth = 0;

    public string text
    {
        get { return m_text; }
        set { m_text = value; }
    }

    public Color color
    {
        get { return m_color; }
        set { m_color = value; }
    }

    public int maxChars
    {
        get { return m_maxChars; }
        set { m_maxChars = value; }
    }

    public TextAnchor anchor
    {
        get { return m_anchor; }
        set { m_anchor = value; }
    }

    public int wordWrapWidth
    {
        get { return m_wordWrapWidth; }
        set { m_wordWrapWidth = value; }
    }

    public int SortingOrder
    {
        get { return GetComponent<Renderer>().sortingOrder; }
    }

    public void Commit()
    {
    }
}
