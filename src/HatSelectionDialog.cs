/*
 * Shows every hat as a paged grid of buttons that are created once and reused for each page.
 * OpenNew loads the prefab through DialogService, then registers the selection listener and passes
 * the data and an optional filter. Start sets the first page, and the page setter rebuilds the
 * list and the arrow buttons. UpdateList rebuilds the sorted hat list from HatManager on every
 * call before it fills the visible slots, so a page change shows the current set. The grid layout
 * comes from the row and column counts and a width and height in local units.
 */
using GALLAVEL.Localization;
using GALLAVEL.Utils.Unity;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class HatSelectionDialog : MessageDialog
{
	[SerializeField] private Animator _leftButton;
	[SerializeField] private Animator _rightButton;
	[SerializeField] private PrefabTip _helpTip;
	/// <summary>
	/// Tip key that SetData shows while the hat tutorial is still needed.
	/// </summary>
	public const string OPEN_HAT = "HAT_TIP5";

	[SerializeField]
	private int _rows = 3;
	[SerializeField]
	private int _columns = 4;
	[SerializeField]
	private float _width = 2f;
	[SerializeField]
	private float _height = 1f;

	private List<HatButton> _hatButtons = new List<HatButton>();
	private List<Hat> _hats = new List<Hat>();
	private Predicate<Hat> _filter;
	private IVikingData _data;

	public EHatSelection Type { get { return _dialogType; } }

	[SerializeField]
	private GameObject _hatButton;
	private Comparison<Hat> _sortMethod;
	/// <summary>
	/// Slots per page; with the default 3 rows and 4 columns this is 12.
	/// </summary>
	private int ElementsByPage { get { return _rows * _columns; } }
	/// <summary>
	/// Rounded-up division, at least one: with 12 slots and 13 hats this gives 2 pages. Before the first
	/// UpdateList, _hats is empty, so it gives 1.
	/// </summary>
	private int PageCount { get { return Mathf.Max(1, ((_hats != null ? _hats.Count : 0) + ElementsByPage - 1) / ElementsByPage); } }
	/// <summary>
	/// -1 means no page has been shown yet, and Start uses it to trigger the first fill.
	/// </summary>
	private int _id = -1;
	private CEventSlot<Hat> _onSelection = new CEventSlot<Hat>();
	public IEventRegister<Hat> OnSelection { get { return _onSelection; } }
	public void TriggerSelection(Hat hat)
	{
		_onSelection.Trigger(hat);
	}

	private int ID
	{
		get { return _id; }
		// Clamps to the valid page range and refreshes the grid and arrows only when the page
		// really changes, so NextPage on the last page does nothing. The clamp uses the hat count
		// from the last rebuild.
		set
		{
			Debug.Log("Set " + value);
			int newValue = Mathf.Clamp(value, 0, PageCount - 1);
			if (_id != newValue)
			{
				_id = newValue;
				UpdateList();
				UpdateButtons();
			}
		}
	}

	private EHatSelection _dialogType;
	public Comparison<Hat> SortMethod
	{
		get
		{
			if (_sortMethod == null)
			{
				// Built once and cached. Both comparisons are reversed, so a higher Rank comes
				// first, and on equal Rank a higher Type comes first.
				_sortMethod = (a, b) =>
				{
					if (a.Rank != b.Rank)
					{
						return b.Rank.CompareTo(a.Rank);
					}
					return b.Type.CompareTo(a.Type);
				};
			}

			return _sortMethod;
		}
	}

	public void NextPage()
	{
		ID++;
	}

	public void PreviousPage()
	{
		ID--;
	}

	public static IDelayedFuture OpenNew(
        IVikingData data,
        EHatSelection type,
        IEventTrigger<Hat> onSelection = null,
        Predicate<Hat> filter = null
        )
    {        
		// The callback sets up the new dialog instance: the listener, the type, and the data and
		// filter that UpdateList uses later.
		return DialogService.Message<HatSelectionDialog>(Resources.Load("Dialog/HatSelection") as GameObject, dialog =>
		{
			if (onSelection != null)
			{
				dialog.OnSelection.Register(onSelection);
			}

            dialog._dialogType = type;
			dialog.SetData(data, filter);
		});
	}

	private void UpdateButtons()
	{
		// An arrow is shown and clickable only when there is a page in that direction. Its
		// collider is disabled as well, so a hidden arrow can't be clicked.
		bool isLeft = _id > 0;
		bool isRight = _id < (PageCount - 1);
		
		if (_leftButton != null)
		{
			_leftButton.SetBool("IsActive", isLeft);
			_leftButton.GetComponentInChildren<BoxCollider>().enabled = isLeft;
		}
		if (_rightButton != null)
		{
			_rightButton.SetBool("IsActive", isRight);
			_rightButton.GetComponentInChildren<BoxCollider>().enabled = isRight;
		}
	}

    public void SetData(IVikingData data, Predicate<Hat> filter)
    {
        _data = data;
        _filter = filter;

		// The tip is closed again when the dialog closes, so it does not stay on screen after the
		// dialog.
		if(HatTutorial.NeedTutorial)
		{
			_helpTip.TryShow(OPEN_HAT, transform.lossyScale);
			OnClose.Register(() => _helpTip.TryClose());
		}
    }

	private void Start()
	{
		// The first display: -1 always differs from the clamped value, so the setter fills the
		// grid.
		if (_id == -1)
		{
			ID = 0;
		}
	}

	public void ButtonPressed(HatButton button)
	{
		// A button that this dialog did not create gives -1 and is ignored.
		int slotId = _hatButtons.IndexOf(button);
		if(slotId < 0 || slotId >= _hatButtons.Count)
		{
			return;
		}

		DialogService.Confirmation("<Test");
	}

	private Vector3 GetLocalPosition(int id)
	{
		int x = id % _columns;
		int y = id / _columns;

		float width = _width;
		float height = _height;

		// Centres the grid on the local origin, with row 0 at the top. With 4 columns, 3 rows,
		// width 2 and height 1, slot 5 is column 1, row 1, so px = (1.5 - 2) * 0.5 = -0.25 and py
		// = 0.
		float px = (x + 0.5f - _columns / 2f) * width / _columns;
		float py = (_rows / 2f - (y + 0.5f)) * height / _rows;

		return Vector3.right * px + Vector3.up * py;
	}

	private Vector3 GetPosition(int id)
	{
		Vector3 result = GetLocalPosition(id);

		// Only the x and y of the lossy scale are applied to the local slot offset.
		Vector3 scale = transform.lossyScale;
		result.x *= scale.x;
		result.y *= scale.y;
		

		return transform.position + result;
	}


	private void OnDrawGizmos()
	{
		// Editor aid: outlines the scaled grid area around the transform and marks each slot with
		// a red X sized to 40% of the smaller cell side.
		Vector3 scale = transform.lossyScale;

		float width = scale.x * _width;
		float height = scale.y * _height;

		Vector3 v1 = transform.position + Vector3.right * width * 0.5f + Vector3.up * height * 0.5f;
		Vector3 v2 = transform.position + Vector3.right * width * 0.5f + Vector3.down * height * 0.5f;
		Vector3 v3 = transform.position + Vector3.left * width * 0.5f + Vector3.down * height * 0.5f;
		Vector3 v4 = transform.position + Vector3.left * width * 0.5f + Vector3.up * height * 0.5f;

		Debug.DrawLine(v1, v2);
		Debug.DrawLine(v2, v3);
		Debug.DrawLine(v3, v4);
		Debug.DrawLine(v4, v1);

		float units = Mathf.Min(width / _columns, height / _rows) * 0.4f;
		for (int index = 0; index < ElementsByPage; index++)
		{
			DebugUtils.X(GetPosition(index), Vector3.left, Vector3.back, units, Color.red);
		}
	}

    public void UpdateList()
    {
        // Re-clamps the current page. The value does not change here, so this does not call back
        // into UpdateList.
        ID = _id;

		// Buttons are created once, up to one page's worth, and then reused; each is parented to
		// the dialog and placed at its slot.
		while(_hatButtons.Count < ElementsByPage)
		{
			GameObject go = Instantiate(_hatButton) as GameObject;
			go.transform.parent = transform;
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = GetLocalPosition(_hatButtons.Count);

			HatButton button = go.GetComponent<HatButton>();
			_hatButtons.Add(button);

			button.SetInitialData(this, _data, m_bkg.SortingOrder);
		}

		_hats = new List<Hat>();
        if (_data != null)
        {
            // The default hat goes first, ahead of the sorted list, and only when viking data is
            // set.
            _hats.Add(Hat.Default);
        }
        if (_filter != null)
        {
            // The filter narrows only the hats from HatManager; the default hat is never tested
            // against it.
            List<Hat> list = HatManager.All.ToList().FindAll(_filter);
			list.Sort(SortMethod);
            _hats.AddRange(list);
        }
        else
        {
            List<Hat> list = HatManager.All.ToList();
			list.Sort(SortMethod);
			_hats.AddRange(list);
        }

		// Fills the slots of the current page from the flat list; with 12 slots and 13 hats, page
		// 1 puts hat 12 in slot 0.
		int offset = _id * ElementsByPage;
		int count = _hats.Count;
		for (int index = offset; index < count && index < offset + ElementsByPage; index++)
		{
			Hat hat = _hats[index];
			_hatButtons[index - offset].SetHat(hat);
		}
		// Clears the slots past the end of the list; in the same example, that is slots 1 to 11 on
		// page 1.
		for(int index = count; index < offset + ElementsByPage; index++)
		{
			_hatButtons[index - offset].SetHat(null);
		}
	}
}
