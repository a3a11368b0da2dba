/*
 * Shows the XP bonus earned by chaining All Clears by passing the value to the text mesh's
 * localized-text call.
 */
using UnityEngine;

/// <summary>
/// Controller class for the extra XP picked from chaining "All Clear"
/// </summary>
public class AllClearFxController
	:
		MonoBehaviour
{
	#region Member Data

	[SerializeField]
	private tk2dTextMesh	m_bonusValue;

	#endregion

	#region API

	public void  SetXP( uint xp)
	{
		m_bonusValue.SetLocalizedText("XpValue&<" + xp);
	}
	#endregion
}
