/*
 * Builds a row of reward widgets under this transform. Each reward type maps to a prefab loaded
 * from Resources. Old children other than the label are destroyed first. New widgets are parented,
 * reset, sorted above the background and arranged horizontally. The lister hides itself when no
 * widget was created.
 */
using UnityEngine;
using GALLAVEL.Utils.Unity;
using GALLAVEL.Localization;
using System.Collections.Generic;

[ExecuteInEditMode]
public class RewardsLister : MonoBehaviour
{
	private const string K_RESOURCES_FOLDER = "RewardUI/";

	private const string K_FUEL = K_RESOURCES_FOLDER + "FuelReward";
	private const string K_GOLD = K_RESOURCES_FOLDER + "GoldReward";
	private const string K_ITEM = K_RESOURCES_FOLDER + "ItemButton";
	private const string K_XP = K_RESOURCES_FOLDER + "XpReward";
	private const string K_HAT = K_RESOURCES_FOLDER + "HatReward";
	private const string K_HAT_CHANCE = K_RESOURCES_FOLDER + "HatChanceReward";
	private const string K_SHIP_UPGRADE = K_RESOURCES_FOLDER + "ShipUpgradeButton";
	private const string K_TEXT = K_RESOURCES_FOLDER + "PlainText";


	[SerializeField]
	private tk2dTextMesh _label;

	[SerializeField]
	private Renderer _background;

	public void SetRewards(List<LevelRewardData> rewards)
	{
		// Each data entry is built into a reward and collected, so both overloads share one
		// rendering path.
		RewardsCollection r = new RewardsCollection();
		for (int i = 0; i < rewards.Count; i++)
		{
			r.Add(rewards[i].Build());
		}
		SetRewards(r);
	}

	public void SetRewards(IRewardCollection rewards)
	{
		List<GameObject> children = new List<GameObject>();
		int onlyActive = 0;
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform t = transform.GetChild(i);
			// The label is kept and reused. Every other child is a widget from an earlier call.
			if (t.gameObject != _label.gameObject)
			{
				children.Add(t.gameObject);
			}
		}
		for (int i = children.Count - 1; i >= 0; i--)
		{
			// DestroyImmediate removes the children at once, before the organizer runs, and it
			// also works in edit mode.
			DestroyImmediate(children[i]);
		}

		//Regular rewards
		if (rewards.Count == 0)
		{
			_label.SetLocalizedText("NO_REWARDS");
		}
		else
		{
			_label.SetLocalizedText("REWARDS_LABEL");

			for (int i = 0; i < rewards.Count; i++)
			{
				IReward reward = rewards[i];
				GameObject GO = CreateReward(reward);
				if (GO != null)
				{
					GO.transform.parent = this.transform;
					GO.transform.localPosition = Vector3.zero;
					GO.transform.localScale = Vector3.one;

					if (_background != null)
					{
						// Widgets are drawn from the background's sorting order plus one, so they
						// render above it.
						Algorithm.SetSortingOrderUpTo(GO, _background.sortingOrder + 1);
					}

					onlyActive++;
				}
			}
		}

		// The count includes only created widgets. With three rewards of which one has no matching
		// type, it is 2. With none, the object is deactivated even though "NO_REWARDS" was set.
		gameObject.SetActive(onlyActive > 0);
		Algorithm.HorizontalOrganizer(this.transform);

	}



	private void Update()
	{


	}

	private static GameObject Instantiate(string resourcesPath)
	{
		// The path is resolved under Resources. The result is null if the loaded asset is not a
		// GameObject.
		return Object.Instantiate(Resources.Load(resourcesPath)) as GameObject;
	}

	/// <summary>
	/// The type is tested in a fixed order and the first match wins. A reward of no listed type
	/// returns null, and hat rewards get no text or data.
	/// </summary>
	public static GameObject CreateReward(IReward reward)
	{
		GameObject GO = null;

		if (reward is ItemReward)
		{
			ItemReward itemReward = reward as ItemReward;
			GO = Instantiate(K_ITEM);
			GO.GetComponent<ItemButton>().SetItem(itemReward.GetItem());
		}
		else if (reward is FuelReward)
		{
			FuelReward fuelReward = reward as FuelReward;
			GO = Instantiate(K_FUEL);
			GO.GetComponentInChildren<tk2dTextMesh>().SetLocalizedText("<" + fuelReward.Fuel);
		}
		else if (reward is GoldReward)
		{
			GoldReward gReward = reward as GoldReward;
			GO = Instantiate(K_GOLD);
			GO.GetComponentInChildren<tk2dTextMesh>().SetLocalizedText("<" + gReward.Gold);
		}
		else if (reward is XpReward)
		{
			XpReward xpReward = reward as XpReward;
			GO = Instantiate(K_XP);
			GO.GetComponent<tk2dTextMesh>().SetLocalizedText(xpReward.XpValue);
		}
		else if (reward is ShipUpgradeReward)
		{
			ShipUpgradeReward upgradeReward = reward as ShipUpgradeReward;
			GO = Instantiate(K_SHIP_UPGRADE);
			GO.GetComponent<ShipUpgradeButton>().SetShipUpgrade(upgradeReward.GetUpgrade());
		}
		else if (reward is HatReward)
		{
			GO = Instantiate(K_HAT);
		}
		else if (reward is HatValhallaReward)
		{
			GO = Instantiate(K_HAT_CHANCE);
		}

		if (GO != null)
		{
			Algorithm.UpdateChildrenOrganizers(GO);
		}
		return GO;
	}
}
