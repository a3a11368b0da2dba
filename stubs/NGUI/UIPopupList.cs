// Stand-in for NGUI's UIPopupList: a list of items and the chosen value; choosing a new value raises onChange.
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
    public static UIPopupList current;

    public List<string> items = new List<string>();
    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField]
    private string m_selectedItem;

    public string value
    {
        get { return m_selectedItem; }
        set
        {
            if (m_selectedItem == value)
            {
                return;
            }
            m_selectedItem = value;
            UIPopupList before = current;
            current = this;
            EventDelegate.Execute(onChange);
            current = before;
        }
    }
}
