using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class WorldNode : MonoBehaviour, IWorldNode
{
	// PUBLIC ---------------------------------------------------------------------
	// Possible data this node can carry, only main components, NOT instances.
	[SerializeField]
	private LevelInstance _level;
	[SerializeField]
	private WorldInstance _world;
	[SerializeField]
	private ShopInstance _shop;
	[SerializeField]
	private TavernInstance _tavern;
	[SerializeField]
	private ValhallaBalance _valhalla;

	// World Map paths managment.
	[SerializeField]
	private List<WorldPath> _paths = new List<WorldPath>();

	// Message when clearing the node.
	[SerializeField]
	private string _dialogMessage;

	// Block the node if it is a demonstration.
	[SerializeField]
	private bool _demoBlock;

	// Whether to show a confirmation check when node is cleared.
	[SerializeField]
	private bool _isConfirmation;

	// Returns whether the node is blocked in the demonstration.
	public bool DemoBlock
	{
		get
		{
			return _demoBlock;
		}
	}
	// Returns the message code related to this node.
	public string DialogMessageCode
	{
		get
		{
			return _dialogMessage;
		}
	}
	// Returns whether the node reproduces a pop up on clear.
	public bool HasDialog
	{
		get
		{
			return _dialogMessage != null && _dialogMessage != string.Empty;
		}
	}
	public bool IsConfirmation
	{
		get
		{
			return _isConfirmation;
		}
	}

	// Returns whether this node has something to carry inside or if it is a random node.
	public bool HasData
	{
		get
		{
			return _level != null || _world != null || _shop != null || _tavern != null || _valhalla != null;
		}
	}

	// Returns the code name of this node.
	public string CodeName
	{
		get
		{
			if(Data is LevelInstance)
			{
				return (Data as LevelInstance).name;
			}
			return name;
		}
	}

	// Returns the code name of this node but with quotes.
	public string CodeNameQuoted
	{
		get
		{
			return "<\">" + CodeName + "<\">";
		}
	}

	// Returns the parent world of this node.
	public WorldInstance ParentWorld
	{
		get
		{
			if(_parentWorld == null && transform != null)
			{
				for(var w = transform.parent; w != null && _parentWorld == null; w = w.parent)
				{
					_parentWorld = w.gameObject.GetComponent<WorldInstance>();
				}
			}
			return _parentWorld;
		}
	}

	// Returns the incomings paths of this node.
	public List<WorldPath> IncomingPaths
	{
		get
		{
			if(_incomingPaths == null || !Application.isPlaying)
			{
				var world = ParentWorld;
				_incomingPaths = world != null ? world.Incoming(this) : new List<WorldPath>();
				_parentWorld = GetComponentInParent<WorldInstance>();
			}
			return _incomingPaths;
		}
	}

	// Returns whether this node is a level or not.
	public bool IsLevel
	{
		get
		{
			return Data is LevelInstance;
		}
	}

	// Returns the level's save name.
	public string SaveName
	{
		get
		{
			if(Data is LevelInstance)
			{
				return name + "_" + (Data as LevelInstance).name;
			}
			return name;
		}
	}

	// Returns the visibility of this world node.
	public bool IsVisible
	{
		get
		{
			var party		= PartyManager.Party;
			var progression	= party.Progression;
			var paths		= IncomingPaths;
			var ship		= party.Ship;
			var detector	= ship.Contains(ShipUpgradeFactory.MysteryDetector);
			var superDetec	= ship.Contains(ShipUpgradeFactory.SuperMysteryDetector);
			for(int i = 0; i < paths.Count; ++i)
			{
				var path		= paths[i];
				var incoming	= path.Origin;
				if(path.PathType == EPathType.HIDDEN && !detector)
				{
					continue;
				}
				if(path.PathType == EPathType.SUPER_HIDDEN && !superDetec)
				{
					continue;
				}
				return true;
			}
			return paths.Count <= 0;
		}
	}

	// Returns whether the node is buyable or not.
	public bool CanBuy
	{
		get
		{
			var party		= PartyManager.Party;
			var progression	= party.Progression;
			var incomings	= IncomingPaths;

			for(int i = 0; i < incomings.Count; ++i)
			{
				var path		= incomings[i];
				var incoming	= path.Origin;

				if(progression.Cleared(incoming) && progression.CanReach(incoming))
				{
					return true;
				}
			}
			return false;
		}
	}

	// Returns if this is the initial node of the parent world.
	public bool IsInitial
	{
		get
		{
			var parentWorld = ParentWorld;
			return parentWorld == null ? true : (this == parentWorld.InitialNode);
		}
	}

	// Returns if the cost of this node is free.
	public bool IsFree
	{
		get
		{
			for(int i = 0; i < _costs.Count; ++i)
			{
				var cost = _costs[i];
				if(cost.Value > 0)
				{
					return false;
				}
			}
			return true;
		}
	}

	// Returns fuel cost.
	public uint FuelCost
	{
		get
		{
			uint cost = 0;
			for(int i = 0; i < _costs.Count; ++i)
			{
				var nodeCost = _costs[i];
				if(nodeCost.Type == WorldNodeCost.EWorldCost.FUEL)
				{
					cost += nodeCost.Value;
				}
			}
			return cost;
		}
	}
	// Returns gold cost.
	public uint GoldCost
	{
		get
		{
			uint cost = 0;
			for(int i = 0; i < _costs.Count; ++i)
			{
				var nodeCost = _costs[i];
				if(nodeCost.Type == WorldNodeCost.EWorldCost.GOLD)
				{
					cost += nodeCost.Value;
				}
			}
			return cost;
		}
	}

	// Returns the data object.
	public object Data
	{
		get
		{
			if(_level != null)
			{
				return _level;
			}
			else if(_world != null)
			{
				return _world;
			}
			else if(_shop != null)
			{
				return _shop;
			}
			else if(_tavern != null)
			{
				return _tavern;
			}
			else if(_valhalla != null)
			{
				return _valhalla;
			}
			return null;
		}
	}

	// Marks the node as reachable or not.
	public bool CanReach
	{
		set
		{
			if(_reachCache != value)
			{
				_reachCache = value;
				var icons = GetComponentsInChildren<LevelIconController>(true);
				for(int i = 0; i < icons.Length; ++i)
				{
					icons[i].CanReach = value;
				}
			}
		}
	}

	// Marks the node as cleared or not.
	public bool Cleared
	{
		set
		{
			if(_clearedCache != value)
			{
				_clearedCache = value;
				var icons = GetComponentsInChildren<LevelIconController>(true);
				for(int i = 0; i < icons.Length; ++i)
				{
					icons[i].Cleared = value;
				}
			}
		}
	}
	
	// Marks the node as selected.
	public void Select()
	{
		var icons = GetComponentsInChildren<LevelIconController>(true);
		for(int i = 0; i < icons.Length; ++i)
		{
			icons[i].Select();
		}
	}

	// Marks the node as not selected.
	public void Unselect()
	{
		var icons = GetComponentsInChildren<LevelIconController>(true);
		for(int i = 0; i < icons.Length; ++i)
		{
			icons[i].Unselect();
		}
	}

	// Changes the icon depending on the parent world.
	private void Start()
	{
		var parent = ParentWorld;
		if(parent != null && parent.WorldNodeIcons != null)
		{
			var icons = GetComponentsInChildren<LevelIconController>(true);
			for(int i = 0; i < icons.Length; ++i)
			{
				icons[i].SetSkin(this, parent.WorldNodeIcons);
			}
		}
	}

	// IWorldNode MEMBERS -------------------------------------------------------

	public int PathCount
	{
		get
		{
			return _paths.Count;
		}
	}

	public WorldPath Path(int i)
	{
		return _paths[i];
	}

	public bool IsCleared
	{
		get
		{
			var props = PartyManager.Party.Progression;
			return props.Cleared(this);
		}
	}

	public bool IsConnected(WorldNode node)
	{
		if(node == null)
		{
			return false;
		}
		if(node == this)
		{
			return true;
		}
		for(int j = 0; j < _paths.Count; ++j)
		{
			if(node == _paths[j].Destination)
			{
				return true;
			}
		}
		return false;
	}

	// PRIVATE --------------------------------------------------------------------
	// Cache of incoming paths.
	private List<WorldPath> _incomingPaths;
	// List of costs to trigger in world screen.
	[SerializeField]
	private List<WorldNodeCost> _costs = new List<WorldNodeCost>();
	// Cache for parent world.
	private WorldInstance _parentWorld;

	// Internal reach cache.
	private bool _reachCache;
	// Internal clear cache.
	private bool _clearedCache;
}
