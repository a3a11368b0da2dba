using UnityEngine;

/// <summary>
/// Very basic script to select the following language using a UI button.
/// </summary>

[RequireComponent(typeof(UIPopupList))]
[AddComponentMenu("NGUI/Interaction/Language Selection")]
public class LanguageSelection : MonoBehaviour
{
	UIPopupList mList;

	/// <summary>
	/// Cache the expected components.
	/// </summary>

	void Start ()
	{
		mList = GetComponent<UIPopupList>();

		if (Localization.instance != null &&
			Localization.instance.languages != null &&
			Localization.instance.languages.Length > 0)
		{
			mList.items.Clear();

			for (int i = 0, imax = Localization.instance.languages.Length; i < imax; ++i)
			{
				TextAsset ta = Localization.instance.languages[i];

				if (ta != null)
				{
					mList.items.Add(ta.name);
				}
			}
			mList.value = Localization.instance.currentLanguage;
		}

		EventDelegate.Add(mList.onChange, OnChange);
	}
	/// <summary>
	/// Load the selected language.
	/// </summary>

	void OnChange ()
	{
		if (Localization.instance != null)
			Localization.instance.currentLanguage = UIPopupList.current.value;
	}
}
