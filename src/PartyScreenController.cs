/*
 * Drives the party screen. It switches between the play view and the party-edit view through
 * animator bools, raises events when edit mode changes or play is pressed, and runs a chain of
 * tutorial tips when the screen starts. Start puts the screen in play state and starts Tutorials.
 * Tutorials teaches level-up first, then hands off to the drag-vikings tutorial, the hat tutorial
 * or the go-back tip. The tutorial conditions are static properties read from PartyManager.Party
 * and checked again every frame while a tip is open, so a tip closes as soon as its condition
 * stops holding.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class PartyScreenController : MonoBehaviour
{
    public const string OPEN_VIKING_HAT = "HAT_TIP3";
    public const string TO_LEVEL_UP_VIKING = "CLICK_TO_LEVEL_UP_VIKING";
    public const string TO_GO_BACK = "CLICK_TO_GO_BACK";
    public const string TO_EDIT_SHIP = "ShipFirstTip";
    public const string DRAG_VIKINGS_TO_SHIP = "DRAG_VIKINGS_TO_SHIP";

   

    /// <summary>
    /// These tips are static, so every instance of the screen and every visit to it reuses the same
    /// tip objects.
    /// </summary>
    private static GenericTip _levelUp = new GenericTip(TO_LEVEL_UP_VIKING);
    private static GenericTip _openEdit = new GenericTip(TO_EDIT_SHIP);
    private static GenericTip _dragViking = new GenericTip(DRAG_VIKINGS_TO_SHIP);
    private static GenericTip _quitScreen = new GenericTip(TO_GO_BACK);


    /// <summary>
    /// Backing field for OnEditMode, which DragTutorial reads directly each frame to see when the
    /// player enters or leaves edit mode.
    /// </summary>
    private bool m_editMode = false;

	[SerializeField] private Animator m_editParty;
	[SerializeField] private Animator m_playScreen;
    [SerializeField] private Animator m_ship;

    [SerializeField] private GameObject _upgradesPopup;

    [SerializeField]
    private ButtonView _hatButton;

	[SerializeField] private Transform _backButton;
	[SerializeField] private Transform _editButton;
	[SerializeField] private Transform _ship;
	[SerializeField] private PrefabTip _openVikingHat;

    private TipController _editShipTip;
    private TipController _dragVikingTip;
    private TipController _upgradeVikingTip;

    private CEventSlot<bool> _onEditModeChanged = new CEventSlot<bool>();
    /// <summary>
    /// The setter triggers _onEditModeChanged only on a real change, so calling SetEditState(false)
    /// while already in play view raises no event.
    /// </summary>
    public bool OnEditMode { get { return m_editMode; } private set { if (m_editMode != value) { m_editMode = value; _onEditModeChanged.Trigger(value); } } }
    public IEventRegister<bool> OnEditModeChanged { get { return _onEditModeChanged; } }

    private CEventSlot _onPlayPressed = new CEventSlot();
    public IEventRegister OnPlayPressed { get { return _onPlayPressed; } }

    private static IVikingParty Party { get { return PartyManager.Party; } }

    void Start()
    {
        // m_editMode starts false, so this raises no event, but it still sets both animator bools
        // to the play view before any tutorial runs.
        SetEditState(false);

        StartCoroutine(Tutorials());

        m_ship.SetBool("IsActive", true);


        IVikingParty party = PartyManager.Party;
        IShip ship = party.Ship;

        // The hat button is enabled only when the ship contains the HatOMatic upgrade; the null
        // check lets a screen without the button work.
        if (_hatButton != null)
            _hatButton.enabled = ship.Contains(ShipUpgradeFactory.HatOMatic);
    }

    /// <summary>
    /// True as soon as one pooled viking has positive upgrade credits; an empty pool gives false.
    /// </summary>
    private static bool HasUpgradePoints
    {
        get
        {
            List<IVikingData> vikings = Party.Pool;
            for(int i = 0; i < vikings.Count; i++)
            {
                IVikingData viking = vikings[i];
                if (viking.CalculateUpgradeCredits() > 0)
                    return true;
            }
            return false;
        }
    }

	/// <summary>
	/// A level 4 viking with 2 credits gives 2 &lt; 3, so true; with 3 credits it gives false. One
	/// such viking anywhere in the pool is enough.
	/// </summary>
	private static bool HasLearnUpgrade
	{
		get
		{
			List<IVikingData> vikings = Party.Pool;
			for(int i = 0; i < vikings.Count; i++)
			{
				IVikingData viking = vikings[i];
				if (viking.CalculateUpgradeCredits() < viking.CalculateLevel() - 1)
					return true;
			}
			return false;
		}
	}

    public static bool NeedTeach
    {
        get { return NeedTeachDragVikings || NeedTeachLevelUp; }
    }

    /// <summary>
    /// All four must hold: exactly one viking in the party, at least two in the pool, and neither
    /// the edit tip nor the drag tip learned.
    /// </summary>
    public static bool NeedTeachDragVikings
    {
        get 
        {
            return Party.PartySize == 1 && Party.Pool.Count > 1 && !_openEdit.IsLearned && ! _dragViking.IsLearned; 
        }
    }

    /// <summary>
    /// The level-up tip is wanted while some viking has credits and no viking has fewer credits
    /// than its level minus one.
    /// </summary>
    public static bool NeedTeachLevelUp
    {
        get 
        {
            return HasUpgradePoints && !HasLearnUpgrade;
        }
    }

    /// <summary>
    /// Waits one frame at a time until the tip is dismissed or the hat tutorial is no longer
    /// needed, then closes the tip in either case.
    /// </summary>
    private IEnumerator HatTutorialCoroutine()
    {
        if (HatTutorial.NeedTutorial)
        {
            _openVikingHat.TryShow("OPEN_VIKING_HAT", transform.lossyScale);
            while (_openVikingHat.IsShowing && HatTutorial.NeedTutorial)
            {
                yield return null;
            }
            _openVikingHat.TryClose();
        }
    }

    /// <summary>
    /// Each pass first points at the edit button until edit mode is entered or the tip closes, then
    /// points at a pooled viking until the drag is done, edit mode is left or the tip closes. The
    /// loop stops when a pass shows neither tip.
    /// </summary>
    private IEnumerator DragTutorial()
    {
        bool show = false;
        Debug.Log("1NeedTeachDragVikings: " + NeedTeachDragVikings+ " "+_openEdit.IsLearned+ "|"+_dragViking.IsLearned);

        while (NeedTeachDragVikings)
        {
            show = false;
            Debug.Log("2NeedTeachDragVikings: " + NeedTeachDragVikings + " " + _openEdit.IsLearned + "|" + _dragViking.IsLearned);
            if (!m_editMode)
            {
                _openEdit.TryShow(_editButton);
                while (_openEdit.IsShowing && !m_editMode)
                {
                    yield return null;
                }
                _openEdit.TryClose();
                show = true;
            }
            // Checked again because the first tip may have closed without entering edit mode, or
            // the drag condition may already have stopped holding.
            if (m_editMode && NeedTeachDragVikings)
            {
                // Needs a VikingList among the children; its AnyFromPool is the anchor for the
                // drag tip.
                VikingList list = GetComponentInChildren<VikingList>();
                _dragViking.TryShow(list.AnyFromPool);
                while (_dragViking.IsShowing && m_editMode && NeedTeachDragVikings)
                {
                    yield return null;
                }
                _dragViking.TryClose();
                show = true;
            }
            if (!show)
                break;
        }

        // Once the party holds two vikings, both tips are marked learned together.
        if (Party.PartySize == 2)
        {
            _openEdit.NotifyLearn();
            _dragViking.NotifyLearn();
        }
        // The hat tutorial takes priority. The go-back tip appears only if the last pass of the
        // loop showed a tip.
        if (HatTutorial.NeedTutorial)
        {
            StartCoroutine(HatTutorialCoroutine());
        }
        else
            if(show)_quitScreen.TryShow(_backButton);

    }

	/// <summary>
	/// Tutorial chain started from Start. It shows the level-up tip on the ship, then starts at
	/// most one follow-up: the drag tutorial, the hat tutorial, or the go-back tip if the level-up
	/// tip was shown.
	/// </summary>
	private IEnumerator Tutorials()
	{
		bool show = false;
		if (NeedTeachLevelUp)
		{
			show = true;
			_levelUp.TryShow(_ship);
			while (_levelUp.IsShowing && NeedTeachLevelUp)
			{
				yield return null;
			}
			_levelUp.TryClose();
		}
		// This is checked after the wait, so the tip is marked learned when it is no longer
		// needed, even if it was never needed. If the player closed it while it was still needed,
		// it stays unlearned.
		if (!NeedTeachLevelUp)
		{
			_levelUp.NotifyLearn();
		}

        if (NeedTeachDragVikings)
        {
            StartCoroutine(DragTutorial());
        }
        else if (HatTutorial.NeedTutorial)
        {
            StartCoroutine(HatTutorialCoroutine());
        }
		else
            if(show)
                _quitScreen.TryShow(_backButton);

	}

    /// <summary>
    /// Flips the two animators in opposite directions so that only one of the edit and play panels
    /// is active at a time.
    /// </summary>
    private void SetEditState(bool edit)
    {
        Debug.Log("SetEditState " + edit);
        OnEditMode = edit;
        m_editParty.SetBool("IsActive", edit);
        m_playScreen.SetBool("IsActive", !edit);
    }

    public void ShowUpgrades()
    {

        IVikingParty party = PartyManager.Party;
        IShip ship = party.Ship;

        // A ship with no upgrades gets a plain text message instead of the upgrades popup.
        if (ship.Upgrades.Count == 0)
        {
            DialogService.Message("NO_UPGRADES_SHIP", "UPGRADES_LIST_TITLE");
        }
        else
        {
               DialogService.Message(_upgradesPopup);
        }
    }

    public void OpenHats()
    {
        HatOMaticDialog.OpenNew();
    }

    public void GoToEditParty()
    {
        SetEditState(true);
    }

    /// <summary>
    /// Works in two stages: in edit mode the first press only returns to the play view, and only a
    /// press in the play view leaves the screen.
    /// </summary>
    public void Back()
    {
        if (OnEditMode)
            SetEditState(false);
        else
        {
            // Leaving switches the menu to the world map, requests a save, and closes the hat tip
            // in case it is still open.
            Singleton<MenuStateMachine>.Instance.SetScreen(MenuStateMachine.EMenuScreen.WorldMap);
            PartyManager.RequestSave();
            _openVikingHat.TryClose();
        }
    }


    /// <summary>
    /// Raises OnPlayPressed at once; the ship animator is turned off only after m_flyDelay seconds.
    /// </summary>
    private void Fly()
    {
        _onPlayPressed.Trigger();
        StartCoroutine(DelayedFly());
	}
	
	/// <summary>
	/// Instantiates the sale content prefab and opens it in a dialog titled HireVikingTitle, with
	/// the completion warning routed to HireConfirm.
	/// </summary>
	private void HireNewViking()
	{
		var prefab = Resources.Load("Dialog/Content/GenericVikingSale");
		GameObject content = (GameObject)Object.Instantiate(prefab);	

		DialogService.Message(content, "HireVikingTitle", null, "DelayHire", null).OnCompletionWarning = 
            HireConfirm;
	}

    private void HireConfirm(float delay)
    {
    }

    /// <summary>
    /// Seconds between OnPlayPressed and turning off the ship's IsActive bool.
    /// </summary>
    [SerializeField]
    private float m_flyDelay = 0.5f;

    private IEnumerator DelayedFly()
    {
        yield return new WaitForSeconds(m_flyDelay);
        m_ship.SetBool("IsActive", false);
    }
}
