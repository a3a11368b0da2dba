/*
 * Serializable name and description of one achievement, kept in private serialized fields and read
 * or changed through plain properties.
 */
using System;
using UnityEngine;

/// <summary>
/// Achievement data.
/// </summary>
[Serializable]
public class AchievementData
{
	[SerializeField]
	private string _name;
	[SerializeField]
	private string _description;

	public string Name { get { return _name; } set { _name = value; } }
	public string Description { get { return _description; } set { _description = value; } }
}
