/*
 * Adds a UILabel extension that sets the label text to the interpreted code and returns it.
 */
using UnityEngine;
using GALLAVEL.Localization;

public static class NGUIExtensionMethods
{
	public static string SetLocalizedText(this UILabel label, string textCode)
	{
		return label.text = textCode.Interpret();
	}
}
