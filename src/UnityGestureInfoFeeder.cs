/*
 * Implements the Galaxy IGestureFeeder interface; its constructor and its private Update method
 * both have empty bodies.
 */
using UnityEngine;
using System.Timers;
using Galaxy;

public class UnityGestureInfoFeeder : IGestureFeeder
{
	public UnityGestureInfoFeeder ()
	{
	}

    void Update()
    {
    }
}
