/*
 * Holds the data behind a viking's look and upgrade choices. VikingColors stores six serialized
 * integer indexes, compares them field by field for both equality and ordering, and offers a
 * random set and fixed starting sets. VikingUpgradeTier groups one attribute upgrade with two
 * optional ones and fills unset slots with VikingUpgrade.None. VikingUpgrade carries stat bonuses,
 * a name, a gold cost and a skill flag. Its static factories, grouped in nested per-class
 * containers, build each upgrade fresh with the caller's cost, and the two skill subclasses differ
 * only in setting the skill flag.
 */
using System;
using UnityEngine;

[Serializable]
public class VikingColors : IVikingColors, IComparable<VikingColors>
{
	/// <summary>
	/// Each field is an index, not a color value; all default to 0 and are serialized with the
	/// owning object.
	/// </summary>
	[SerializeField] int _mainColor = 0;
	[SerializeField] int _alternateColor = 0;
	[SerializeField] int _lightColor = 0;
	[SerializeField] int _skinColor = 0;
	[SerializeField] int _hairColor = 0;
	[SerializeField] int _hairType = 0;

	public VikingColors() {}

	public VikingColors(int mainColor, int alternateColor, int lightColor, int skinColor, int hairColor, int hairType)
	{
		_mainColor = mainColor;
		_alternateColor = alternateColor;
		_lightColor = lightColor;
		_skinColor = skinColor;
		_hairColor = hairColor;
		_hairType = hairType;
	}
	
	#region IVikingColors Members

	public int MainColor
	{
		get { return _mainColor; }
		set { _mainColor = value; }
	}

	public int AlternateColor
	{
		get { return _alternateColor; }
		set { _alternateColor = value; }
	}

	public int LightColor
	{
		get { return _lightColor; }
		set { _lightColor = value; }
	}

	public int SkinColor
	{
		get { return _skinColor; }
		set { _skinColor = value; }
	}

	public int HairColor
	{
		get { return _hairColor; }
		set { _hairColor = value; }
	}

	public int HairType
	{
		get { return _hairType; }
		set { _hairType = value; }
	}

	/// <summary>
	/// Hair types 3 and above count as female; within the 0 to 5 range that RandomColors draws,
	/// that means types 3, 4 and 5.
	/// </summary>
	public bool IsFemale
	{
		get { return _hairType >= 3; }
	}

    /// <summary>
    /// Each get builds a new set. Integer Random.Range excludes its upper bound, so each color
    /// index lies between 0 and one less than the matching count on NewVikingColors, and hair type
    /// lies between 0 and 5.
    /// </summary>
    public static VikingColors RandomColors
    {
        get
        {
            NewVikingColors guiColors = NewVikingColors.Instance;

            VikingColors colors = new VikingColors(
                UnityEngine.Random.Range(0, guiColors.MainColors),
                UnityEngine.Random.Range(0, guiColors.AlternateColors),
                UnityEngine.Random.Range(0, guiColors.LightColors),
                UnityEngine.Random.Range(0, guiColors.SkinColors),
                UnityEngine.Random.Range(0, guiColors.HairColors),
                UnityEngine.Random.Range(0, 6));

            return colors;
        }
    }

    #endregion

    /// <summary>
    /// Returns true only for another VikingColors whose six fields all match; null or any other
    /// type gives false. Casting to object before the null test keeps that check a plain reference
    /// comparison.
    /// </summary>
    public override bool Equals(System.Object obj)
    {
        if (obj == null)
            return false;

        VikingColors c = obj as VikingColors;

        if((System.Object)c == null)
            return false;

        return (_mainColor.Equals(c._mainColor))
            && (_alternateColor.Equals(c._alternateColor))
            && (_lightColor.Equals(c._lightColor))
            && (_skinColor.Equals(c._skinColor))
            && (_hairColor.Equals(c._hairColor))
            && (_hairType.Equals(c._hairType));

	}

    #region IComparable<VikingColors>

    /// <summary>
    /// Orders lexicographically by main, alternate, light, skin and hair color, then hair type, so
    /// the first differing field decides. For example, main color 1 sorts before main color 2
    /// whatever the later fields hold. The result is zero exactly when Equals would return true.
    /// </summary>
    public int CompareTo(VikingColors o)
    {
        // Return value is less than zero if this instance precedes value, zero if this instance has the same position in the sort order as value, and greater than zero if this instance follows value.

        if (!this._mainColor.Equals(o._mainColor))
        {
            return this._mainColor.CompareTo(o._mainColor);
        }

        if (!this._alternateColor.Equals(o._alternateColor))
        {
            return this._alternateColor.CompareTo(o._alternateColor);
        }

        if (!this._lightColor.Equals(o._lightColor))
        {
            return this._lightColor.CompareTo(o._lightColor);
        }

        if (!this._skinColor.Equals(o._skinColor))
        {
            return this._skinColor.CompareTo(o._skinColor);
        }

        if (!this._hairColor.Equals(o._hairColor))
        {
            return this._hairColor.CompareTo(o._hairColor);
        }

        // Reached only when the first five fields match, so hair type alone decides the order
        // here.
        return this._hairType.CompareTo(o._hairType);
    }

    #endregion

    /// <summary>
    /// Each starting preset returns a fresh object on every get, so changing one returned set never
    /// alters a later one.
    /// </summary>
    static public VikingColors InitialShooter { get { return new VikingColors(7, 4, 3, 0, 2, 0); } }
    static public VikingColors InitialTank { get { return new VikingColors(4, 7, 4, 0, 0, 0); } }
    static public VikingColors InitialSneaky { get { return new VikingColors(3, 5, 0, 0, 1, 0); } }
    static public VikingColors InitialBerzerker { get { return new VikingColors(0, 14, 3, 0, 2, 0); } }
    static public VikingColors InitialSniper { get { return new VikingColors(11, 3, 4, 0, 1, 0); } }
    /// <summary>
    /// Unlike the other presets, this one has hair type 3, which IsFemale counts as female.
    /// </summary>
    static public VikingColors InitialValkyrie { get { return new VikingColors(2, 15, 0, 0, 1, 3); } }
}

/// <summary>
/// Holds three upgrade slots. The shorter constructors fill the missing slots with
/// VikingUpgrade.None, and because None builds a new object on each access, every slot gets its own
/// instance.
/// </summary>
public class VikingUpgradeTier : IVikingUpgradeTier
{
    public VikingUpgradeTier() : this(VikingUpgrade.None, VikingUpgrade.None, VikingUpgrade.None) { }
    public VikingUpgradeTier(VikingUpgrade attribute) : this(attribute, VikingUpgrade.None, VikingUpgrade.None) { }

    public VikingUpgradeTier(VikingUpgrade attribute, VikingUpgrade option1, VikingUpgrade option2)
	{
		Attribute = attribute;
		Option1 = option1;
		Option2 = option2;
	}

	public VikingUpgrade Attribute { get; set; }
	public VikingUpgrade Option1 { get; set; }
	public VikingUpgrade Option2 { get; set; }
}

/// <summary>
/// Carries no stat bonus. It differs from a plain VikingUpgrade only in setting IsSkill, which only
/// subclasses can do because the setter is protected.
/// </summary>
public class VikingSkillEnhancementUpgrade : VikingUpgrade
{
    public VikingSkillEnhancementUpgrade(string upgradeName, uint goldCost) 
        : base(0, 0, 0, upgradeName, goldCost)
    {
        IsSkill = true;
    }
}

/// <summary>
/// Built exactly like the enhancement type, so IsSkill cannot tell the two apart; only the runtime
/// type distinguishes a replacement from an enhancement.
/// </summary>
public class VikingSkillReplacementUpgrade : VikingUpgrade
{
    public VikingSkillReplacementUpgrade(string upgradeName, uint goldCost) 
        : base(0, 0, 0, upgradeName, goldCost)
    {
        IsSkill = true;
    }
}

/// <summary>
/// The public constructor leaves bonuses and cost at 0, Name null and IsSkill false. The factories
/// and subclasses use the protected constructor instead.
/// </summary>
public class VikingUpgrade : IVikingUpgrade
{
    public VikingUpgrade()
    {

    }

    protected VikingUpgrade(int life, int mana, int attack, string upgradeName, uint goldCost)
	{
		LifeBonus = life;
		EnergyBonus = mana;
        AttackBonus = attack;
        Name = upgradeName;
        GoldCost = goldCost;
	}

	public int LifeBonus { get; set; }
	public int EnergyBonus { get; set; }
	public int AttackBonus { get; set; }
	public string Name { get; set; }
	/// <summary>
	/// Set to true only in the constructors of the two skill subclasses, so any upgrade built
	/// directly as VikingUpgrade reports false.
	/// </summary>
	public bool IsSkill { get; protected set; }
    public uint GoldCost { get; set; }

    #region Attributes

    /// <summary>
    /// Each of the three generic attribute factories gives a +1 bonus to exactly one of life,
    /// energy or attack, at whatever price the caller passes.
    /// </summary>
    static public VikingUpgrade LifeUpgrade(uint cost)
    {
        return new VikingUpgrade(1, 0, 0, "Life", cost);
    }

    static public VikingUpgrade EnergyUpgrade(uint cost)
    {
        return new VikingUpgrade(0, 1, 0, "Energy", cost);
    }

    static public VikingUpgrade AttackUpgrade(uint cost)
    {
        return new VikingUpgrade(0, 0, 1, "AttackPower", cost);
    }

    /// <summary>
    /// Each access returns a new instance, and VikingUpgrade keeps reference equality, so a stored
    /// None is not the same object as a later VikingUpgrade.None. Its cost is fixed here rather
    /// than passed in.
    /// </summary>
    static public VikingUpgrade None
    {
        get
        {
            return new VikingUpgrade(0, 0, 0, "None", 666u);
        }
    }

    #endregion
    
    /// <summary>
    /// Every per-class container follows one layout: two attribute upgrades, one skill enhancement,
    /// one skill replacement, and one upgrade each for the first and second option slots. All of
    /// these carry zero stat bonuses and differ only by Name, which is prefixed with the class, and
    /// by the cost given.
    /// </summary>
    public static class Tank
    {
        static public VikingUpgrade Armored(uint cost)
        {
            return new VikingUpgrade(0, 0, 0, "TankArmored", cost);
        }

        static public VikingUpgrade Disciplined(uint cost)
        {
            return new VikingUpgrade(0, 0, 0, "TankDisciplined", cost);
        }

        #region Skills

        #region Enhancements

        /// <summary>
        /// Enhancement and replacement factories return the skill subclasses, so in each container
        /// these two report IsSkill true and the other four report false.
        /// </summary>
        static public VikingUpgrade Pull(uint cost)
        {
            return new VikingSkillEnhancementUpgrade("TankPull", cost);
        }

        #endregion

        #region Replacements

        public static VikingUpgrade LanceStrike(uint cost)
        {
            return new VikingSkillReplacementUpgrade("TankLanceStrike", cost);
        }

        #endregion

        #endregion

        #region Option1

        static public VikingUpgrade Guardian(uint cost)
        {
            return new VikingUpgrade(0, 0, 0, "TankGuardian", cost);
        }

        #endregion

        #region Option2

        static public VikingUpgrade Unstable(uint cost)
        {
            return new VikingUpgrade(0, 0, 0, "TankUnstable", cost);
        }

        #endregion

    }

    /// <summary>
    /// Same six-upgrade layout, with names prefixed "Sneaky".
    /// </summary>
    public static class Sneaky
    {
        #region Attributes

        static public VikingUpgrade CriticalStrike(uint cost)
        {
            return new VikingUpgrade(0, 0, 0, "SneakyCriticalStrike", cost);
        }

        static public VikingUpgrade Opportunist(uint cost)
        {
            return new VikingUpgrade(0, 0, 0, "SneakyOpportunist", cost);
        }

        #endregion

        #region Skills

        #region Enhancements

        static public VikingUpgrade TrapMaster(uint cost)
        {
            return new VikingSkillEnhancementUpgrade("SneakyTrapMaster", cost);
        }

        #endregion

        #region Replacements

        public static VikingUpgrade ScoutAhead(uint cost)
        {
            return new VikingSkillReplacementUpgrade("SneakyScoutAhead", cost);
        }

        #endregion

        #endregion

        #region Option1

        static public VikingUpgrade Assassin(uint cost)
        {
            return new VikingUpgrade(0, 0, 0, "SneakyAssassin", cost);
        }

        #endregion

        #region Option2

        static public VikingUpgrade Shadow(uint cost)
        {
            return new VikingUpgrade(0, 0, 0, "SneakyShadow", cost);
        }

        #endregion
    }

    /// <summary>
    /// Name is a plain string kept exactly as written here, for example "ShooterChieftan", so any
    /// text matched against it must use the same spelling.
    /// </summary>
    public static class Shooter
    {
        #region Attributes

        static public VikingUpgrade Reload(uint cost)
        {
            return new VikingUpgrade(0, 0, 0, "ShooterReload", cost);
        }

        static public VikingUpgrade EnergyShield(uint cost)
        {
            return new VikingUpgrade(0, 0, 0, "ShooterEnergyShield", cost);
        }

        #endregion

        #region Skills

        #region Enhancements

        static public VikingUpgrade EnhancedMortar(uint cost)
        {
            return new VikingSkillEnhancementUpgrade("ShooterEnhancedMortar", cost);
        }

        #endregion

        #region Replacements

        public static VikingUpgrade Ricochet(uint cost)
        {
            return new VikingSkillReplacementUpgrade("ShooterRicochet", cost);
        }

        #endregion

        #endregion

        #region Option1

        static public VikingUpgrade Warlord(uint cost)
        {
            return new VikingUpgrade(0, 0, 0, "ShooterWarlord", cost);
        }

        #endregion

        #region Option2

        static public VikingUpgrade Chieftan(uint cost)
        {
            return new VikingUpgrade(0, 0, 0, "ShooterChieftan", cost);
        }

        #endregion
    }

    /// <summary>
    /// Same layout as the other containers, with names prefixed "Sniper".
    /// </summary>
    public static class Sniper
    {
        #region Attributes

        static public VikingUpgrade Bounty(uint cost)
        {
            return new VikingUpgrade(0, 0, 0, "SniperBounty", cost);
        }

        static public VikingUpgrade Bullseye(uint cost)
        {
            return new VikingUpgrade(0, 0, 0, "SniperBullseye", cost);
        }

        #endregion

        #region Skills

        #region Enhancements

        static public VikingUpgrade EnhancedPiercingShot(uint cost)
        {
            return new VikingSkillEnhancementUpgrade("SniperEnhancedPiercingShot", cost);
        }

        #endregion

        #region Replacements

        public static VikingUpgrade DoubleShot(uint cost)
        {
            return new VikingSkillReplacementUpgrade("SniperDoubleShot", cost);
        }

        #endregion

        #endregion

        #region Option1

        static public VikingUpgrade Skirmisher(uint cost)
        {
            return new VikingUpgrade(0, 0, 0, "SniperSkirmisher", cost);
        }

        #endregion

        #region Option2

        static public VikingUpgrade Hunter(uint cost)
        {
            return new VikingUpgrade(0, 0, 0, "SniperHunter", cost);
        }

        #endregion
    }

    public static class Mechanic
    {
        #region Attributes

        static public VikingUpgrade HealthCare(uint cost)
        {
            return new VikingUpgrade(0, 0, 0, "MechanicHealthCare", cost);
        }

        static public VikingUpgrade Maintenance(uint cost)
        {
            return new VikingUpgrade(0, 0, 0, "MechanicMaintenance", cost);
        }

        #endregion

        #region Skills

        #region Enhancements

        static public VikingUpgrade EnhancedShield(uint cost)
        {
            return new VikingSkillEnhancementUpgrade("MechanicEnhancedShield", cost);
        }

        #endregion

        #region Replacements

        /// <summary>
        /// Despite "Enhanced" in its name, this is built as a replacement, so the runtime type, not
        /// the name, tells which kind it is.
        /// </summary>
        public static VikingUpgrade EnhancedWeapon(uint cost)
        {
            return new VikingSkillReplacementUpgrade("MechanicEnhancedWeapon", cost);
        }

        #endregion

        #endregion

        #region Option1

        static public VikingUpgrade Electrical(uint cost)
        {
            return new VikingUpgrade(0, 0, 0, "MechanicElectrical", cost);
        }

        #endregion

        #region Option2

        static public VikingUpgrade Biological(uint cost)
        {
            return new VikingUpgrade(0, 0, 0, "MechanicBiological", cost);
        }

        #endregion
    }

    /// <summary>
    /// The names here start with "Berserker", while the container is spelled Berzerker, so text
    /// built from Name uses the former spelling.
    /// </summary>
    public static class Berzerker
    {
        #region Attributes

        static public VikingUpgrade Fury(uint cost)
        {
            return new VikingUpgrade(0, 0, 0, "BerserkerFury", cost);
        }

        static public VikingUpgrade Resolve(uint cost)
        {
            return new VikingUpgrade(0, 0, 0, "BerserkerResolve", cost);
        }

        #endregion

        #region Skills

        #region Enhancements

        static public VikingUpgrade EnhancedLeap(uint cost)
        {
            return new VikingSkillEnhancementUpgrade("BerserkerEnhancedLeap", cost);
        }

        #endregion

        #region Replacements

        public static VikingUpgrade Whirlwind(uint cost)
        {
            return new VikingSkillReplacementUpgrade("BerserkerWhirlwind", cost);
        }

        #endregion

        #endregion

        #region Option1

        static public VikingUpgrade Insane(uint cost)
        {
            return new VikingUpgrade(0, 0, 0, "BerserkerInsane", cost);
        }

        #endregion

        #region Option2

        static public VikingUpgrade Wise(uint cost)
        {
            return new VikingUpgrade(0, 0, 0, "BerserkerWise", cost);
        }

        #endregion
    }
}
