/*
 * Drives the world selection screen. Awake subscribes to tap and drag gestures and shows the
 * persisted current world, or the initial world if none is stored, through a WorldShower. It also
 * starts coroutines for the hat tutorial popup and the ship button. GoToWorld is where the shown
 * world changes, which updates the title and persists the choice. Update moves the map container
 * to the shower's position each frame.
 */
using UnityEngine;
using System;
using System.Collections;

public class WorldSelectionManager : MonoBehaviour
{
	const string TO_SHIP_MESSAGE = "CLICK_TO_SHIP_SCREEN";

	[SerializeField]	WorldInstance _initialWorld;
	[SerializeField]	WorldTitle _title;
	[SerializeField]	Transform _shipButton;
	[SerializeField]	Transform _mapPlace;

	WorldInstance _worldSetted;
	[SerializeField]	WorldShower _worldShower = new WorldShower();
	
	float _creationTime;

	GenericTip _shipScreen = new GenericTip(TO_SHIP_MESSAGE);

	void Awake()
	{
		// OnTap ignores taps during the first 0.1 seconds after this time.
		_creationTime = Time.unscaledTime;
		_worldShower.SetParent(_mapPlace);
		
		// Reference assignment.
		if(_title == null)
		{
			_title	= GetComponentInChildren<WorldTitle>();
		}

		// Magnet container dummy gameobject.
		var magnets = new GameObject("WorldMagnets");
		Utils.FullParent(magnets.transform, _mapPlace);

		var party		= PartyManager.Party;
		var progression	= party.Progression;

		// Subscribe gesture bus.
		Guaranteed<GestureInterpreter>.Instance.DragEvents.Subscribe(OnDrag);
		Guaranteed<GestureInterpreter>.Instance.TapEvents.Subscribe(OnTap);

		var world = WorldScreenData.CurrentWorld;
		var codge = WorldScreenData.SelectedWorld;
		Debug.Log(" " + (world != null ? world.CodeName : "Null") + " " + (codge.Get != null ? codge.Get : "Null"));

		// Falls back to the serialized initial world when nothing valid is persisted.
		GoToWorld(world ?? _initialWorld);

		StartCoroutine(HatTutorialPopup());
		StartCoroutine(CheckShipButton());
	}

	void Start()
	{
		
	}
	
	void OnEnable()
	{
		SnapshotController.Request(SnapshotController.ESnapshot.WorldMap, this);
	}
	
	void OnDisable()
	{
		_worldShower.OnDisable();
		SnapshotController.RemoveRequest(SnapshotController.ESnapshot.WorldMap, this);
	}

	IEnumerator HatTutorialPopup()
	{
		// Runs for the object's lifetime: each pass waits three frames, then waits until no dialog
		// is open, then shows the tutorial if it is still needed.
		for(;;)
		{	
			// Wait a few frames to wait popups to be initialized.
			yield return null;
			yield return null;
			yield return null;
			
			while(DialogService.HasDialog)
			{
				yield return null;
			}
			
			if(HatTutorial.NeedTutorialInitialPopup)
			{				
				HatTutorial.ShowTutorial();
			}
			
			yield return null;
		}
	}

	IEnumerator CheckShipButton()
	{
		// The button appears only once the initial world is cleared and another world is shown; it
		// is polled every frame until active, then the tip is tried once.
		_shipButton.gameObject.SetActive(_initialWorld.IsCleared && _initialWorld != _worldSetted);
		while(!_shipButton.gameObject.activeSelf)
		{
			_shipButton.gameObject.SetActive(_initialWorld.IsCleared && _initialWorld != _worldSetted);
			yield return null;
		}
		if(PartyScreenController.NeedTeach || HatTutorial.NeedTutorial)
		{
			_shipScreen.TryShow(_shipButton);
		}
	}
	
	void OnDestroy()
	{
		var inter = Singleton<GestureInterpreter>.Instance;
		if(inter != null)
		{
			inter.TapEvents	.Unsubscribe(OnTap);
			inter.DragEvents.Unsubscribe(OnDrag);
		}
	}

	public void GoToWorld(WorldInstance world)
	{
		_worldSetted = world;
		_worldShower.Show(transform, world);
		_title.SetWorld(world);

		WorldScreenData.SaveCurrentWorld(world);
	}

	bool OnTap(TapGesture tap)
	{
		if(_creationTime + 0.1f > Time.unscaledTime || DialogService.HasDialog)
		{
			return false;
		}
		// Maps the tap to the range -1 to 1 vertically and scales x by aspect: on 1920x1080, a tap
		// at (1440,540) gives x of about 0.889 and y of 0. The rays only draw a debug marker.
		float x = (((float)tap.Position.x / Screen.width) * 2 - 1 ) * ((float)Screen.width / Screen.height);
		float y = (((float)tap.Position.y / Screen.height) * 2 - 1 );
		Debug.DrawRay(new Vector3(x, y), new Vector3(0, 0.2f,0), Color.red, 0.5f);
		Debug.DrawRay(new Vector3(x, y), new Vector3(0.1f, 0.1f,0), Color.red, 0.5f);
		Debug.DrawRay(new Vector3(x, y), new Vector3(-0.1f, 0.1f,0), Color.red, 0.5f);
	
		bool b = _worldShower.OnTap(tap);
		if(b)
		{
			return true;
		}
		return false;
	}

	bool OnDrag(DragGesture drag)
	{
		if(DialogService.HasDialog)
		{
			return false;
		}
		// Both branches return true, so a drag is consumed whenever no dialog is open.
		bool ret = _worldShower.OnDrag(drag);
		if(ret)
		{
			return true;
		}
		else
		{
			return true;
		}
	}

	void Update()
	{
		// Cheat: Shift+C marks every node of the shown world as cleared.
		bool cmpl = CheatClass.IsOn && Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.C);
		if(cmpl && _worldSetted != null)
		{
			var party		= PartyManager.Party;
			var progression	= party.Progression;

			for(int n = 0; n < _worldSetted.NodeCount; ++n)
			{
				progression.Clear(_worldSetted.Node(n));
			}
		}

		_worldShower.Update();

		_mapPlace.position = _worldShower.Position;
	}	

	void OnDrawGizmos()
	{
		Camera cam = Camera.main;
		// Draws the orthographic camera's bounds; the half-width is orthographicSize times aspect.
		float x = cam.orthographicSize * cam.aspect;
		Vector3 p = Vector3.left * x;
		Vector3 y = Vector3.up * cam.orthographicSize;
		Debug.DrawLine(p + y, p - y, Color.red );
		Debug.DrawLine(-p + y, p + y, Color.red);
		Debug.DrawLine(-p + y, -p - y, Color.red);
		Debug.DrawLine(p - y, -p - y, Color.red);
		
	}

	public void ShowQuests()
	{
		QuestUpdater.ShowCurrentQuestsDialog();
	}

	public void GoToShip()
	{
		Singleton<MenuStateMachine>.Instance.SetScreen(MenuStateMachine.EMenuScreen.Ship);
	}

	public void Back()
	{
		Singleton<MenuStateMachine>.Instance.SetScreen(MenuStateMachine.EMenuScreen.MainMenu);
	}

	public void ConfirmShipLocation()
	{
		_worldShower.OpenCurrentNode();
	}

}
