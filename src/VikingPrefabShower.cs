/*
 * Replaces a dancing viking model under this object whenever the shown viking data changes,
 * choosing the prefab by viking class. It then announces the new instance and passes the data to
 * the model's customization and hat views.
 */
using UnityEngine;

public class VikingPrefabShower : VikingDataShower {
	private GameObject _dancingViking;
	[SerializeField]
	private ESortLayers _vikingLayer = ESortLayers.Notification;
	private CEventSlot<GameObject> m_onDancingVikingCreated = new CEventSlot<GameObject>();

	public IEventRegister<GameObject> OnDancingVikingCreated {
		get { return m_onDancingVikingCreated; }
	}

	public void Shout() {
		if(_dancingViking != null) {
			// Only the first Animator among the children gets the Jump trigger; nothing happens
			// while there is no model.
			_dancingViking.GetComponentInChildren<Animator>().SetTrigger("Jump");
		}
	}

	protected override void Set(IVikingData data) {
		// The previous model is always removed first, so null data or an unmatched class leaves
		// nothing shown.
		if(_dancingViking) {
			Destroy(_dancingViking);
		}
		Object viking = null;

		if(data != null) {
			if(CVikingParty.ShooterVikingClass.Equals(data.GetVikingClass())) {
				viking = Resources.Load("DancingVikings/DancingShooter");
			} else if(CVikingParty.SneakyVikingClass.Equals(data.GetVikingClass())) {
				viking = Resources.Load("DancingVikings/DancingSneaky");
			} else if(CVikingParty.TankVikingClass.Equals(data.GetVikingClass())) {
				viking = Resources.Load("DancingVikings/DancingTank");
			} else if(CVikingParty.SniperVikingClass.Equals(data.GetVikingClass())) {
				viking = Resources.Load("DancingVikings/DancingSniper");
			} else if(CVikingParty.MechanicVikingClass.Equals(data.GetVikingClass())) {
				viking = Resources.Load("DancingVikings/DancingMechanic");
			} else if(CVikingParty.BerzerkerVikingClass.Equals(data.GetVikingClass())) {
				viking = Resources.Load("DancingVikings/DancingBerzerker");
			}
		}
		if(viking != null) {
			_dancingViking = (GameObject)Instantiate(viking);
			// The model is moved to the configured sort layer, Notification by default, then
			// parented at the local origin with unit scale.
			Utils.ChangeSortLayers(_dancingViking, _vikingLayer);
			_dancingViking.transform.parent = transform;
			_dancingViking.transform.localPosition = Vector3.zero;
			_dancingViking.transform.localScale = Vector3.one;
			
			// This fires before customization and hat are applied, so listeners receive the model
			// before it takes on the viking's look.
			m_onDancingVikingCreated.Trigger(_dancingViking);

			NewVikingCustomization vikingcustomization = _dancingViking.GetComponentInChildren<NewVikingCustomization>(true);
			if (vikingcustomization != null) {
				vikingcustomization.SetData(data);
			}
			HatViewManager hat = _dancingViking.GetComponentInChildren<HatViewManager>(true);
			if(hat != null) {
				hat.SetViking(data);
			}
		}
	}
}
