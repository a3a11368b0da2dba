/*
 * Maps a logic piece to the prefab that draws it and creates that prefab on the board. GetView
 * sends the piece to a nested manager for its category. That manager tests the runtime type and
 * loads the matching prefab from Resources on first use, caching it in a serialized field that can
 * also be filled in the inspector. When no manager finds a prefab, an empty-piece prefab is used
 * instead. CreateView then places the instance at the guide's cell position and scales it for its
 * lane.
 */
using System;
using UnityEngine;

[Serializable]
public class PieceManager
{
	/// <summary>
	/// Root folder under Resources that GetPiece puts in front of every name, so "Vikings/Shooter"
	/// loads "Pieces/Vikings/Shooter".
	/// </summary>
	private const string PIECES_PATH = "Pieces/";
	
	[SerializeField]
	private GameObject m_emptyPiece;
	
	[SerializeField]
	private VikingPieceManager m_vikings = new VikingPieceManager();
	
	[SerializeField]
	private MonsterPieceManager m_monsters = new MonsterPieceManager();
	
	[SerializeField]
	private TrapPieceManager m_traps = new TrapPieceManager();
	
	[SerializeField]
	private ObjectsPieceManager m_objects = new ObjectsPieceManager();
	
	/// <summary>
	/// Loads lazily: a non-null cache is returned as it is; otherwise the prefab is loaded and
	/// written back through ref, so later calls skip Resources.Load. A failed load leaves the cache
	/// null, and the load is tried again on the next call.
	/// </summary>
	public static GameObject GetPiece( string name, ref GameObject cache )
	{
		if( cache == null )
			cache = Resources.Load( PIECES_PATH + name ) as GameObject;
		
		return cache;
	}
	
	/// <summary>
	/// Categories are checked in the order viking, monster, trap, then everything else, so a piece
	/// flagged as more than one category is handled by the first check that matches.
	/// </summary>
	public GameObject GetView( IPiece piece )
	{
		GameObject rv = null;
		
		if( piece.IsViking )
			rv = m_vikings.GetView( piece as LogicVikingPiece );
		else if( piece.IsMonster )
			rv = m_monsters.GetView( piece as LogicBaseEnemy );
		else if( piece.IsTrap )
			rv = m_traps.GetView( piece as LogicTrapPiece );
		else
			rv = m_objects.GetView( piece );
		
		// Fallback for pieces that no manager recognises. The empty-piece prefab is loaded once by
		// its full path and kept in m_emptyPiece.
		if( rv == null )
		{
			if( m_emptyPiece == null )
				m_emptyPiece = Resources.Load<GameObject>( "Pieces/EmptyPiece" );
			
			rv = m_emptyPiece;
		}
		
		return rv;
	}
	
	/// <summary>
	/// Needs GameScenarioManager.Current to supply a guide, and the prefab must carry a PieceView
	/// component, because the component is used straight away.
	/// </summary>
	public PieceView CreateView( IPiece piece, Transform parent )
	{
		IBoardGuideLines guide = GameScenarioManager.Current.Guide;
		GameObject prefab = GetView( piece );
		
		Vector3 pos = guide.CellPosition( piece.Position );
		GameObject obj = GameObject.Instantiate( prefab, pos, Quaternion.identity ) as GameObject;
		PieceView rv = obj.GetComponent<PieceView>();
		
		rv.LogicPiece = piece;
		rv.transform.parent = parent;
		// The starting scale comes from the lane of the piece's row (Y); after that, the guide
		// gets the view to apply its own lane scaling.
		rv.transform.localScale = Vector3.one * guide.GetLaneScale( piece.Position.Y );
		
		guide.SetLaneScale( rv );
		
		return rv;
	}
	
	/// <summary>
	/// Each category manager keeps one serialized prefab slot per piece type, used as the cache for
	/// GetPiece.
	/// </summary>
	[Serializable]
	private class VikingPieceManager
	{
		[SerializeField]
		private GameObject m_shooter;
		
		[SerializeField]
		private GameObject m_sneaky;
		
		[SerializeField]
		private GameObject m_tank;
		
		[SerializeField]
		private GameObject _sniper;
		
		[SerializeField]
		private GameObject _mechanic;
		
		[SerializeField]
		private GameObject _berzerker;

		public GameObject GetView( LogicVikingPiece viking )
		{
			// Discover viking type...
			GameObject rv = null;
			const string path = "Vikings/";
			
			// A viking of an unlisted type falls through with rv null. It then skips
			// customization, and the caller falls back to the empty piece.
			if( viking is CLogicVikingShooterPiece )
				rv = PieceManager.GetPiece( path + "Shooter", ref m_shooter );
			else if( viking is CLogicVikingSneakyPiece )
				rv = PieceManager.GetPiece( path + "Sneaky", ref m_sneaky );
			else if( viking is CLogicVikingTankPiece )
				rv = PieceManager.GetPiece( path + "Tank", ref m_tank );
			else if( viking is LogicVikingSniperPiece )
				rv = PieceManager.GetPiece( path + "Sniper", ref _sniper );
			else if( viking is LogicVikingMechanicPiece )
				rv = PieceManager.GetPiece( path + "Mechanic", ref _mechanic );
			else if( viking is LogicVikingBerzerkerPiece )
				rv = PieceManager.GetPiece( path + "Berzerker", ref _berzerker );
			
			// Set viking preferences...
			if( rv != null )
			{
				// The customizer found here belongs to the cached prefab, not to a placed
				// instance, and SetData is called on it each time a viking view is requested.
				NewVikingCustomization customizer = rv.GetComponentInChildren<NewVikingCustomization>();
				
				if( customizer )
				{
					customizer.SetData( viking.VikingData );
				}
			}

			
			return rv;
		}
	}
	
	[Serializable]
	private class MonsterPieceManager
	{
		[SerializeField]
		private GameObject m_dummy;

		[SerializeField]
		private GameObject _ambassador;
		
		[SerializeField]
		private GameObject m_meleeSnail;
		
		[SerializeField]
		private GameObject m_armoredMeleeSnail;
		
		[SerializeField]
		private GameObject m_vulcan;
		
		[SerializeField]
		private GameObject m_armoredVulcan;
		
		[SerializeField]
		private GameObject m_putrid;
		
		[SerializeField]
		private GameObject m_templeSnail;
		
		[SerializeField]
		private GameObject _templeSnailArmored;
		
		[SerializeField]
		private GameObject m_moonSnail;
		
		[SerializeField]
		private GameObject _moonSnailArmored;

		[SerializeField]
		private GameObject _cursedChestArmored;
		
		[SerializeField]
		private GameObject m_spider;
		
		[SerializeField]
		private GameObject m_toxicSpider;

		[SerializeField]
		private GameObject m_treasureSnail;

		[SerializeField]
		private GameObject m_eldaLix;

		[SerializeField]
		private GameObject m_evilSnail;
		[SerializeField]
		private GameObject m_lavaSnail;
		[SerializeField]
		private GameObject m_fatSnail;
		[SerializeField]
		private GameObject _evilSnailArmored;
		[SerializeField]
		private GameObject _lavaSnailArmored;

		[SerializeField]
		private GameObject _pirateAmbassador;
		
		[SerializeField]
		private GameObject _pirateMeleeSnail;
		
		[SerializeField]
		private GameObject _pirateVulcan;

		[SerializeField]
		private GameObject _piratePutrid;

		[SerializeField] private GameObject _beast;
		[SerializeField] private GameObject _uberBeast;

		/// <summary>
		/// A VipMonster component comes before the type lookup: if VipMonsterManager has a view for
		/// its ID, that view is returned. Without one, the lookup by type continues.
		/// </summary>
		public GameObject GetView( LogicBaseEnemy enemy )
		{
			var vip = enemy.Components.Get<VipMonster>();

			if( vip != null )
			{
				int vipMonsterId = vip.ID;
				
				var vipView = VipMonsterManager.GetView( vipMonsterId );
				
				if( vipView != null )
				{
					return vipView;
				}
			}

			const string path = "Monsters/";
			
			// The first matching type test wins, so a class that derives from another listed class
			// must be tested before it, or it gets the base class's prefab.
			if( enemy is LogicMeleeSnailPiece )
				return PieceManager.GetPiece( path + "MeleeSnail", ref m_meleeSnail );
			else if( enemy is LogicMeleeSnailArmoredPiece )
				return PieceManager.GetPiece( path + "MeleeSnailArmored", ref m_armoredMeleeSnail );
			else if( enemy is LogicVulcanPiece )
				return PieceManager.GetPiece( path + "Vulcan", ref m_vulcan );
			else if( enemy is LogicVulcanArmoredPiece )
				return PieceManager.GetPiece( path + "VulcanArmored", ref m_armoredVulcan );
			else if( enemy is LogicPutridPiece )
				return PieceManager.GetPiece( path + "Putrid", ref m_putrid );
			else if( enemy is LogicDummyPiece )
				return PieceManager.GetPiece( path + "Dummy", ref m_dummy );
			else if( enemy is LogicAmbassadorPiece )
				return PieceManager.GetPiece( path + "Ambassador", ref _ambassador );
			else if( enemy is LogicArmoredTempleSnailPiece )
				return PieceManager.GetPiece( path + "TempleSnailArmored", ref _templeSnailArmored );
			else if( enemy is LogicTempleSnailPiece )
				return PieceManager.GetPiece( path + "TempleSnail", ref m_templeSnail );
			else if( enemy is LogicArmoredMoonSnailPiece )
				return PieceManager.GetPiece( path + "MoonSnailArmored", ref _moonSnailArmored );
			else if( enemy is LogicMoonSnailPiece )
				return PieceManager.GetPiece( path + "MoonSnail", ref m_moonSnail );
			else if( enemy is LogicSpiderPiece )
				return PieceManager.GetPiece( path + "Spider", ref m_spider );
			else if( enemy is LogicToxicSpiderPiece )
				return PieceManager.GetPiece( path + "ToxicSpider", ref m_toxicSpider );
			else if( enemy is LogicTreasureSnailPiece )
				return PieceManager.GetPiece( path + "TreasureSnail", ref m_treasureSnail );
			else if( enemy is LogicEldaLixPiece )
				return PieceManager.GetPiece( path + "EldaLix", ref m_eldaLix );
			else if( enemy is LogicEvilSnailPiece )
				return PieceManager.GetPiece( path + "EvilSnail", ref m_evilSnail );
			else if( enemy is LogicLavaSnailPiece )
				return PieceManager.GetPiece( path + "LavaSnail", ref m_lavaSnail );
			else if( enemy is LogicArmoredEvilSnailPiece )
				return PieceManager.GetPiece( path + "EvilSnailArmored", ref _evilSnailArmored );
			else if( enemy is LogicArmoredLavaSnailPiece )
				return PieceManager.GetPiece( path + "LavaSnailArmored", ref _lavaSnailArmored );
			else if( enemy is LogicFatSnailPiece )
				return PieceManager.GetPiece( path + "FatSnail", ref m_fatSnail );
			else if( enemy is LogicCursedChestPiece )
				return PieceManager.GetPiece( path + "CursedChest", ref _cursedChestArmored );
			else if( enemy is LogicPirateAmbassadorPiece )
				return PieceManager.GetPiece( path + "PirateAmbassador", ref _pirateAmbassador );
			else if( enemy is LogicPirateMeleeSnailPiece )
				return PieceManager.GetPiece( path + "PirateMeleeSnail", ref _pirateMeleeSnail );
			else if( enemy is LogicPirateVulcanPiece )
				return PieceManager.GetPiece( path + "PirateVulcan", ref _pirateVulcan );
			else if( enemy is LogicPiratePutridPiece )
				return PieceManager.GetPiece( path + "PiratePutrid", ref _piratePutrid );
			else if( enemy is LogicBeastSnailPiece )
				return PieceManager.GetPiece( path + "Beast", ref _beast );
				
			// Unmatched enemy types return null, so PieceManager.GetView uses the empty piece
			// instead.
			return null;
		}
	}
	
	[Serializable]
	private class TrapPieceManager
	{
		[SerializeField]
		private GameObject m_woodenTrap;
		
		[SerializeField]
		private GameObject m_stoneTrap;
		
		[SerializeField]
		private GameObject m_fireTrap;

		/// <summary>
		/// Only wooden, stone and fire traps have prefabs; any other trap returns null.
		/// </summary>
		public GameObject GetView( LogicTrapPiece trap )
		{
			const string path = "Traps/";
			
			if( trap is LogicWoodenTrapPiece )
				return PieceManager.GetPiece( path + "WoodenTrap", ref m_woodenTrap );
			else if( trap is LogicStoneTrapPiece )
				return PieceManager.GetPiece( path + "StoneTrap", ref m_stoneTrap );
			else if( trap is LogicFireTrapPiece )
				return PieceManager.GetPiece( path + "FireTrap", ref m_fireTrap );
				
			return null;
		}
	}
	
	[Serializable]
	private class ObjectsPieceManager
	{
		[SerializeField] private GameObject _defaultChest;
		[SerializeField] private GameObject _defaultGoldFlower;
		[SerializeField] private GameObject _defaultGoldBush;
		
		[SerializeField]
		private GameObject m_door;
		
		[SerializeField]
		private GameObject m_lever;

		/// <summary>
		/// Chests and gold first ask their balance collection's view provider, and only fall back
		/// to prefabs under Pieces/ when the provider returns null.
		/// </summary>
		public GameObject GetView( IPiece piece )
		{
			if( piece.IsChest )
			{
				CLogicChestPiece cp = piece as CLogicChestPiece;
				// Treats any piece flagged IsChest as a CLogicChestPiece, and uses its ID to pick
				// a chest view.
				GameObject vp = ChestBalanceCollection.DefaultViewProvider.GetChestView( cp.ID );

				if( vp != null )
				{
					return vp;
				}

				return PieceManager.GetPiece( "Chest", ref _defaultChest );
			}
			else if( piece.IsGold )
			{
				GameObject view = GoldBalanceCollection.DefaultViewProvider.GetView( piece );

				if( view != null )
				{
					return view;
				}

				// Logs a warning before the fallback. A gold piece that is neither a flower nor a
				// bush then reaches the final null.
				Debug.LogWarning( "Cant find gold piece view! Default fallback" );

				if( piece is LogicGoldFlowerPiece )
				{
					return PieceManager.GetPiece( "GoldContainer/GoldFlower", ref _defaultGoldFlower );
				}

				if( piece is LogicGoldBushPiece )
				{
					return PieceManager.GetPiece( "GoldContainer/GoldBush", ref _defaultGoldBush );
				}
			}
			else
			{
				// For objects that are neither chest nor gold, only doors and levers have prefabs.
				if( piece is LogicDoorPiece )
					return PieceManager.GetPiece( "Door", ref m_door );
				else if( piece is LogicLeverPiece )
					return PieceManager.GetPiece( "Lever", ref m_lever );
			}

			return null;
		}
	}
}
