/*
 * Fills a level dialog from a world node: the description, joined goal texts, rewards, a party
 * requirement warning and modifiers. It then shifts the goals text right of its label, re-runs
 * child organizers and asks the parent dialog to resize. Relocalize replays this from the stored
 * node.
 */
using UnityEngine;
using GALLAVEL.Localization;
using GALLAVEL.Utils.Unity;
using System.Collections.Generic;


public class LevelInfoShower : MonoBehaviour, ILocalizable
{
	[SerializeField]
	private tk2dTextMesh _description;

	[SerializeField]
	private tk2dTextMesh _goals;

	[SerializeField]
	private tk2dTextMesh _goalsLabel;

	[SerializeField]
	private RewardsLister _rewards;

	[SerializeField]
	private GameObject _rewardsParent;

	[SerializeField]
	private tk2dTextMesh _warning;

	[SerializeField]
	private ModifiersList _modifiers;

	[SerializeField]
	private bool _debugSizeAdapt;

	private BaseDialog _dialog;

	private WorldNode _node;

	private LevelInstance _level;

	/// <summary>
	/// This holds the goals' original local position, captured on the first layout, so repeated
	/// calls do not keep adding the shift.
	/// </summary>
	private Vector3? _goalsBaseLocalPosition;


	void ILocalizable.Relocalize()
	{
		// This rebuilds from the stored node, so texts are interpreted again in the current
		// language.
		SetLevel(_node);
		TryUpdateSize();
	}

	private BaseDialog Dialog
	{
		get
		{
			if (_dialog == null)
			{
				// The parent dialog is looked up once and cached. It may be null, which
				// TryUpdateSize allows for.
				_dialog = GetComponentInParent<BaseDialog>();
			}
			return _dialog;
		}
	}

	public void SetLevel(WorldNode node)
	{
		_node = node;
		if (_node == null)
		{
			return;
		}

		// A node whose data is not a LevelInstance returns here and leaves every field as it was.
		_level = node.Data as LevelInstance;
		if (_level == null)
		{
			return;
		}

		if (_description != null)
		{
			_description.SetLocalizedText(_level.CodeDescription);
		}

		if (_goals != null)
		{
			string goalsShow = string.Empty;
			List<LevelGoalData> goals = _level.Objectives;
			for (int i = 0; i < goals.Count; i++)
			{
				LevelGoalData goal = goals[i];
				goalsShow = goalsShow + ("<" + goal.Build().ExplanationCode.Interpret());

				// A separator is added only between entries. With three goals, two separators are
				// added and none trails the last goal.
				if (i + 1 < goals.Count)
				{
					goalsShow += "><, >";
				}
			}
			_goals.SetLocalizedText(goalsShow);
		}

		/* Rewards */
		bool cleared = node.IsCleared;
		if (_rewards != null)
		{
			// Cleared nodes show the retry rewards instead of the first-time rewards.
			List<LevelRewardData> rewards = cleared ? _level.RetryRewards : _level.Rewards;
			_rewards.SetRewards(rewards);

			bool someRewardCanShow = false;
			for (int i = 0; i < rewards.Count; i++)
			{
				if (rewards[i].CanShow)
				{
					someRewardCanShow = true;
					break;
				}
			}
			// The rewards area is shown only when at least one reward can be shown, even if the
			// list is not empty.
			_rewardsParent.SetActive(someRewardCanShow);
		}

		/* Warnings */
		if (_warning != null)
		{
			//Not viable level OR: Show required WARNING

			var party = PartyManager.Party;
			var requirements = _level.Requirements;
			var reader = new PartyRequirementsReader(party, requirements);
			var pass = reader.Valid;
			// The warning is visible only when the party fails the requirements. It then lists
			// every requirement's description, separated by commas.
			_warning.gameObject.SetActive(!pass);

			if (!pass)
			{
				string warning = "REQUIRE_LABEL< ";
				for (int i = 0; i < requirements.Count; i++)
				{
					var requirement = requirements[i];
					warning += requirement.CodeDescription.Interpret();
					if (i + 1 < requirements.Count)
					{
						warning += ", ";
					}
				}
				_warning.SetLocalizedText(warning);
			}
		}

		/* Modifiers */
		if (_modifiers != null)
		{
			_modifiers.SetLevel(_level);
		}

		/* Size adjust */
		if (_goals != null && _goalsLabel != null)
		{
			Bounds bounds = _goalsLabel.GetComponent<Renderer>().bounds;
			var size = bounds.size.x;
			if (_goalsBaseLocalPosition == null)
			{
				_goalsBaseLocalPosition = _goals.transform.localPosition;
			}
			// The goals are reset to their base position and then moved by half the label's world
			// width. For example, a label 2 units wide shifts the goals 1 unit right.
			_goals.transform.localPosition = _goalsBaseLocalPosition.Value;
			_goals.transform.position += Vector3.right * size / 2;
		}

		// Layout runs after every text is set, and the dialog is resized after that.
		Algorithm.UpdateChildrenOrganizers(gameObject);
		TryUpdateSize();
	}

	private void TryUpdateSize()
	{
		if (Dialog != null)
		{
			Dialog.UpdateSize();
		}
	}

	void Update()
	{
		if (_debugSizeAdapt)
		{
			_debugSizeAdapt = false;
			TryUpdateSize();
		}
	}
}
