/*
 * Tags a child object with the mapped button it stands in for.
 */
using UnityEngine;
using System;

public class K10ButtonMappingRelay : MonoBehaviour
{

	[SerializeField]
	private K10ButtonMapping.EButton _button;

	public K10ButtonMapping.EButton Type
	{ get { return _button;}}

}
