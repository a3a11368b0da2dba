/*
 * Component that only holds inspector-editable lists of achievement data and names, with no
 * behaviour.
 */
using System.Collections.Generic;
using UnityEngine;

public class AchievementsDebug
	:
		MonoBehaviour
{
	[SerializeField]
	private List<AchievementData> _debug;
	[SerializeField]
	private List<string> _name;
}
