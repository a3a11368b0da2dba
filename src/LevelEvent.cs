/*
 * Turns text lines into board-event triggers and level actions, and runs those actions when the
 * triggers fire. The constructor parses each start, stop and action line into objects. Activate
 * registers this instance with every board event for a level part, and each board event then calls
 * Trigger, which sets the matching flag and may start or stop the actions. Deactivate unregisters
 * all board events and resets the flags and the running actions, so Activate must come before any
 * triggers arrive and Deactivate before the instance is activated again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Class handling events of board
/// </summary>
public class LevelEvent : ILevelEvent
{
	/// <summary>
	/// Board events that must all fire before the actions start, and those that must all fire to
	/// stop them.
	/// </summary>
	private List<IBoardEvent> m_startEvents = new List<IBoardEvent>();
	private List<IBoardEvent> m_destroyEvents = new List<IBoardEvent>();

	/// <summary>
	/// Each flag list is kept index-aligned with its event list, because an event and its flag are
	/// only ever added together.
	/// </summary>
	private List<bool> m_startTriggered = new List<bool>();
	private List<bool> m_destroyTriggered = new List<bool>();
	private List<ILevelAction> m_actions = new List<ILevelAction>();

	/// <summary>
	/// m_active is set between Activate and Deactivate; m_started is set while the actions are
	/// running.
	/// </summary>
	private bool m_started = false;
	private bool m_active = false;

	/// <summary>
	/// Lines that do not parse (unknown prefix or wrong parameter count) yield null and are
	/// dropped, so the lists may be shorter than the inputs.
	/// </summary>
	public LevelEvent(List<string> startEvents, List<string> stopEvents, List<string> actions)
	{
		foreach (string s in startEvents)
		{
			IBoardEvent ev = ReadEvent(s);
			if (ev != null)
			{
				m_startEvents.Add(ev);
				m_startTriggered.Add(false);
			}
		}
		foreach (string s in stopEvents)
		{
			IBoardEvent ev = ReadEvent(s);
			if (ev != null)
			{
				m_destroyEvents.Add(ev);
				m_destroyTriggered.Add(false);
			}
		}
		// Logs the raw action lines joined with no separator.
		Debug.Log(string.Concat(actions.ToArray()));
		foreach (string s in actions)
		{
			ILevelAction a = ReadAction(s);
			if (a != null)
			{
				m_actions.Add(a);
			}
		}
	}


	/// <summary>
	/// Returns true if any flag is false; an empty list gives false.
	/// </summary>
	private bool HasFalse(List<bool> bits)
	{
		bool result = false;
		foreach (bool bit in bits)
			result = result || !bit;
		return result;
	}

	/// <summary>
	/// True when every start flag is set, so an empty start list counts as satisfied and the
	/// actions start as soon as the event is activated.
	/// </summary>
	private bool StartFlags
	{
		get { return !HasFalse(m_startTriggered); }
	}

	/// <summary>
	/// Needs at least one stop event: with no stop events the actions are never stopped by
	/// triggers, only destroyed by Deactivate.
	/// </summary>
	private bool DestroyFlags
	{
		get { return m_destroyTriggered.Count > 0 && !HasFalse(m_destroyTriggered); }
	}

	/// <summary>
	/// Tries the stop the event and calls all actions on stop.
	/// </summary>
	private void TryStop()
	{
		// Stops only once, when running and every stop event has fired.
		if (!m_started || !DestroyFlags)
			return;

		m_started = false;

		foreach (ILevelAction action in m_actions)
			action.Stop();
	}

	/// <summary>
	/// Tries the start the event and calls all actions on start.
	/// </summary>
	private void TryStart()
	{
		// Starting is refused once all stop events have fired, so a finished event cannot restart
		// until Reset clears the flags.
		if (!m_active || m_started || DestroyFlags || !StartFlags)
			return;

		m_started = true;

		foreach (ILevelAction action in m_actions)
			action.Start();
	}

	/// <summary>
	/// Triggers the LevelEvent.
	/// </summary>
	/// <param name="ev">The LevelEvent.</param>
	public void Trigger(IBoardEvent ev)
	{
		// Matches by reference; stop events are checked before start events, so a trigger that
		// completes both sets prevents the start.
		for (int i = 0; i < m_destroyEvents.Count; i++)
		{
			if (m_destroyEvents[i] == ev)
			{
				m_destroyTriggered[i] = true;
				TryStop();
			}
		}
		for (int i = 0; i < m_startEvents.Count; i++)
		{
			if (m_startEvents[i] == ev)
			{
				m_startTriggered[i] = true;
				TryStart();
			}
		}
	}

	/// <summary>
	/// Reset this instance.
	/// </summary>
	private void Reset()
	{
		// Destroys only actions still playing, then clears every flag so a later Activate starts
		// from scratch.
		foreach (ILevelAction action in m_actions)
		{
			if (action.isPlaying)
				action.Destroy();
		}

		for (int i = 0; i < m_destroyTriggered.Count; i++)
			m_destroyTriggered[i] = false;
		for (int i = 0; i < m_startTriggered.Count; i++)
			m_startTriggered[i] = false;
		m_started = false;
	}

	/// <summary>
	/// Returns a <see cref="System.String"/> that represents this instance.
	/// </summary>
	/// <returns>
	/// A <see cref="System.String"/> that represents this instance.
	/// </returns>
	public override string ToString()
	{
		// Renders start events, their flags as digits, stop events, their flags, then actions;
		// e.g. two start events with only the first fired show "{10}".
		string s = "{ ";
		foreach (IBoardEvent e in m_startEvents)
		{
			s += e.ToString() + ", ";
		}
		s += " {";
		foreach (bool b in m_startTriggered)
		{
			s += b ? '1' : '0';
		}
		s += "} } | { ";
		foreach (IBoardEvent e in m_destroyEvents)
		{
			s += e.ToString() + ", ";
		}
		s += " {";
		foreach (bool b in m_destroyTriggered)
		{
			s += b ? '1' : '0';
		}
		s += "} } | { ";
		foreach (ILevelAction e in m_actions)
		{
			s += e.ToString() + ", ";
		}
		s += " }";
		return s;
	}

	/// <summary>
	/// Deactivate this LevelEvent instance.
	/// </summary>
	public bool Deactivate()
	{
		// Returns false without side effects if already inactive.
		if (!m_active)
			return false;
		m_active = false;
		foreach (IBoardEvent ev in m_startEvents)
		{
			ev.Unregister(this);
		}
		foreach (IBoardEvent ev in m_destroyEvents)
		{
			ev.Unregister(this);
		}
		Reset();
		return true;
	}

	/// <summary>
	/// Activate this LevelEvent instance.
	/// </summary>
	public bool Activate(ILevelPart partData)
	{
		// Returns false if already active, so board events are not registered twice from here.
		if (m_active)
			return false;
		m_active = true;
		foreach (IBoardEvent ev in m_startEvents)
		{
			// The level part is handed to each board event, which uses it when registering.
			ev.Register(this, partData);
		}
		foreach (IBoardEvent ev in m_destroyEvents)
		{
			ev.Register(this, partData);
		}
		// Handles the case where the start conditions already hold, such as an empty start list,
		// because no trigger would otherwise start the actions.
		TryStart();
		return true;
	}

	private IBoardEvent ReadEvent(string s)
	{
		// Tokens are separated by spaces, with runs of spaces ignored; e.g. "set  34 red" gives
		// ["set", "34", "red"].
		return ReadEvent(new List<string>(s.Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries)));
	}

	/// <summary>
	/// Reads the event from string list.
	/// </summary>
	/// <param name="data">The data.</param>
	/// <returns></returns>
	private IBoardEvent ReadEvent(List<string> data)
	{
		if (data.Count == 0)
			return null;
		// Only the keyword is lowercased; removing it leaves the parameter tokens for the reader
		// it selects.
		string prefix = data[0].ToLower();
		data.RemoveAt(0);
		switch (prefix)
		{
			case "begin":
			case "beg":
			case "b":
				return ReadBeginEvent(data);
			case "exit":
			case "end":
			case "e":
				return ReadExitEvent(data);
			case "set":
			case "s":
				return ReadSetEvent(data);
			case "cast":
			case "cst":
			case "c":
				return ReadCastEvent(data);
			case "destroy":
			case "des":
			case "d":
				return ReadDestroyEvent(data);
			default:
				return null;
		}
	}
	/// <summary>
	/// Reads the begin event from  string list.
	/// </summary>
	private IBoardEvent ReadBeginEvent(List<string> parameters)
	{
		return new LevelBeginEvent();
	}
	/// <summary>
	/// Reads the exit event from  string list.
	/// </summary>
	private IBoardEvent ReadExitEvent(List<string> parameters)
	{
		return new LevelEndEvent();
	}

	private bool IsPos(string s)
	{
		// A position token is exactly two digit characters, e.g. "34".
		return (s.Length == 2 && char.IsNumber(s[0]) && char.IsNumber(s[1]));
	}

	private PiecePosition ReadPos(string s)
	{
		if (s.Length != 2)
			return PiecePosition.Null;
		// Subtracting 48 turns each digit character into its value, so "34" becomes X 3, Y 4.
		return new PiecePosition(s[0] - 48, s[1] - 48);
	}

	/// <summary>
	/// Reads the cast event from  string list.
	/// </summary>
	private IBoardEvent ReadCastEvent(List<string> parameters)
	{
		// No parameter listens for any caster, one names the caster, and more gives null.
		if (parameters.Count == 0)
			return new BoardCastEvent();
		else if (parameters.Count == 1)
			return new BoardCastEvent(parameters[0]);
		return null;
	}
	/// <summary>
	/// Reads the set event from  string list.
	/// </summary>
	private IBoardEvent ReadSetEvent(List<string> parameters)
	{

		// With two or more tokens the position may come first or second; if the first token is not
		// a position, the second is read as one and becomes PiecePosition.Null unless it has two
		// characters. Tokens after the second are ignored.
		if (parameters.Count == 0)
			return new BoardSetEvent();
		else if (parameters.Count == 1)
			if (IsPos(parameters[0]))
				return new BoardSetEvent(ReadPos(parameters[0]));
			else
				return new BoardSetEvent(parameters[0]);
		else if (parameters.Count > 1)
			if (IsPos(parameters[0]))
				return new BoardSetEvent(parameters[1], ReadPos(parameters[0]));
			else
				return new BoardSetEvent(parameters[0], ReadPos(parameters[1]));
		return null;
	}

	/// <summary>
	/// Reads the destroy event from  string list.
	/// </summary>
	private IBoardEvent ReadDestroyEvent(List<string> parameters)
	{
		// Follows the same parameter rules as ReadSetEvent.
		if (parameters.Count == 0)
			return new BoardDestroyEvent();
		else if (parameters.Count == 1)
		{
			if (IsPos(parameters[0]))
				return new BoardDestroyEvent(ReadPos(parameters[0]));
			else
				return new BoardDestroyEvent(parameters[0]);
		}
		else if (parameters.Count > 1)
			if (IsPos(parameters[0]))
				return new BoardDestroyEvent(parameters[1], ReadPos(parameters[0]));
			else
				return new BoardDestroyEvent(parameters[0], ReadPos(parameters[1]));
		return null;
	}

	private ILevelAction ReadAction(string s)
	{
		// Also called recursively by ReadDelayedAction with the tokens left after its two times.
		return ReadAction(new List<string>(s.Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries)));
	}

	/// <summary>
	/// Reads the action from string list.
	/// </summary>
	private ILevelAction ReadAction(List<string> data)
	{
		if (data.Count == 0)
			return null;
		string prefix = data[0].ToLower();
		data.RemoveAt(0);
		// The "sprite" and "prefab" keyword groups both build a PrefabAction.
		switch (prefix)
		{
			case "message":
			case "msg":
			case "m":
				return ReadActionMessage(data);
			case "sprite":
			case "spr":
			case "s":
				return ReadActionPrefab(data);
			case "sceneevent":
			case "scv":
			case "e":
				return ReadActionSceneEvent(data);
			case "prefab":
			case "pfb":
			case "p":
				return ReadActionPrefab(data);
			case "delay":
			case "dly":
			case "d":
				return ReadDelayedAction(data);
			case "popup":
			case "pop":
				return ReadPopupAction(data);
			case "dialog":
			case "dlg":
			case "ballon":
			case "bln":
				return ReadDialogBallonAction(data);
			case "givexp":
			case "xp":
				return ReadGiveXpAction(data);
			default:
				return null;
		}
	}

	/// <summary>
	/// Reads the xp giving action from string list.
	/// </summary>
	private ILevelAction ReadGiveXpAction(List<string> parameters)
	{
		if(parameters.Count > 1)
			return new GiveXpAction(Convert.ToUInt32(parameters[0]), EXpRewardType.VIKINGS_ON_PART);

		return new GiveXpAction(Convert.ToUInt32(parameters[0]), EXpRewardType.VIKINGS_ON_PART);
	}

	/// <summary>
	/// Reads the delayed action from string list.
	/// </summary>
	private ILevelAction ReadDelayedAction(List<string> parameters)
	{
		// Expects at least two tokens, the start and destroy times, before the wrapped action; the
		// wrapped action may itself be another delay.
		float start = ReadFloat(parameters[0]);
		parameters.RemoveAt(0);
		float destroy = ReadFloat(parameters[0]);
		parameters.RemoveAt(0);

		ILevelAction action = ReadAction(parameters);
		if (action == null)
			return null;

		return new DelayAction(action, start, destroy);
	}

	/// <summary>
	/// Reads the dialog ballon action from string list.
	/// </summary>
	private ILevelAction ReadDialogBallonAction(List<string> parameters)
	{
		if (parameters.Count == 0)
			return null;

		string message = parameters[0];
		parameters.RemoveAt(0);

		return null;
	}

	/// <summary>
	/// Reads the popup action from  string list.
	/// </summary>
	private ILevelAction ReadPopupAction(List<string> parameters)
	{
		if (parameters.Count == 0)
			return null;

		// Tokens are content name, then an optional title code, then an optional position
		// provider.
		string popupContent = parameters[0];
		parameters.RemoveAt(0);

		string titleTextCode = string.Empty;
		if (parameters.Count > 0)
		{
			titleTextCode = parameters[0];
			parameters.RemoveAt(0);
		}

		return new PopupAction(titleTextCode, popupContent, ReadPositionProvider(parameters));
	}

	/// <summary>
	/// Reads the message action from string list.
	/// </summary>
	private ILevelAction ReadActionMessage(List<string> parameters)
	{
		// The message is the single next token, since the line was split on spaces.
		string text = parameters[0];
		parameters.RemoveAt(0);
		return new MessageAction(text, ReadPositionProvider(parameters));
	}

	private ITransformPositionProvider ReadPositionProvider(List<string> parameters)
	{
		// Returns null when no tokens remain or the keyword is unknown.
		if (parameters.Count == 0)
			return null;

		string prefix = parameters[0].ToLower();
		parameters.RemoveAt(0);

		switch (prefix)
		{
			case "boardposition":
			case "boardpos":
			case "bp":
				return ReadBoardPosition(parameters);
			case "boardfloatposition":
			case "boardfloatpos":
			case "bfp":
				return ReadBoardFloatPosition(parameters);
			case "pieceanchoredposition":
			case "pieceanchoredpos":
			case "pieceanchored":
			case "pieceanchorposition":
			case "pieceanchorpos":
			case "pieceanchor":
			case "pa":
				return ReadPieceAnchoredPosition(parameters);
			default:
				return null;
		}
	}

	private ITransformPositionProvider ReadBoardPosition(List<string> parameters)
	{
		// Uses Convert.ToInt32, so unlike ReadPos the coordinates can have several digits.
		return new ReferencePiecePosition(new PiecePosition(Convert.ToInt32(parameters[0]), Convert.ToInt32(parameters[1])));
	}

	private ITransformPositionProvider ReadBoardFloatPosition(List<string> parameters)
	{
		return new FloatReferencePiecePosition(
			ReadFloat(parameters[0]), ReadFloat(parameters[1]));
	}

	private ITransformPositionProvider ReadPieceAnchoredPosition(List<string> parameters)
	{
		return new PieceAnchoredPosition(parameters[0]);
	}

	private float ReadFloat(string s)
	{
		// Digits before the first ',' or '.' build the integer part and later digits add tenths,
		// hundredths and so on; other characters are skipped. E.g. "1.25" gives 1, then 1 + 0.2 +
		// 0.05 = 1.25.
		float result = 0f;
		int pos = 0;
		while (pos < s.Length && s[pos] != ',' && s[pos] != '.')
		{
			if (s[pos] >= '0' && s[pos] <= '9')
			{
				result *= 10f;
				result += (s[pos] - '0');
			}
			pos++;
		}
		float div = 0.1f;
		while (pos < s.Length)
		{
			if (s[pos] >= '0' && s[pos] <= '9')
			{
				result += (s[pos] - '0') * div;
				div *= 0.1f;
			}
			pos++;
		}
		// The sign is applied only if '-' is the very first character.
		return (s.Length > 0 && s[0] == '-') ? -result : result;
	}

	/// <summary>
	/// Reads the prefab action from string list.
	/// </summary>
	private ILevelAction ReadActionPrefab(List<string> parameters)
	{
		string prefab = parameters[0];
		parameters.RemoveAt(0);
		return new PrefabAction(prefab, ReadPositionProvider(parameters));
	}


	/// <summary>
	/// Reads the scene event action from string list.
	/// </summary>
	private ILevelAction ReadActionSceneEvent(List<string> parameters)
	{
		if (parameters.Count == 0)
			return null;
		// Only the "exit" subcommand is recognized.
		string prefix = parameters[0].ToLower();
		parameters.RemoveAt(0);
		switch (prefix)
		{
			case "exit":
				return ReadExitManipulationEvent(parameters);
			default:
				return null;
		}
	}


	/// <summary>
	/// Reads the exit manipulation event from string list.
	/// </summary>
	private ILevelAction ReadExitManipulationEvent(List<string> parameters)
	{
		// Needs an integer token followed by a string token.
		if (parameters.Count < 2)
			return null;

		return new LevelExitAction(Convert.ToInt32(parameters[0]), parameters[1]);
	}
}
