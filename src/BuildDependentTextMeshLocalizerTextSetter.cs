/*
 * Localizer setter that reads its text code from a serialized field. Assigning TextCode stores the
 * code and relocalizes the attached text mesh at once.
 */
using UnityEngine;

/// <summary>
/// Build dependent text mesh localizer text setter.
/// Attached to tk2d text mesh component
/// </summary>
public class BuildDependentTextMeshLocalizerTextSetter
    :
        BaseTextMeshLocalizerTextSetter
{
    [SerializeField]
    private string                      m_textCode = string.Empty;

    [SerializeField]
    private string                      m_mobileTextCode = string.Empty;

	public override string TextCode
	{
		get { return m_textCode; }
		set
		{
			m_textCode = value;
			Relocalize();
		}
	}
}
