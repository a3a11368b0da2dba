/*
 * Sets a Text's localization code, first adding a TextLocalizer if no BaseTextLocalizer exists; a
 * TextLocalizer relocalizes on assignment.
 */
using UnityEngine;

using UnityEngine.UI;
using GALLAVEL.Localization;

public static class uGuiExtentions
{
    public static void SetLocalizedText(this Text label, string textCode)
    {
        var localizer = label.GetComponent<BaseTextLocalizer>();
        if(localizer == null)
        {
            localizer = label.gameObject.AddComponent<TextLocalizer>();
        }
        localizer.TextCode = textCode;
    }
}
