/*
 * Static registry of world assets loaded from Resources under Data/Worlds, together with two
 * persisted strings: the selected world code and the ship node. Worlds are indexed by lower-cased
 * code name, and CurrentWorld looks the persisted selection up in that index. SaveCurrentWorld
 * writes the same lower-cased form, which keeps the stored code and the keys in step.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

public static class WorldScreenData
{
	// Controlled instances of all worlds.
	private static List<WorldInstance> _worlds;
	/// <summary>
	/// Keyed by lower-cased code name; if two worlds share a code, the later one in the list
	/// replaces the earlier.
	/// </summary>
	private static Dictionary<string, WorldInstance> _dict;

	private static readonly string DEAFULT_PATH	= StarVikingsFileInfo.PERSISTENT_PATH 	+ "WorldData/";
	private static readonly string SELECTED_WORLD	= DEAFULT_PATH 						+ "CurrentWorld.svd";
	private static readonly string SHIP_NODE		= DEAFULT_PATH 						+ "ShipNode.svd";

	private static Persistent<string> _selected	= Persistent<string>.At(SELECTED_WORLD);
	private static Persistent<string> _shipNode	= Persistent<string>.At(SHIP_NODE);

	public static IValueCapsule<string> SelectedWorld	{ get { return _selected;}}
	public static IValueCapsule<string> ShipNode		{ get { return _shipNode;}}

	public static void Clear()
	{
		// After this, CurrentWorld returns null until a world is saved again.
		_shipNode.Set	= null;
		_selected.Set	= null;
	}

	// Returns a list of all worlds.
	public static List<WorldInstance> AllWorlds
	{
		get
		{
			// Loaded once; worlds added to Resources later are not picked up.
			if(_worlds == null)
			{
				_worlds = new List<WorldInstance>();
				_worlds.AddRange(Resources.LoadAll<WorldInstance>("Data/Worlds"));
			}
			return _worlds;
		}
	}

	// Returns a standardized variant for input code.
	private static string TurnCodeStandard(string rawCode)
	{
		return rawCode.ToLower();
	}

	// Returns a dictionary of all worlds.
	public static Dictionary<string, WorldInstance> Dict
	{
		get
		{
			if(_dict == null)
			{
				_dict = new Dictionary<string, WorldInstance>();

				var worlds = AllWorlds;
				for(int i = 0; i < worlds.Count; ++i)
				{
					var world = worlds[i];
					string code = TurnCodeStandard(world.CodeName);
					_dict[code] = world;
				}
			}
			return _dict;
		}
	}

	// Current active world.
	public static WorldInstance CurrentWorld
	{
		get
		{
			var dict = Dict;
			string selected = SelectedWorld.Get;
			if(selected == null)
			{
				return null;
			}
			WorldInstance world;
			// Leaves world null when the stored code matches no loaded world.
			dict.TryGetValue(selected, out world);
			return world;
		}
	}

	// Save current world for persistence;
	public static void SaveCurrentWorld(WorldInstance world)
	{
		_selected.Set = world != null ? TurnCodeStandard(world.CodeName) : null;
	}
}
