/*
 * Drives the top-left backpack HUD: a row of item icons over slot backgrounds, a backpack icon
 * that turns blue and shows a counter while the blue backpack is active, and one selected-item
 * icon. SetBlueActive moves the ChageItem subscription between the blue and the regular backpack's
 * slot-change events, then repaints every icon from the chosen source. Update polls the current
 * match's selected slot each frame and swaps the backpack icon for that item's icon. It also asks
 * the life or mana view for detail when the item is a healer or renergizer.
 */
using UnityEngine;
using System.Collections.Generic;

public class BackpackItemTopLeftViewController : MonoBehaviour
{
	[SerializeField]
	GameObject m_backpackIcon;

	[SerializeField]
	GameObject m_itemIcon;

	[SerializeField]
	List<SpriteRenderer> m_itemIcons;

	[SerializeField]
	List<SpriteRenderer> _backgrounds;


	[SerializeField]
	Sprite _normal;

	[SerializeField]
	Sprite _blue;

	[SerializeField]
	GameObject _blueCounter;


	/// <summary>
	/// True when no entry of m_itemIcons is null; an empty list counts as valid.
	/// </summary>
	bool isValid
	{
		get
		{
			for (int i = 0; i < m_itemIcons.Count; i++)
			{
				if (m_itemIcons[i] == null)
				{
					return false;
				}
			}

			return true;
		}
	}

	void Awake()
	{
		for (int i = 0; i < _backgrounds.Count; i++)
		{
			// Sets the first backgrounds from the regular backpack's open slots; Update later
			// recomputes them from whichever backpack is active.
			_backgrounds[i].enabled = i < Backpack.Instance.OpenSlots;
		}
	}

	void OnEnable()
	{
		// Unregisters everything first, so enabling twice does not add duplicate listeners.
		OnDisable();

		BlueBackpackLogic.OnActivityChange.Register(SetBlueActive);
		BlueBackpackLogic.OnCountChange.Register(ChangeBlueCounter);

		SetBlueActive(BlueBackpackLogic.IsActive);
		ChangeBlueCounter(BlueBackpackLogic.Count);
	}

	void OnDisable()
	{
		Debug.Log("Before disable:" + BlueBackpackLogic.OnSlotChange + "\n" + Backpack.Instance.OnSlotChange + "\n" + BlueBackpackLogic.OnActivityChange + "\n" + BlueBackpackLogic.OnCountChange);
		BlueBackpackLogic.OnActivityChange.Unregister(SetBlueActive);
		BlueBackpackLogic.OnCountChange.Unregister(ChangeBlueCounter);

		BlueBackpackLogic.OnSlotChange.Unregister(ChageItem);
		Backpack.Instance.OnSlotChange.Unregister(ChageItem);

		Debug.Log("After disable:" + BlueBackpackLogic.OnSlotChange + "\n" + Backpack.Instance.OnSlotChange + "\n" + BlueBackpackLogic.OnActivityChange + "\n" + BlueBackpackLogic.OnCountChange);
	}

	void ChageItem(int i, IItem item)
	{
		// An empty slot hides its icon and leaves the old sprite in place.
		m_itemIcons[i].enabled = !item.IsEmpty;

        if (!item.IsEmpty)
        {
            m_itemIcons[i].sprite = SpriteIconMananger.GetItem(item);
        }
	}

	void SetBlueActive(bool active)
	{
		SpriteRenderer t = m_backpackIcon.GetComponentInChildren<SpriteRenderer>(true);

		t.sprite = active ? _blue : _normal;

		_blueCounter.SetActive(active);


		Animator anim = _blueCounter.GetComponentInChildren<Animator>(true);
		if (anim != null)
		{

			anim.SetBool("IsActive", active);
		}



		// Only one source feeds ChageItem at a time: the method registers on the active one and
		// unregisters from the other, then repaints every icon from that source.
		IBackPack bp = Backpack.Instance;
        if (active)
        {
            BlueBackpackLogic.OnSlotChange.Register(ChageItem);
            bp.OnSlotChange.Unregister(ChageItem);

            for (int i = 0; i < m_itemIcons.Count; i++)
            {
                IItem item = BlueBackpackLogic.GetItem(i);
                ChageItem(i, item);
            }
        }
        else
        {
            bp.OnSlotChange.Register(ChageItem);
            BlueBackpackLogic.OnSlotChange.Unregister(ChageItem);

            for (int i = 0; i < m_itemIcons.Count; i++)
            {
                IItem item = bp.GetItem(i);
                ChageItem(i, item);
            }
        }
	}

	void ChangeBlueCounter(int counter)
	{
		_blueCounter.GetComponentInChildren<tk2dTextMesh>(true).SetLocalizedText("<" + counter);

		Animator anim = _blueCounter.GetComponentInChildren<Animator>(true);
		if (anim != null)
		{
			anim.SetTrigger("Pop");
		}
	}

    public void Update()
    {
        CRun current = Guaranteed<CBoard>.Instance.CurrentMatch;

        if(current != null)
        { 
            int selected = current.SelectedItem;

            if (selected != -1)
            {
                // The blue backpack overrides the regular one while active; selected indexes the
                // same slot in either.
                IItem item = Backpack.Instance.GetItem(selected);
                if (BlueBackpackLogic.IsActive)
                {
                    item = BlueBackpackLogic.GetItem(selected);
                }

                ChangeItem(item);
            }
            else
            {
                // -1 means no selection; passing null brings back the backpack icon.
                ChangeItem(null);
            }
        }


        // Open-slot count comes from the active backpack, e.g. 3 open slots enable backgrounds 0
        // to 2.
        int open = BlueBackpackLogic.IsActive ? BlueBackpackLogic.OpenSlots : Backpack.Instance.OpenSlots;
        for (int i = 0; i < _backgrounds.Count; i++)
        {
            _backgrounds[i].enabled = i < open;
        }
    }

	SpriteRenderer Icon
	{
		get
		{
			return m_itemIcon.GetComponent<SpriteRenderer>();
		}
	}

	TweenScale IconAnim
	{
		get
		{
			return m_itemIcon.GetComponent<TweenScale>();
		}
	}

	SpriteRenderer BackpackSprite
	{
		get
		{
			return m_backpackIcon.GetComponent<SpriteRenderer>();
		}
	}

	TweenScale BackpackAnim
	{
		get
		{
			return m_backpackIcon.GetComponent<TweenScale>();
		}
	}

	IItem m_lastChange;

	void ChangeItem(IItem item)
	{
		// Compares references, so repeating the same item returns early and Update can call this
		// every frame without restarting the tween.
		if (m_lastChange == item)
		{
			return;
		}

		m_lastChange = item;

		bool itemChange = m_lastChange != null;


		if (itemChange)
		{
			IconAnim.Reset();

            Icon.sprite = SpriteIconMananger.GetItem(m_lastChange);



            // Healers request life detail and renergizers request mana detail; an item that is
            // neither releases both requests.
            if (ItemFactory.Healer(item))
            {
                CLifeComponentView.RequestDetail(this);
            }
            else
            {
                CLifeComponentView.UnrequestDetail(this);
            }

            if (ItemFactory.Renergizer(item))
            {
                CManaComponentView.RequestDetail(this);
            }
            else
            {
                CManaComponentView.UnrequestDetail(this);
            }
        }
		else
		{
			CLifeComponentView.UnrequestDetail(this);
            CManaComponentView.UnrequestDetail(this);
        }


		ChangeState(itemChange);
    }

	/// <summary>
	/// The icon and the backpack always get opposite flags, so exactly one of them is shown and
	/// tweened.
	/// </summary>
	void ChangeState(bool itemState)
	{
		BackpackSprite.enabled = !itemState;

		Icon.enabled = itemState;
		IconAnim.Play(itemState);
		BackpackAnim.Play(!itemState);
	}
}
