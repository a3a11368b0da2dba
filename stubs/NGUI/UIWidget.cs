// Stand-in for NGUI's UIWidget: the base of drawn UI elements, keeping its color.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    [SerializeField]
    protected Color m_color = Color.white;

    public Color color
    {
        get { return m_color; }
        set { m_color = value; }
    }
}
