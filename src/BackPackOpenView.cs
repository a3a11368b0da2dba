/*
 * Shows the opened backpack as an in-game menu. While it exists, gameplay input is blocked and an
 * in-game-menu snapshot is requested. Each frame it copies items from either the blue backpack or
 * the regular one into the slot views. Choosing a slot either uses a quick-use item at once or
 * stores the slot as the match's selected item, then closes the menu shortly after. Opening and
 * closing are announced through the static OnOpen and OnClose events, which all instances share.
 */
using UnityEngine;
using System.Collections.Generic;

public class BackPackOpenView : MonoBehaviour
{

	[SerializeField]
	Sprite _normal;

	[SerializeField]
	Sprite _blue;

	[SerializeField]
	GameObject _backpackIcon;

	[SerializeField]
	List<BackPackSlotView> _itemSlots = new List<BackPackSlotView>();

	[System.Serializable]
	public class BackPackSlot
	{
		public GameObject m_button;
		public SpriteRenderer m_itemSprite;
		public tk2dTextMesh m_itemTitle;
		public tk2dTextMesh m_itemDescription;
	}

	static CEventSlot _onOpen = new CEventSlot();
	static CEventSlot _onClose = new CEventSlot();

	public static IEventRegister OnOpen { get { return _onOpen; } }
	public static IEventRegister OnClose { get { return _onClose; } }

	/// <summary>
	/// The input block set here is lifted in CloseBackPack, not in OnDisable, so the two must stay
	/// paired.
	/// </summary>
	void Awake()
	{
		_onOpen.Trigger();

		Guaranteed<CBoard>.Instance.InGameGestureManager.SetGameplayInputBlock(true);
	}
		
	void OnEnable()
	{
		SnapshotController.Request(SnapshotController.ESnapshot.InGameMenu, this);

		BlueBackpackLogic.OnActivityChange.Register(SetBlueActive);

		// Applies the current state now rather than waiting for the next activity change.
		SetBlueActive(BlueBackpackLogic.IsActive);
	}

	void OnDisable()
	{
		SnapshotController.RemoveRequest(SnapshotController.ESnapshot.InGameMenu, this);

		BlueBackpackLogic.OnActivityChange.Unregister(SetBlueActive);
	}

	void SetBlueActive(bool active)
	{
		SpriteRenderer t = _backpackIcon.GetComponentInChildren<SpriteRenderer>(true);

		t.sprite = active ? _blue : _normal;
	}

    void Update()
    {
        if (BlueBackpackLogic.IsActive)
        {
            // The number of slot views sets the range, so GetItem is asked for indexes 0 to
            // _itemSlots.Count-1.
            for (int i = 0; i < _itemSlots.Count; i++)
            {
                IItem item = BlueBackpackLogic.GetItem(i);

                _itemSlots[i].SetItem(item);
            }
        }
        else
        {
            IBackPack bp = Backpack.Instance;

            for (int i=0; i<_itemSlots.Count; i++)
            {
                IItem item = bp.GetItem(i);

                _itemSlots[i].SetItem(item);
            }
        }
    }

    void CloseBackPack()
	{
		_onClose.Trigger();

		Guaranteed<CBoard>.Instance.InGameGestureManager.SetGameplayInputBlock(false);

        Destroy(gameObject);
	}

	/// <summary>
	/// Each SelectItemN passes the zero-based index N-1; for example, SelectItem3 selects slot 2.
	/// </summary>
	void SelectItem1()
	{
		SelectItem(0);
	}

	void SelectItem2()
	{
		SelectItem(1);
	}

	void SelectItem3()
	{
		SelectItem(2);
	}

	void SelectItem4()
	{
		SelectItem(3);
	}

	void SelectItem5()
	{
		SelectItem(4);
	}

	void SelectItem(int i)
	{
		CRun current = Guaranteed<CBoard>.Instance.CurrentMatch;

		bool usedQuickly = false;

		if (BlueBackpackLogic.IsActive)
		{

			IItem item = BlueBackpackLogic.GetItem(i);
			// Quick-use items act at once with no target pieces, so no selection is kept for them.
			if (item.QuickUse)
			{
				usedQuickly = true;

				BlueBackpackLogic.UseItem(i, current.Board, new PiecePosition[0]);
			}
		}
		else
		{
			IBackPack backpack = Backpack.Instance;
			IItem item = backpack.GetItem(i);
			if (item.QuickUse)
			{
				usedQuickly = true;
				backpack.UseItem(i, current.Board, new PiecePosition[0]);
			}
		}

		if (!usedQuickly)
		{
			current.SelectedItem = i;
		}

		// Invoke finds the method by its name string, so renaming CloseBackPack would stop the
		// delayed close.
		Invoke("CloseBackPack", 0.1f);
	}
}
