/*
 * Models one collectible hat as a type, a rank that never goes below zero, its own GUID and the
 * GUID of the viking wearing it. Each bonus property returns a rank-derived value when the type
 * matches and zero otherwise. getBonusValueStr and getSecondaryBonusValueStr turn those values
 * into the arguments of the Description text code. Static factories build hats of random type,
 * either uniformly from the tier arrays or by passing tier-weighted lists to Weighted.Random.
 * Combination merges three equal-rank hats into one of the next rank, and Default and None hand
 * out single shared instances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class Hat
    : IHat
{    
    /// <summary>
    /// Relative weights stored in RANK_1, RANK_2 and ALL_RANKS; a common entry carries three times
    /// the weight of a rare one.
    /// </summary>
    private const float COMMOM_WEIGHT = 3.0f;
    private const float UNCOMMOM_WEIGHT = 2.0f;
    private const float RARE_WEIGHT = 1.0f;
    
    /// <summary>
    /// Indexed by the enum's integer value (ID); ViewID returns -1 for any ID outside 0..15.
    /// HatViewCollection subtracts one from the result, so entries 0 and -1 select no prefab from
    /// its list.
    /// </summary>
    private static readonly int[] VIEW_ID = new int[] {0, -1, 2, 5, 11, 13, 3, 4, 1, 12
        , 14, 8, 6, 9, 7, 10 };
    
    /// <summary>
    /// Tier arrays for the uniform pickers; ALL_TYPES is exactly commons, uncommons and rares
    /// concatenated in the same order.
    /// </summary>
    public static readonly EHatType[] COMMOM_HATS = new EHatType[] { EHatType.BACOSMIC, EHatType.FORTUNE
        , EHatType.AEGIR, EHatType.COURAGE, EHatType.VOR };
    
    public static readonly EHatType[] UNCOMMOM_HATS = new EHatType[] { EHatType.FREY, EHatType.IRON
        , EHatType.NI, EHatType.CHEF, EHatType.MJOLNIR };
    
    public static readonly EHatType[] RARE_HATS = new EHatType[] { EHatType.BUFFALO, EHatType.POWER
        , EHatType.RAGNAROK, EHatType.LOKI };
    
    public static readonly EHatType[] ALL_TYPES = new EHatType[] { EHatType.BACOSMIC, EHatType.FORTUNE
        , EHatType.AEGIR, EHatType.COURAGE, EHatType.VOR, EHatType.FREY, EHatType.IRON
        , EHatType.NI, EHatType.CHEF, EHatType.MJOLNIR, EHatType.BUFFALO, EHatType.POWER
        , EHatType.RAGNAROK, EHatType.LOKI };

	/// <summary>
	/// Candidates for Random(1): only the five common types.
	/// </summary>
	private static readonly List<Weighted<EHatType>> RANK_1 = new List<Weighted<EHatType>>()
		{ new Weighted<EHatType>(EHatType.BACOSMIC, COMMOM_WEIGHT)
		, new Weighted<EHatType>(EHatType.FORTUNE, COMMOM_WEIGHT)
		, new Weighted<EHatType>(EHatType.AEGIR, COMMOM_WEIGHT)
		, new Weighted<EHatType>(EHatType.COURAGE, COMMOM_WEIGHT)
		, new Weighted<EHatType>(EHatType.VOR, COMMOM_WEIGHT) };

	/// <summary>
	/// Candidates for Random(2): commons plus uncommons, with no rare type.
	/// </summary>
	private static readonly List<Weighted<EHatType>> RANK_2 = new List<Weighted<EHatType>>()
		{ new Weighted<EHatType>(EHatType.BACOSMIC, COMMOM_WEIGHT)
		, new Weighted<EHatType>(EHatType.FORTUNE, COMMOM_WEIGHT)
		, new Weighted<EHatType>(EHatType.AEGIR, COMMOM_WEIGHT)
		, new Weighted<EHatType>(EHatType.COURAGE, COMMOM_WEIGHT)
		, new Weighted<EHatType>(EHatType.VOR, COMMOM_WEIGHT)
		, new Weighted<EHatType>(EHatType.FREY, UNCOMMOM_WEIGHT)
		, new Weighted<EHatType>(EHatType.IRON, UNCOMMOM_WEIGHT)
		, new Weighted<EHatType>(EHatType.NI, UNCOMMOM_WEIGHT)
		, new Weighted<EHatType>(EHatType.CHEF, UNCOMMOM_WEIGHT)
		, new Weighted<EHatType>(EHatType.MJOLNIR, UNCOMMOM_WEIGHT) };

	/// <summary>
	/// Candidates for any rank other than 1 or 2, including 0, negatives and 3 or more: all
	/// fourteen types.
	/// </summary>
	private static readonly List<Weighted<EHatType>> ALL_RANKS = new List<Weighted<EHatType>>()
		{ new Weighted<EHatType>(EHatType.BACOSMIC, COMMOM_WEIGHT)
		, new Weighted<EHatType>(EHatType.FORTUNE, COMMOM_WEIGHT)
		, new Weighted<EHatType>(EHatType.AEGIR, COMMOM_WEIGHT)
		, new Weighted<EHatType>(EHatType.COURAGE, COMMOM_WEIGHT)
		, new Weighted<EHatType>(EHatType.VOR, COMMOM_WEIGHT)
		, new Weighted<EHatType>(EHatType.FREY, UNCOMMOM_WEIGHT)
		, new Weighted<EHatType>(EHatType.IRON, UNCOMMOM_WEIGHT)
		, new Weighted<EHatType>(EHatType.NI, UNCOMMOM_WEIGHT)
		, new Weighted<EHatType>(EHatType.CHEF, UNCOMMOM_WEIGHT)
		, new Weighted<EHatType>(EHatType.MJOLNIR, UNCOMMOM_WEIGHT)
		, new Weighted<EHatType>(EHatType.BUFFALO, RARE_WEIGHT)
		, new Weighted<EHatType>(EHatType.POWER, RARE_WEIGHT)
		, new Weighted<EHatType>(EHatType.RAGNAROK, RARE_WEIGHT)
		, new Weighted<EHatType>(EHatType.LOKI, RARE_WEIGHT) };
    /// <summary>
    /// Returned by Default and None, so any change to their fields is seen by every holder;
    /// HatManager.Add and Set skip these two types, so they are never stored or given an owner.
    /// </summary>
    private static readonly Hat DEFAULT = new Hat(EHatType.DEFAULT, 0);
    private static readonly Hat NONE = new Hat(EHatType.NONE, 0);
    
    private EHatType _type;
    /// <summary>
    /// The initializer of 1 only matters for the parameterless constructor; the other constructor
    /// and the Rank setter clamp to zero or more.
    /// </summary>
    private int _rank = 1;

    /// <summary>
    /// Sets only a fresh GUID, leaving Type at the enum's default value, Rank at 1 and Onwner at
    /// Guid.Empty.
    /// </summary>
    private Hat()
    {
        GUID = Guid.NewGuid();
    }

    private Hat(EHatType type, int rank = 0)
    {
        Type = type;
        GUID = Guid.NewGuid();
        Onwner = Guid.Empty;
        Rank = Mathf.Max(rank, 0);
    }
    
    /// <summary>
    /// Ranks 0 and 1 both yield 0, so bonuses built on this start growing from rank 2.
    /// </summary>
    private int RankMinusOne
    {
        get
        {
            return Mathf.Max(_rank - 1, 0);
        }
    }

	public int LifeBonus
	{
		get 
		{
			if (_type == EHatType.BACOSMIC) return _rank;
			return 0;
		}
	}

	public int EnergyBonus
	{
		get
		{
			if (_type == EHatType.MJOLNIR) return RankMinusOne;
			return 0;
		}
    }

    public int AttackBonus
    {
        get
        {
            if (_type == EHatType.BUFFALO) return RankMinusOne;
            return 0;
        }
    }

    public int SkillDamageBonus
    {
        get
        {
            if (_type == EHatType.VOR) return _rank;
            // LOKI gets skill damage only from rank 4, because of integer division: rank 3 → 0,
            // rank 4 → 1, rank 6 → 2.
            if (_type == EHatType.LOKI) return Mathf.Max(_rank - 2, 0)/2;
            return 0;
        }
    }

    public int CounterHitDamage
    {
        get
        {
            if (_type == EHatType.IRON) return _rank + 1;
            return 0;
        }
    }

    public int AegirChance
    {
        get
        {
            if (_type == EHatType.AEGIR)
            {
				// Below rank 6 the chance grows by 10 per rank (rank 3 → 50, rank 5 → 70). From
				// rank 6 it grows by 5 (rank 6 → 75) and is capped at 90 from rank 9 on.
				if (_rank > 5) 	return Mathf.Min(45 + (_rank * 5), 90);
				return 20 + (_rank * 10);
            }
            return 0;
        }
    }

    public int AegirDamage
    {
        get
        {
			if (_type == EHatType.AEGIR) return _rank + 1;
            return 0;
        }
    }

    public int AttackBonusAfterKill
    {
        get
        {
            if (_type == EHatType.RAGNAROK) return _rank + 1;
            return 0;
        }
    }

    public float XpBonus
    {
        get
        {
            // Stored as a fraction: rank 2 gives 1.0, which getBonusValueStr shows as 100 after
            // scaling by 100 and truncating to int.
            if (_type == EHatType.COURAGE) return _rank * 0.5f;
            return 0f;
        }
    }

    public float GoldBonus
    {
        get
        {
            if (_type == EHatType.FORTUNE) return _rank * 0.3f;
            return 0f;
        }
    }

    public float FuelBonus
    {
        get
        {
            if (_type == EHatType.FREY) return RankMinusOne * 0.2f;
            return 0f;
        }
    }

    public int SkillTriggerBonus
    {
        get
        {
            if (_type == EHatType.POWER) return RankMinusOne * 5;
            return 0;
        }
    }

    public int PartyLifeBonus
    {
        get
        {
			if (_type == EHatType.NI) return RankMinusOne;
            return 0;
        }
    }

    public int PartyHealChanceOnKill
    {
        get
        {
            if (_type == EHatType.CHEF) return _rank * 5;
            return 0;
        }
    }

    public int PartyAttackBonus
    {
        get
        {
            // Integer division halves the rank-minus-one value: rank 2 → 0, rank 3 → 1, rank 5 →
            // 2.
            if (_type == EHatType.LOKI) return RankMinusOne / 2;
            return 0;
        }
    }

    /// <summary>
    /// The raw enum value; ViewID uses it as the index into VIEW_ID.
    /// </summary>
    public int ID
    {
        get
        {
            return (int)_type;
        }
    }

    public int ViewID
    {
        get
        {
            int id = this.ID;
            if (id < VIEW_ID.Length && id >= 0)  return VIEW_ID[id];
            return -1;
        }
    }

	public Guid GUID { get; set; }

	public int Rank 
	{
		get
		{
			return _rank;
		}
		set
		{
			_rank = Mathf.Max(value, 0);
		}
	}
    
    public EHatType Type
    {
        get
        {
            return _type;
        }
        set
        {
            _type = value;
        }
    }

    public static Hat CreateNew(EHatType type, int rank)
    {
		return new Hat(type, rank);
    }
    
    /// <summary>
    /// Guid.Empty while unworn; HatManager matches this against viking GUIDs to find each viking's
    /// hat.
    /// </summary>
    public Guid Onwner { get; set; }
    
	/// <summary>
	/// K10Random.Less must return an index in [0, list.Length) or the array access throws, so an
	/// empty array cannot be used.
	/// </summary>
	static EHatType Random(EHatType[] list) 
    {
        return list[K10Random.Less(list.Length)];
    }
    
    static private EHatType RandomCommonType 
    {
		get
		{
			return Random(COMMOM_HATS);
		}
    }
    
    static private EHatType RandomUncommomType 
    {
		get
		{
			return Random(UNCOMMOM_HATS);
		}
    }
    
    static private  EHatType RandomRareType 
    {
		get
		{
			return Random(RARE_HATS);
		}
    }
    
    /// <summary>
    /// Uniform over all fourteen types at rank 1, so unlike Random(1) it can return uncommon and
    /// rare types.
    /// </summary>
    static public Hat RandomHat
    {
		get
		{
			return new Hat(Random(ALL_TYPES), 1);
		}
    }
    
    /// <summary>
    /// The tier factories fix the rank by tier: common 1, uncommon 2, rare 3.
    /// </summary>
    static public Hat RandomCommon
    {
		get
		{
			return new Hat(RandomCommonType, 1);
		}
    }
    
    static public Hat RandomUncommom
    {
		get
		{
			return new Hat(RandomUncommomType, 2);
		}
    }
    
    static public Hat RandomRare
    {
		get
		{
			return new Hat(RandomRareType, 3);
		}
    }
    
    /// <summary>
    /// Returns the same instance on every call.
    /// </summary>
    static public Hat Default
    {
        get
        {
            return DEFAULT;
        }
    }
    
    static public Hat None
    {
        get
        {
            return NONE;
        }
    }
    
    /// <summary>
    /// Picks the candidate list by rank and passes it to Weighted.Random, then builds the hat at
    /// the requested rank, clamped to zero or more. For example, Random(3) can yield any of the
    /// fourteen types at rank 3.
    /// </summary>
    static public Hat Random(int rank) 
    {
        var type = EHatType.DEFAULT;
		if (rank == 1) type = Weighted<EHatType>.Random(RANK_1);
		else if (rank == 2) type = Weighted<EHatType>.Random(RANK_2);
		else type = Weighted<EHatType>.Random(ALL_RANKS);

		return new Hat(type, rank);
    }
    
    /// <summary>
    /// Grows by 3 per rank above 1: rank 1 → 1, rank 2 → 4, rank 3 → 7.
    /// </summary>
    public int RecycleFuelValue
    {
        get
        {
			return 1 + 3*(Rank - 1);
        }
    }
    
	public int CreateFuelValue
	{
		get
		{
			return 6;
		}
	}

    /// <summary>
    /// Rejects nulls and any hat passed twice, which is a reference comparison because Hat does not
    /// overload ==. It then requires all three ranks to match, while the types may differ.
    /// </summary>
    public static bool CanCombine(Hat h1, Hat h2, Hat h3)
    {
        if (h1 == null || h2 == null || h3 == null) return false;
        if (h1 == h2 || h1 == h3 || h2 == h3) return false;
        return h1.Rank == h2.Rank && h2.Rank == h3.Rank;
    }

    /// <summary>
    /// Expects arguments already accepted by CanCombine, as HatManager.Combine ensures, so the
    /// minimum is the shared rank. Three rank-2 FORTUNE hats give a rank-3 FORTUNE; mixed types
    /// give Random(3), drawn from all fourteen types.
    /// </summary>
    public static Hat Combination(Hat h1, Hat h2, Hat h3)
    {
        var rank = Mathf.Min(h1.Rank, h2.Rank, h3.Rank);
        if (h1.Type == h2.Type && h2.Type == h3.Type)
        {
            return new Hat(h1.Type, rank + 1);
        }
        return Random(rank + 1);
    }
    
    public string Name
    {
        get
        {
            return this.Type.ToString();
        }
    }

    /// <summary>
    /// Builds a text code with two arguments; for example, an AEGIR hat at rank 2 gives
    /// AEGIR_DESCRIPTION&amp;&lt;40&gt;&amp;&lt;3&gt;.
    /// </summary>
    public string Description
    {
        get
        {
            return this.Name + string.Format("_DESCRIPTION&<{0}>&<{1}>"
                    , getBonusValueStr(), getSecondaryBonusValueStr());
        }
    }

    public bool HasRank
    {
        get
        {
            return Type != EHatType.DEFAULT && Type != EHatType.NONE;
        }
    }

    /// <summary>
    /// DEFAULT and NONE get fixed codes, and every other type gets its rank as the argument, for
    /// example HAT_RANK&amp;&lt;2&gt;.
    /// </summary>
    public string RankTextCode
    {
        get
        {
			if (Type == EHatType.DEFAULT) return "DEFAULT_HAT_RANK";
            else if (Type == EHatType.NONE) return "NONE_HAT_RANK"; 
            return string.Format("HAT_RANK&<{0}>", this.Rank);
        }
    }

    /// <summary>
    /// Gives the primary Description argument for each type. Fractional bonuses are scaled by 100
    /// and truncated, and a type without a case yields "0".
    /// </summary>
    private string getBonusValueStr()
    {
        switch (Type)
        {
            case EHatType.BACOSMIC: return LifeBonus.ToString();
            case EHatType.FORTUNE: return ((int)(GoldBonus * 100f)).ToString();
            case EHatType.AEGIR: return AegirChance.ToString();
            case EHatType.COURAGE: return ((int)(XpBonus * 100f)).ToString();
            case EHatType.VOR: return SkillDamageBonus.ToString();
            case EHatType.FREY: return ((int)(FuelBonus * 100f)).ToString();
            case EHatType.IRON: return CounterHitDamage.ToString();
            case EHatType.NI: return PartyLifeBonus.ToString();
            case EHatType.CHEF: return PartyHealChanceOnKill.ToString();
            case EHatType.MJOLNIR: return EnergyBonus.ToString();
            case EHatType.BUFFALO: return AttackBonus.ToString();
            case EHatType.POWER: return SkillTriggerBonus.ToString();
            case EHatType.RAGNAROK: return AttackBonusAfterKill.ToString();
            case EHatType.LOKI: return PartyAttackBonus.ToString();
            default:
                return "0";
        }
    }

    /// <summary>
    /// Only AEGIR and LOKI have a second value; for LOKI it is SkillDamageBonus, while its primary
    /// value is PartyAttackBonus.
    /// </summary>
    private string getSecondaryBonusValueStr()
    {
        switch (Type)
        {
            case EHatType.AEGIR: return AegirDamage.ToString();
            case EHatType.LOKI: return SkillDamageBonus.ToString();
            default:
                return "0";
        }
    }

	public override string ToString()
	{
		// The format indices are out of order: {4} is Type and {0} is ID.
		return string.Format("[Hat: Type={4}, Rank={3}, ID={0}, ViewID={1}, GUID={2}, Onwner={5}]", ID, ViewID, GUID, Rank, Type, Onwner); 
	}
}
