using UnityEngine;


/// <summary>
/// Abstract components that are attached to gameobjects with a NGUI Widget. Use this to easily
/// implement several behaviours on such objects.
/// </summary>
/// <typeparam name="T">The base widget type, looked up on this object.</typeparam>
public abstract class CNGUIWidgetComponent<T> : MonoBehaviour where T : UIWidget
{
    private T m_attachedWidget;

    protected T BaseWidget
    {
        get
        {
            if(m_attachedWidget == null)
            {
                m_attachedWidget = GetComponent<T>();
            }
            return m_attachedWidget;
        }
    }
}
