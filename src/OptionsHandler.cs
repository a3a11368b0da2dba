/*
 * Options actions: cycle the language, open the credits cutscene, and, after confirmation, wipe
 * all saved and in-memory progress and reload the menu scene.
 */
using GALLAVEL.Utils.Unity;
using System.Collections.Generic;
using UnityEngine;
	
public class OptionsHandler : MonoBehaviour
{
	[SerializeField] private FungusCutscene _credits;

	private void ChangeLanguage()
	{
		string current = GALLAVEL.Localization.RosettaStone.CurrentCulture;
		List<string> values = GALLAVEL.Localization.RosettaStone.PossibleCultures;
		// If the current culture is not in the list, IndexOf gives -1 and the first culture is
		// chosen; from the last culture it wraps to the first.
		int index = values.IndexOf(current);

		current = values[(index + 1) % values.Count];

		GALLAVEL.Localization.RosettaStone.ChangeCulture(current);
	}

	public void ClearProgress()
	{
		var future = DialogService.Confirmation("ClearProgressConfirmation");
		future.OnCompletion = ClearProgressConfirm;
	}

	private void ClearProgressConfirm(bool confirm)
	{
		if (confirm)
		{
			// Persisted data is deleted and every in-memory store is reset before the menu scene
			// is loaded.
			TimeCounter.Clear();

			PersistencyAdapter.Current.DeleteAll();
			PartyManager.ClearProgress();
			QuestSystem.ClearProgress();
			Backpack.Instance.ClearProgress();
			HatManager.Reload();
			ValhallaManager.ClearProgress();
			WorldScreenData.Clear();

			LoadingScreenManager.LoadScene("Menu");
		}
	}

	public void OpenCredits()
	{
		_credits.Present();
	}
}
