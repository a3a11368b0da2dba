/*
 * Localizer setter whose text code is edited in a multi-line inspector box. Assigning TextCode
 * stores the code and relocalizes the attached text mesh immediately.
 */
using GALLAVEL.Localization;
using UnityEngine;

/// <summary>
/// Text mesh localizer text setter.
/// Attached to tk2d text mesh component
/// </summary>
public class TextMeshLocalizerTextSetter
    :
        BaseTextMeshLocalizerTextSetter
{
    [SerializeField, TextArea(5, 10)]
    private string                      m_textCode = string.Empty;

	public override string TextCode
	{
		get { return m_textCode;}
		set
		{
			m_textCode = value;
			Relocalize();
		}
	}
}
