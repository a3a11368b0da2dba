/*
 * Turns keyboard keys into NGUI clicks on the topmost mapping. Every instance joins a static list
 * on Awake and leaves it on OnDestroy, and only the last entry handles input. Each frame, every
 * button whose key went down is checked separately. It clicks its serialized target if one is set,
 * or else the first child relay of that type. A click sends OnClick and then a coroutine sends
 * OnPress true, waits while the key is held, and sends OnPress false.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class K10ButtonMapping : MonoBehaviour
{
	[SerializeField]
	private GameObject _back;

	[SerializeField]
	private GameObject _confirm;

	[SerializeField]
	private GameObject _left;

	[SerializeField]
	private GameObject _right;

	[SerializeField]
	private GameObject _up;

	[SerializeField]
	private GameObject _down;

	private static readonly KeyCode[] _backKeys = new KeyCode[]{
		KeyCode.Escape
	};

	private static readonly KeyCode[] _confirmKeys = new KeyCode[] {
		KeyCode.Return, 
		KeyCode.Space
	};

	private static readonly KeyCode[] _leftKeys = new KeyCode[] {
		KeyCode.LeftArrow
	};

	private static readonly KeyCode[] _rightKeys = new KeyCode[] {
		KeyCode.RightArrow
	};

	private static readonly KeyCode[] _upKeys = new KeyCode[] {
		KeyCode.UpArrow
	};

	private static readonly KeyCode[] _downKeys = new KeyCode[] {
		KeyCode.DownArrow
	};

	/// <summary>
	/// This is shared across all instances and acts as a stack. The most recently awakened mapping
	/// that is still alive is the one that handles input.
	/// </summary>
	private static List<K10ButtonMapping> _maps = new List<K10ButtonMapping>();

	void Awake()
	{
		_maps.Add(this);
		Debug.LogWarning("Top K10ButtonMapping is " + name);
	}

	void OnDestroy()
	{
		_maps.Remove(this);
		Debug.LogWarning("Remove K10ButtonMapping " + name + " new top " + (_maps.Count > 0 ? _maps[_maps.Count - 1].name : "None"));
	}

	public enum EButton
	{
		Back,
		Confirm,
		Left,
		Right,
		Up,
		Down
	}

	/// <summary>
	/// This is true only on the frame a listed key goes down. Update uses it to start one click per
	/// key press.
	/// </summary>
	private bool AnyKeyDown(KeyCode[] keys)
	{
		for (int i = 0; i < keys.Length; i++)
		{
			if (Input.GetKeyDown(keys[i]))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// This is true on every frame a listed key is held down. OverNotification uses it to decide
	/// when to send the release.
	/// </summary>
	private bool AnyKey(KeyCode[] keys)
	{
		for (int i = 0; i < keys.Length; i++)
		{
			if (Input.GetKey(keys[i]))
			{
				return true;
			}
		}
		return false;
	}

	private bool Back
	{get{ return AnyKeyDown(_backKeys);}}

	private bool Confirm
	{get{ return AnyKeyDown(_confirmKeys);}}

	private bool Left
	{get{ return AnyKeyDown(_leftKeys);}}

	private bool Right
	{get{ return AnyKeyDown(_rightKeys);}}

	private bool Up
	{get{ return AnyKeyDown(_upKeys);}}

	private bool Down
	{get{ return AnyKeyDown(_downKeys);}}

	private Func<bool> BackContinueCondition
	{get{ return () => {return AnyKey(_backKeys);};}}

	private Func<bool> ConfirmContinueCondition
	{get{ return () => {return AnyKey(_confirmKeys);};}}

	private Func<bool> LeftContinueCondition
	{get{ return () => {return AnyKey(_leftKeys);};}}

	private Func<bool> RightContinueCondition
	{get{ return () => {return AnyKey(_rightKeys);};}}

	private Func<bool> UpContinueCondition
	{get{ return () => {return AnyKey(_upKeys);};}}

	private Func<bool> DownContinueCondition
	{get{ return () => {return AnyKey(_downKeys);};}}

	void Update()
	{
		// Mappings below the top do nothing, so a dialog opened over another takes all the keys.
		// When the list is empty, no instance handles input.
		if (_maps.Count == 0 || this != _maps[_maps.Count - 1])return;
		// These are separate ifs, not else-ifs. If Return and Escape go down on the same frame,
		// both Confirm and Back fire.
		if (Back)
		{
			if(_back != null)
			{
				Click(_back, BackContinueCondition);
			}
			else
			{
				FindRelay(EButton.Back, BackContinueCondition);
			}
		}

		if (Confirm)
		{
			if(_confirm != null)
			{
				Click(_confirm, ConfirmContinueCondition);
			}
			else
			{
				FindRelay(EButton.Confirm, ConfirmContinueCondition);
			}
		}

		if (Left)
		{
			if(_left != null)
			{
				Click(_left, LeftContinueCondition);
			}
			else
			{
				FindRelay(EButton.Left, LeftContinueCondition);
			}
		}

		if (Right)
		{
			if(_right != null)
			{
				Click(_right, RightContinueCondition);
			}
			else
			{
				FindRelay(EButton.Right, RightContinueCondition);
			}
		}

		if (Up)
		{
			if(_up != null)
			{
				Click(_up, UpContinueCondition);
			}
			else
			{
				FindRelay(EButton.Up, UpContinueCondition);
			}
		}

		if (Down)
		{
			if(_down != null)
			{
				Click(_down, DownContinueCondition);
			}
			else
			{
				FindRelay(EButton.Down, DownContinueCondition);
			}
		}
	}

	private void FindRelay(EButton button, Func<bool> ContinueCondition)
	{
		// The search includes inactive children. It stops at the first relay of the matching type,
		// so if that relay is inactive, Click ignores it and nothing is clicked.
		var relays = GetComponentsInChildren<K10ButtonMappingRelay>(true);
		foreach (var relay in relays)
		{
			if (relay.Type == button)
			{
				Click(relay.gameObject, ContinueCondition);
				break;
			}
		}
	}

	private void Click(GameObject gameObject, Func<bool> ContinueCondition)
	{
		// A target that is missing or inactive in the hierarchy gets no notifications at all.
		if (gameObject == null || !gameObject.activeInHierarchy) return;
		UICamera.Notify(gameObject, "OnClick", null);	//Needs to OnClick for working with sound!.

		StartCoroutine(OverNotification(gameObject, ContinueCondition));
	}

	private static IEnumerator OverNotification(GameObject gameObject, Func<bool> ContinueCondition)
	{
		UICamera.Notify(gameObject, "OnPress", true);

		// On the first pass the key is normally still held, so the release comes only after the
		// frame where every key of that button is up.
		while (ContinueCondition())
		{
			yield return null;
		}
		UICamera.Notify(gameObject, "OnPress", false);
	}
}
