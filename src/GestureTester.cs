/*
 * GestureTester has no members beyond an empty public constructor.
 */
using UnityEngine;

public class GestureTester
{
	public GestureTester ()
	{
	}
}
