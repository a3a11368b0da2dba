/*
 * Shows one backpack cell as an empty background, an item icon or a lock. A drag magnet in its
 * children reports drops, which the slot forwards with itself to its shop backpack view
 * controller. SetHandler must be called before any drop or detail request reaches the slot.
 */
using System;
using UnityEngine;

public class BackpackSlot : MonoBehaviour {
	[SerializeField]
	GameObject m_emptySlotBkg;

	[SerializeField]
	SpriteRenderer m_spriteIcon;

	[SerializeField]
	Collider m_collider;

	public Collider Collider {
		get {
			return m_collider;
		}
	}

	private DragMagnet _magnet;

    private ShopBackpackViewController m_handler;

    private IItem m_item;

	void Awake()
	{
		_magnet = GetComponentInChildren<DragMagnet>();
        m_emptySlotBkg.SetActive(true);
        m_spriteIcon.enabled = false;
	}
    
	void Start () 
	{
		// Replaces any earlier drop callback on the magnet with this slot's.
		_magnet.OnMagnetDrop = OnMagnetDrop;
 	}

	public bool IsDragging {
		get {
			return _magnet.IsDragging;
		}
	}

    public void OnMagnetDrop(Vector2 pos, Action releaser) 
    {
        // Hands over the position, this slot and the magnet's release callback, leaving the
        // controller to decide what the drop does.
        m_handler.DropAt(pos, this, releaser);
    }
    
	public void SetLock()
	{
        m_spriteIcon.enabled = true;
        m_spriteIcon.sprite  = SpriteIconMananger.Lock;
		// A locked slot cannot be dragged; only SetItem turns the magnet back on.
		_magnet.enabled = false;
	}

    public void SetItem(IItem item)
    {
        _magnet.enabled = true;
        // The background stays visible for a non-null item even if it is empty; a null item hides
        // it.
        m_emptySlotBkg.SetActive(item != null);
        
		if ((item != null) && !item.IsEmpty)
		{
			// The icon is looked up only when a different item object arrives; the same reference
			// keeps its sprite.
			if (!object.ReferenceEquals (item, m_item))
			{
				m_spriteIcon.sprite = SpriteIconMananger.GetItem(item);
                m_item = item;
			}
            
			m_spriteIcon.enabled = true;
		}
		else 
		{
     		m_spriteIcon.enabled = false;
		}
    }

	void OpenDetails()
	{
	    m_handler.OpenMyDetails(this);
	}
    
    public void SetHandler( ShopBackpackViewController handler)
    {
        m_handler = handler;
    }
}
