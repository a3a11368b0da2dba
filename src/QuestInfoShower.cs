/*
 * Fills quest UI fields with the quest's localized name, description, flavor text and rewards,
 * then lays out the children vertically. Any field left unassigned is skipped.
 */
using UnityEngine;
using GALLAVEL.Localization;

public class QuestInfoShower : MonoBehaviour
{
	[SerializeField]
	private tk2dTextMesh _description;

	[SerializeField]
	private tk2dTextMesh _flavor;

	[SerializeField]
	private tk2dTextMesh _name;

	[SerializeField]
	private RewardsLister _rewards;

	public void SetQuest(IQuest quest, string colorPrefix = "")
	{
		if (_name != null)
		{
			_name.SetLocalizedText(quest.CodeName);
		}

		if (_description != null)
		{
			_description.SetLocalizedText(quest.Description);
		}

		if (_flavor != null)
		{
			Debug.Log(quest.CodeName + "_DESCRIPTION");
			// The flavor key is the quest code name followed by "_DESCRIPTION". It is separate
			// from the quest's own Description code.
			_flavor.SetLocalizedText(quest.CodeName + "_DESCRIPTION");
		}

		if (_rewards != null)
		{
			_rewards.SetRewards(quest.Rewards);
		}

		// Children are re-stacked after the texts are set, so the layout uses the new contents.
		GALLAVEL.Utils.Unity.Algorithm.VerticalOrganizer(transform, 0.075f);
	}
}
