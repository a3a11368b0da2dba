/*
 * Drives the world map view. Show instantiates a world and builds a FloatAnimator for a clamped
 * horizontal camera offset. Update eases the camera toward the ship and highlights the node under
 * the mouse. OnTap and OpenCurrentNode pass a node to Open, which hands Ship.GoTo an action chosen
 * by the node's data: a purchase check (BuyIfNeeded), then the node's dialog (DialogIfNeeded),
 * then a level briefing, world change, tavern, shop or Valhalla dialog. Destroy and OnDisable tear
 * the view down and recenter the camera.
 */
using UnityEngine;
using System.Collections.Generic;
using GALLAVEL;

[System.Serializable]
public class WorldShower {
	/// <summary>
	/// Acceleration, deceleration and top speed for the camera-offset animator; they are only read
	/// in Show.
	/// </summary>
	[SerializeField]
	float _acceleration = 100;
	[SerializeField]
	float _deacceleration = 100;
	[SerializeField]
	float _maximumSpeed = 100;
	/// <summary>
	/// Radius of the sphere cast used for both hovering and tapping nodes.
	/// </summary>
	[SerializeField]
	float _touchColisionRadius = 0.1f;

	/// <summary>
	/// OnDrag clears this so manual panning isn't overwritten each frame; Open sets it again.
	/// </summary>
	bool _followShip = true;


	[SerializeField]
	GameObject _tavernPopUp;
	[SerializeField]
	GameObject _shopPopUp;

	[SerializeField]
	OverlapToleranceRandomClipFX _onClick;
	[SerializeField]
	WorldMapShip _shipReference;
	/// <summary>
	/// The node currently highlighted by Update; at most one is selected at a time.
	/// </summary>
	WorldNode _selected;



	WorldMapShip _ship;
	/// <summary>
	/// Instantiates the ship prefab on first access under _parent. If SetParent has not run yet,
	/// the ship is created at the scene root and is not moved later.
	/// </summary>
	WorldMapShip Ship {
		get {
			if (_ship == null) {
				GameObject go = MonoBehaviour.Instantiate(_shipReference.gameObject) as GameObject;
				_ship = go.GetComponent<WorldMapShip>();

				_ship.transform.parent = _parent;
			}
			return _ship;
		}
	}

	GameObject _go;
	IWorldInstance _world;
	/// <summary>
	/// Created in Show, so OnDrag and the ship-following code depend on Show having run first.
	/// </summary>
	FloatAnimator _offset;


	Transform _parent;
	public void SetParent(Transform transform) {
		_parent = transform;
	}

	void ShipReach() {

	}


	public Vector3 Position {
		get {
			return _go.transform.position;
		}
	}

	/// <summary>
	/// With the world at x=0 and the ship at x=5 this gives -5, and Update then places the camera
	/// at x=5, centered on the ship.
	/// </summary>
	float ShipDesiredOffset {
		get {
			return Position.x - Ship.transform.position.x;
		}
	}

	/// <summary>
	/// The same offset measured to the ship's initial position, used to start the animator in Show.
	/// </summary>
	float ShipInitialOffset {
		get {
			return Position.x - Ship.InitialPosition;
		}
	}

	Transform _cameraTransform;
	/// <summary>
	/// Puts the camera back at x=0, keeping y and z; it does nothing before Show has stored the
	/// camera transform.
	/// </summary>
	public void OnDisable() {
		if (_cameraTransform == null) {
			return;
		}

		Vector3 position = _cameraTransform.position;
		position.x = 0;

		_cameraTransform.transform.position = position;
	}

	public void Update() {
		if (_go == null) {
			return;
		}

		// While following, the target is refreshed every frame so the camera chases a moving ship.
		if (_followShip) {
			_offset.SetDesire(ShipDesiredOffset);
		}
		_offset.Update(Time.deltaTime);

		Vector3 cameraPosition = _cameraTransform.position;
		// Camera x is the negated offset; y and z are left unchanged.
		cameraPosition.x = -_offset.Value;
		_cameraTransform.transform.position = cameraPosition;

		Camera camera = Camera.main;
		// Half the visible width, since orthographicSize is half the visible height.
		float width = camera.orthographicSize * camera.aspect;

		// Maps mouse pixels onto the camera plane, starting from the view's bottom-left corner.
		// For example, with a half width of 8 on a 1600-pixel screen, x=800 lands on the camera
		// center.
		Vector3 centerL = -camera.transform.right * width;
		Vector3 centerU = -camera.transform.up * camera.orthographicSize;

		Vector3 point = Input.mousePosition;
		Vector3 near = camera.transform.position + centerL + camera.transform.right * (point.x * 2 * width / Screen.width);
		near = near + centerU + camera.transform.up * (point.y * 2 * camera.orthographicSize / Screen.height);

		RaycastHit hit;
		// This ray cast only colors the debug marker; the sphere cast below decides the selection.
		bool val = Physics.Raycast(near, camera.transform.forward, out hit);
		DebugUtils.X(near, Vector3.up, Vector3.back, _touchColisionRadius, val ? Color.red : Color.yellow);

		val = Physics.SphereCast(near, _touchColisionRadius, camera.transform.forward, out hit);
		DebugUtils.Circle(near, Vector3.up, Vector3.back, _touchColisionRadius, val ? Color.red : Color.yellow, false);
		if (val) {
			DebugUtils.X(hit.transform.position, Vector3.up, Vector3.back, 0.1f, Color.red);

			WorldNode node = hit.transform.GetComponentInParent<WorldNode>();
			if (node != _selected) {
				if (node != null) {
					// A node with no data that the party has already acquired is not highlighted.
					if (node.HasData == false) {
						if (PartyManager.Party.Progression.IsAcquired(node)) {
							node = null;
						}
					}
				}


				// Unselects the old node before selecting the new one; a null node just clears the
				// highlight.
				if (_selected != null) {
					_selected.Unselect();
				}

				_selected = node;

				if (_selected != null) {
					_selected.Select();
				}
			}
		} else {
			// With nothing under the cursor, the highlight is cleared.
			if (_selected != null) {
				_selected.Unselect();
				_selected = null;
			}

		}
	}

	/// <summary>
	/// Returns true only when the tap opens a node. It returns false while a dialog is shown, while
	/// WorldPathView is animating, or when nothing openable is hit.
	/// </summary>
	public bool OnTap(TapGesture tap) {
		if (DialogService.HasDialog) {
			return false;
		}
		if (WorldPathView.IsAnimating) {
			return false;
		}

		Camera camera = Camera.main;
		float width = camera.orthographicSize * camera.aspect;

		Vector3 centerL = -camera.transform.right * width;
		// centerU points up here and is subtracted below, which gives the same bottom-left origin
		// as in Update.
		Vector3 centerU = camera.transform.up * camera.orthographicSize;



		Vector2 point = tap.Position;
		Vector3 near = camera.transform.position + centerL + camera.transform.right * (point.x * 2 * width / Screen.width);
		near = near + (-centerU + camera.transform.up * (point.y * 2 * camera.orthographicSize / Screen.height));


		// Draws a small marker at the tap point, at z=0, for half a second.
		Debug.DrawRay(new Vector3(near.x, near.y, 0), new Vector3(0, 0.2f, 0), Color.red, 0.5f);
		Debug.DrawRay(new Vector3(near.x, near.y, 0), new Vector3(0.1f, 0.1f, 0), Color.red, 0.5f);
		Debug.DrawRay(new Vector3(near.x, near.y, 0), new Vector3(-0.1f, 0.1f, 0), Color.red, 0.5f);

		RaycastHit hit;
		if (Physics.SphereCast(near, _touchColisionRadius, camera.transform.forward, out hit)) {
			GameObject go = hit.transform.gameObject;
			WorldNode node = go.GetComponentInParent<WorldNode>();

			if (node != null) {
				// A node with no data that hasn't been acquired is ignored. Any other node is
				// opened and plays the click effect at its position.
				if ((node.HasData == false) && (PartyManager.Party.Progression.IsAcquired(node) == false))
				{
					// Not active node
				}
				else
				{
					Open(node);

					if (_onClick != null) {
						_onClick.PlayUnrepeated(node.transform.position);
					}

					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Opens the node the ship stands on, as a tap would; it does nothing when the ship has no
	/// current node.
	/// </summary>
	public void OpenCurrentNode() {
		WorldNode node = Ship.CurrentNode;
		if (node == null) {
			return;
		}
		Open(node);

		if (_onClick != null) {
			_onClick.PlayUnrepeated(node.transform.position);
		}
	}

	protected IWorldProgression Progression {
		get {
			return PartyManager.Party.Progression;
		}
	}

	/// <summary>
	/// Loads the LevelDetails content for the node. If the party meets the level requirements it
	/// shows a confirm/cancel dialog; otherwise it shows a cancel-only message.
	/// </summary>
	void OpenLevelBriefing(WorldNode node, LevelInstance level) {
		string title = string.Empty;

		List<LevelRequirement> requires = level.Requirements;

		bool valid = true;

		IVikingParty party = PartyManager.Party;
		PartyRequirementsReader reader = new PartyRequirementsReader(party, requires);

        var l1 = Resources.Load("Dialog/Content/LevelDetails");
        var go1 = Object.Instantiate(l1) as GameObject;
        var showr = go1.GetComponent<LevelInfoShower>();
        showr.SetLevel(node);

        if (reader.Valid) {            
            var pop = DialogService.Confirmation(go1, "<\">"+level.name+"<\">", null, "LEVEL_DIALOG_CONFIRM", "LEVEL_DIALOG_CANCEL", null);

            IGuiTips tips = PartyManager.Party.Progression.Tips;
            string tipName = "ModifiersTutorial";
            // The modifiers tutorial appears only for levels with modifiers and only until it is
            // learned; it is marked learned when its message completes.
            if (level.Modifiers.Has && !tips.Tip(tipName)) {
                IDelayedFuture tipPop = DialogService.Message(tipName, "Modifiers", EPopupTitleColor.Orange);
                tipPop.OnCompletion = () => {
                    tips.NotifyLearn(tipName);
                };
            }
            
            // On confirm, the random-level tip appears first, only for node Act1Level3-2 and only
            // until it is learned; the level then starts once the tip finishes.
            pop.OnCompletionWarning = (enter, delay) => {
                if (enter) {
                    string tip = "RandomLevelTip";
                    if (!tips.Tip(tip) && node.CodeName == "Act1Level3-2") {
                        IDelayedFuture tipFuture = DialogService.Message(tip);
                        tipFuture.OnCompletionWarning = (d) => {
                            tips.NotifyLearn(tip);
                            GoToLevel(node, level);
                        };
                    } else {
                        GoToLevel(node, level);
                    }
                }
            };
        } else {
            DialogService.Message(go1, "<\">" + level.name + "<\">", null, "LEVEL_DIALOG_CANCEL", null);
        }
	}

	/// <summary>
	/// Records the chosen level and skips the start cutscene if the node was already cleared. After
	/// stopping the intro loop, it either presents the start cutscene leading into Main or loads
	/// Main directly.
	/// </summary>
	void GoToLevel(WorldNode node, LevelInstance level) {
		LevelManager.Choose(node, level);
		Cutscenes.SKIP = PartyManager.Party.Progression.Cleared(node);
		ILevelData data = level.BuildLevelData();
		IntroLoopPlayManager.Stop();

		if ((data.StartCutscene != null) && (Cutscenes.SKIP == false)) {
			data.StartCutscene.Present("Main");
		} else {
			LoadingScreenManager.LoadScene("Main");
		}
	}



	/// <summary>
	/// Depending on the node's dialog flags, act runs at once, after a message closes, or only if a
	/// confirmation is accepted; declining drops it.
	/// </summary>
	void DialogIfNeeded(WorldNode node, System.Action act) {
		if (node.HasDialog) {
			if (node.IsConfirmation) {
				TwoStageFutureWithPermission<bool> future = DialogService.Confirmation(node.DialogMessageCode);
				future.OnCompletion = (confirm) => {
					if (confirm) {
						act();
					}
				};
			} else {
				IDelayedFuture future = DialogService.Message(node.DialogMessageCode);
				future.OnCompletion = () => { act(); }; 
			}
		} else {
			act();
		}
	}

	/// <summary>
	/// The world switch is passed to the ship's Vanish as its callback.
	/// </summary>
	void RealyGoToWorld(WorldInstance world) {
		Ship.Vanish(() => {
			Guaranteed<WorldSelectionManager>.Instance.GoToWorld(world);
		});
	}

	/// <summary>
	/// If Message returns null, an error message naming the tavern is shown instead.
	/// </summary>
	void OpenTavern(WorldNode node, TavernInstance tavern) {
		IDelayedFuture future = DialogService.Message<TavernPopUp>(_tavernPopUp, (dialog) => {
			dialog.SetTavern(tavern);
		});
		if (future == null) {
			DialogService.Message("GR<ERROR: When you has entered Tavern " + tavern.name);
		}
	}

	void OpenValhalla(WorldNode node, ValhallaBalance balance) {
		ValhallaDialog.OpenValhallaDialog(balance);
	}

	/// <summary>
	/// Same pattern as OpenTavern, using the shop popup.
	/// </summary>
	void OpenShop(WorldNode node, ShopInstance shop) {
		IDelayedFuture future = DialogService.Message<ShopPopUp>(_shopPopUp, (dialog) => {
			dialog.SetShop(shop);
		});
		if (future == null) {
			DialogService.Message("GR<ERROR: When you has entered Shop " + shop.name);
		}
	}

	/// <summary>
	/// A buyable node that hasn't been acquired needs a confirmed purchase before act runs.
	/// Acquired or non-buyable nodes go straight to DialogIfNeeded.
	/// </summary>
	void BuyIfNeeded(WorldNode node, System.Action act) {
		IVikingParty party = PartyManager.Party;
		IWorldProgression progress = party.Progression;

		if ((progress.IsAcquired(node) == false) && (node.CanBuy)) {
			// The dialog code depends on which costs are non-zero. For example, gold 50 and fuel 0
			// gives the gold-only code with the name and 50 appended; when both costs are zero the
			// plain code is kept.
			string code = "BUY_NODE" + node.name;
			if ((node.FuelCost > 0) && (node.GoldCost > 0)) {
				code = "BUY_NODE_FUEL_AND_GOLD&" + node.name + "&<" + node.GoldCost + "&<" + node.FuelCost;
			} else if (node.GoldCost > 0) {
				code = "BUY_NODE_GOLD&" + node.name + "&<" + node.GoldCost;
			} else if (node.FuelCost > 0) {
				code = "BUY_NODE_FUEL&" + node.name + "&<" + node.FuelCost;
			}
			TwoStageFutureWithPermission<bool> buyFuture = DialogService.Confirmation(code, node.name);
			buyFuture.OnCompletionWarning = (buy, time) => {
				if (buy) {
					// On success the node is acquired before its dialog and action run, and a save
					// is requested. On failure the description is shown and the action is dropped.
					GoldAndFuelTransaction transaction = new GoldAndFuelTransaction(node.GoldCost, node.FuelCost);
					ITransactionResult transactionResult = party.Economy.Make(transaction);
					if (transactionResult.Successful) {
						progress.Acquire(node);
						DialogIfNeeded(node, act);
						PartyManager.RequestSave();
					} else {
						DialogService.Message("GR<" + ">" + transactionResult.Description);
					}
				}
			};
		} else {
			DialogIfNeeded(node, act);
		}
	}

	/// <summary>
	/// Picks the handler from the runtime type of node.Data and wraps it in the buy-then-dialog
	/// chain. Null or unrecognized data gets only the purchase and dialog steps. Following is
	/// switched back on before the chain is handed to Ship.GoTo.
	/// </summary>
	public void Open(WorldNode node) {
		IVikingParty party = PartyManager.Party;
		IWorldProgression progress = party.Progression;

		System.Action a = null;
		object data = node.Data;
		if (data == null) {
			a = () => {
				BuyIfNeeded(node, () => { });
			};
		} else if (data is LevelInstance) {
			a = () => {
				BuyIfNeeded(node, () => {
					OpenLevelBriefing(node, data as LevelInstance);
				});
			};
		} else if (data is WorldInstance) {
			a = () => {
				BuyIfNeeded(node, () => {
					RealyGoToWorld(data as WorldInstance);
				});
			};
		} else if (data is TavernInstance) {
			a = () => {
				BuyIfNeeded(node, () => {
					OpenTavern(node, data as TavernInstance);
				});
			};
		} else if (data is ShopInstance) {
			a = () => {
				BuyIfNeeded(node, () => {
					OpenShop(node, data as ShopInstance);
				});
			};
		} else if (data is ValhallaBalance) {
			a = () => {
				BuyIfNeeded(node, () => {
					OpenValhalla(node, data as ValhallaBalance);
				});
			};
		} else {
			a = () => {
				BuyIfNeeded(node, () => { });
			};
		}

		Debug.Log("Open " + node.SaveName + " " + node.CanBuy + " " + progress.CanReach(node));
		_followShip = true;
		bool goTo = Ship.GoTo(node, a);
	}

	/// <summary>
	/// Turns off ship following and pans by the horizontal drag converted to world units. For
	/// example, 100 pixels on a 1600-pixel screen with half width 8 shifts the target by 1. The
	/// closure updates lastPoint, so each callback measures from the previous point.
	/// </summary>
	public bool OnDrag(DragGesture drag) {
		Vector2 lastPoint = drag.FirstPoint;
		_followShip = false;

		drag.OnDrag.Register((d) => {
			Camera camera = Camera.main;
			float width = camera.orthographicSize * camera.aspect;

			Vector2 next = drag.LastPoint;
			float delta = next.x - lastPoint.x;

			_offset.SetDesire(_offset.DesiredValue + (delta * 2 * width / Screen.width));
			lastPoint = next;
		});
		return true;
	}

	/// <summary>
	/// Replaces any shown world and parents a fresh copy to t. It bounds the offset by world.Min
	/// and world.Max evaluated at the full camera width, binds the ship to the copy rather than the
	/// source, and starts the offset at the ship's initial position.
	/// </summary>
	public void Show(Transform t, WorldInstance world) {
		if (_world != null) {
			Destroy();
		}
		_world = world;

		_go = GameObject.Instantiate(world.gameObject) as GameObject;
		_go.name = world.name;
		Utils.FullParent(_go.transform, t);

		_cameraTransform = Guaranteed<Camera>.Instance.transform;

		Camera camera = Camera.main;
		float width = camera.orthographicSize * camera.aspect;
		float min = world.Min(width * 2);
		float max = world.Max(width * 2);

		_offset = new FloatAnimator(min, max, _acceleration, _deacceleration, _maximumSpeed);

		Ship.SetWorld(_go.GetComponent<WorldInstance>());
		_offset.Start( ShipInitialOffset );
	}
         
	/// <summary>
	/// Unbinds the ship and destroys the world copy; the ship object itself is kept for the next
	/// Show.
	/// </summary>
	public void Destroy() {
		if (_world != null) {
			_world = null;
			Ship.SetWorld(null);
		}

		if (_go != null) {
			GameObject.Destroy(_go);
			_go = null;
		}
	}
}
