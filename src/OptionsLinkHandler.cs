/*
 * Opens the options content inside a message dialog and saves the audio mixer settings when that
 * dialog completes. It also opens two social pages in the external browser.
 */
using GALLAVEL.Utils.Unity;
using UnityEngine;
	
public class OptionsLinkHandler : MonoBehaviour
{
	private void GoToOptions()
	{
		Object options = Resources.Load("Dialog/Content/Options");
		// If the options prefab is missing, nothing is shown and nothing is saved.
		if(options != null)
		{
            GameObject optionsObject = (GameObject)Object.Instantiate(options);
			IDelayedFuture future = DialogService.Message(optionsObject, "OptionsPopupTitle", null, "BackOption");
			future.OnCompletion = OptionsQuit;
		}

	}

	private void OptionsQuit()
	{
		AudioMixerPersistentConfiguration.Save();
	}

	private void OptionsConfirm(bool confirm)
	{
		Debug.Log("Options " + (confirm ? string.Empty : " not ") + "confirmed");
	}


	private void GoToFacebook()
	{
		Application.OpenURL("https://social.example/ExampleStudio");
	}

	private void GoToTwitter()
	{
		Application.OpenURL("https://microblog.example/exampledeveloper");
	}
}
