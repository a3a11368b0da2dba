/*
 * Builds viking data records and prices them in gold. Static factories create a nested IVikingData
 * implementation from a class, a Constants initial-data entry, colors, a name and optionally a
 * trait. When no name is given, one is drawn from the localized name banks. These records report
 * the initial stats and trait but have no upgrades, zero XP and level 1, and they log errors if an
 * upgrade is forced on them. Evaluate turns a record's class and trait into a GoldTransaction
 * whose price is a class base plus a trait surcharge.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CStore : MonoBehaviour
{
	/// <summary>
	/// Holds only class, name, colors, trait, a GUID and a VikingInitialData source for the three
	/// stat calculations. Every upgrade, XP and level query answers with a fixed empty, zero, false
	/// or level-1 value, and the upgrade mutators log an error instead of changing anything.
	/// </summary>
	private class CStoreVikingData : IVikingData
	{
        /// <summary>
        /// Source of MaxLife, MaxEnergy and AttackPower, which the Calculate methods below return
        /// as read.
        /// </summary>
        private VikingInitialData m_data;
        private VikingColors _colors;

        private Guid _guid;

        /// <summary>
        /// The name bank follows colors.IsFemale, and the full constructor below then does the
        /// actual setup.
        /// </summary>
        public CStoreVikingData(IVikingClass VikingClass, VikingInitialData initalData, VikingColors colors) :
            this(RandomName(colors.IsFemale), VikingClass, initalData, colors)
		{
		}

        private IVikingClass VikingClass
        {
            get;
            set;
        }
        public string Name
        {
            get;
            private set;
        }

        /// <summary>
        /// Returned by OnXpChange so listeners can register, but nothing in this class triggers it,
        /// since XP never changes here.
        /// </summary>
        private CEventSlot<int> m_onXpChanged = new CEventSlot<int>();

        public CStoreVikingData(string name, IVikingClass VikingClass, VikingInitialData initalData, VikingColors colors)
		{
			this.VikingClass = VikingClass;
			this.Name = name;
			m_data = initalData;
            _colors = colors;
            // A new GUID per instance, so two records built from identical arguments still have
            // different GUID values.
            _guid = Guid.NewGuid();
		}

        Guid IVikingData.GUID
        {
            get { return _guid; }
        }

        void IVikingData.SnapXP()
        {
        }

        void IVikingData.RevertXP()
        {
        }

        bool IVikingData.HasUpgrade(int tier, int upgrade)
        {
            return false;
        }

        bool IVikingData.HasUpgrade(VikingUpgrade upgrade)
        {
            return false;
        }

        string IVikingData.UpgradeName(int tier, int upgrade)
        {
            return string.Empty;
        }
        int IVikingData.CountOwnedUpgrade()
        {
            return 0;
        }

        bool IVikingData.UpgradeAttributeTierIsOpen(int i)
        {
            return false;
        }

        bool IVikingData.UpgradeSkillTierIsOpen(int i)
        {
            return false;
        }

        VikingUpgrade IVikingData.Upgrade(int tier, int upgrade)
        {
            return null;
        }

        List<VikingUpgradeTier> IVikingData.GetUpgradeTiers()
        {
            return new List<VikingUpgradeTier>();
        }

        IEventRegister<int> IVikingData.OnXpChange
        {
            get { return m_onXpChanged; }
        }

        /// <summary>
        /// Each read builds a new slot that is not stored, so a handler registered through one read
        /// is held by nothing this class triggers later.
        /// </summary>
        IEventRegister<int,int> IVikingData.OnLevelChanged
        {
            get { return new CEventSlot<int,int>(); }
        }

        IVikingClass IVikingData.GetVikingClass()
        {
            return VikingClass;
        }

        /// <summary>
        /// Accepts and discards the XP, so XP stays 0 and CalculateLevel stays 1.
        /// </summary>
        void IVikingData.GainXP(uint xpDelta, EXpRewardType? group, bool canAccumulateBonus, bool canShareXp)
        {
        }

        bool IVikingData.HasEnhancementSkill
        {
            get { return false; }
        }

        bool IVikingData.HasReplacementSkill
        {
            get { return false; }
        }

        IVikingColors IVikingData.Colors
        {
            get { return _colors; }
        }

        int IVikingData.XP
        {
            get { return 0; }
        }

        int IVikingData.CalculateLevel()
        {
            return 1;
        }

        float IVikingData.CalculateLevelProgression()
        {
            return 0;
        }

        int IVikingData.LevelEval(int xp)
        {
            return 1;
        }

        float IVikingData.LevelProgressionEval(int xp)
        {
            return 0;
        }
        /// <summary>
        /// Only sets TraitType; the factories call it right after construction, and Evaluate later
        /// reads TraitType to add the trait surcharge.
        /// </summary>
        public void ApplyTrait(ETrait trait)
        {
            TraitType = trait;
        }

        public ETrait TraitType
        {
            get;
            set;
        }

        public float CalculateGoldBonus()
        {
            return 0;
        }
        public float CalculateFuelBonus()
        {
            return 0;
        }

        /// <summary>
        /// Stats come straight from the initial data, with no trait or upgrade adjustment applied
        /// here.
        /// </summary>
        public int CalculateMaxLife()
        {
            return m_data.MaxLife;
        }

        public int CalculateMaxEnergy()
        {
            return m_data.MaxEnergy;
        }

        public int CalculateAttackPower()
        {
            return m_data.AttackPower;
        }
		
		/// <summary>
		/// The three upgrade mutators log an error and change nothing; ApplyUpgrade and
		/// RemoveUpgrade also report false.
		/// </summary>
		public void ForceUpgrade(VikingUpgrade upgrade)
		{
			Debug.LogError("ForceUpgrade on StoreData");
		}
		
		public bool ApplyUpgrade(VikingUpgrade upgrade)
		{
			Debug.LogError("ApplyUpgrade on StoreData");
            return false;
		}
		
		public bool RemoveUpgrade(VikingUpgrade upgrade)
		{
			Debug.LogError("RemoveUpgrade on StoreData");
            return false;
		}
		
		/// <summary>
		/// Answers UNDETERMINED_ERROR for every upgrade, without the error log that the mutators
		/// write.
		/// </summary>
		public EUpgradeApplyResult CanApplyUpgrade(VikingUpgrade upgrade)
		{
			return EUpgradeApplyResult.UNDETERMINED_ERROR;
		}
		
		public int UpgradesBits
		{
			get { return 0; }
		}
		
		public int CalculateUpgradeCredits()
		{
			return 0;
		}
		
		public IEnumerable<IVikingUpgrade> GetOwnedUpgrades()
		{
			return new List<IVikingUpgrade>();
		}
    }

    /// <summary>
    /// Each read of an Initial property builds a new record with a fixed name, matching class,
    /// initial data and colors, and a named trait; two reads give two objects with different GUIDs.
    /// </summary>
    public static IVikingData InitialShooter
    {
        get
        {
            var s = new CStoreVikingData("Thork", CVikingParty.ShooterVikingClass, Constants.K_SHOOTER_INITIAL_DATA, VikingColors.InitialShooter);
            s.ApplyTrait(ETrait.THORK_TRAIT);
            return s;
        }
    }

    public static IVikingData InitialTank
    {
        get
        {
            var t = new CStoreVikingData("Pluto", CVikingParty.TankVikingClass, Constants.K_TANK_INITIAL_DATA, VikingColors.InitialTank);
            t.ApplyTrait(ETrait.PLUTO_TRAIT);
            return t;
        }
    }

    public static IVikingData InitialValkyrie
    {
        get
        {
            // The Valkyrie record uses the Mechanic class and the mechanic initial data.
            var v = new CStoreVikingData("Val", CVikingParty.MechanicVikingClass, Constants.K_MECHANIC_INITIAL_DATA, VikingColors.InitialValkyrie);
            v.ApplyTrait(ETrait.VAL_TRAIT);
            return v;
        }
    }

    /// <summary>
    /// Each read of a Random property gives a new record with a RandomName-picked name, the class's
    /// initial data and VikingColors.RandomColors; no trait is applied, so TraitType keeps ETrait's
    /// default value.
    /// </summary>
    public static IVikingData RandomShooter
    {
        get { return new CStoreVikingData(CVikingParty.ShooterVikingClass, Constants.K_SHOOTER_INITIAL_DATA, VikingColors.RandomColors); }
    }
    public static IVikingData RandomSneaky
    {
        get { return new CStoreVikingData(CVikingParty.SneakyVikingClass, Constants.K_SNEAKY_INITIAL_DATA, VikingColors.RandomColors); }
    }
    public static IVikingData RandomTank
    {
        get { return new CStoreVikingData(CVikingParty.TankVikingClass, Constants.K_TANK_INITIAL_DATA, VikingColors.RandomColors); }
    }

    public static IVikingData RandomSniper
    {
        get { return new CStoreVikingData(CVikingParty.SniperVikingClass, Constants.K_SNIPER_INITIAL_DATA, VikingColors.RandomColors); }
    }
    public static IVikingData RandomValkyrie
    {
        get { return new CStoreVikingData(CVikingParty.MechanicVikingClass, Constants.K_MECHANIC_INITIAL_DATA, VikingColors.RandomColors); }
    }
    public static IVikingData RandomBerzerker
    {
        get { return new CStoreVikingData(CVikingParty.BerzerkerVikingClass, Constants.K_BERZERKER_INITIAL_DATA, VikingColors.RandomColors); }
    }

    /// <summary>
    /// These overloads take a caller-chosen name and colors and apply no trait; the three-argument
    /// group further down also applies the given trait.
    /// </summary>
    public static IVikingData Shooter(string name, VikingColors colors)
    { 
        return new CStoreVikingData(name, CVikingParty.ShooterVikingClass, Constants.K_SHOOTER_INITIAL_DATA, colors);
    }
    public static IVikingData Sneaky(string name, VikingColors colors)
    {
        return new CStoreVikingData(name, CVikingParty.SneakyVikingClass, Constants.K_SNEAKY_INITIAL_DATA, colors);
    }
    public static IVikingData Tank(string name, VikingColors colors)
    {
        return new CStoreVikingData(name, CVikingParty.TankVikingClass, Constants.K_TANK_INITIAL_DATA, colors);
    }

    public static IVikingData Sniper(string name, VikingColors colors)
    {
        return new CStoreVikingData(name, CVikingParty.SniperVikingClass, Constants.K_SNIPER_INITIAL_DATA, colors);
    }
    public static IVikingData Valkyrie(string name, VikingColors colors)
    {
        return new CStoreVikingData(name, CVikingParty.MechanicVikingClass, Constants.K_MECHANIC_INITIAL_DATA, colors);
    }
    public static IVikingData Berzerker(string name, VikingColors colors)
    {
        return new CStoreVikingData(name, CVikingParty.BerzerkerVikingClass, Constants.K_BERZERKER_INITIAL_DATA, colors);
    }

    /// <summary>
    /// Same as the two-argument overload plus ApplyTrait; for example, Sniper(name, colors,
    /// ETrait.GENIOUS) prices at 500 + 800 = 1300 gold in Evaluate.
    /// </summary>
    public static IVikingData Shooter(string name, VikingColors colors, ETrait trait)
    {
        var data = new CStoreVikingData(name, CVikingParty.ShooterVikingClass, Constants.K_SHOOTER_INITIAL_DATA, colors);
        data.ApplyTrait(trait);
        return data;
    }
    public static IVikingData Sneaky(string name, VikingColors colors, ETrait trait)
    {
        var data = new CStoreVikingData(name, CVikingParty.SneakyVikingClass, Constants.K_SNEAKY_INITIAL_DATA, colors);
        data.ApplyTrait(trait);
        return data;
    }
    public static IVikingData Tank(string name, VikingColors colors, ETrait trait)
    {
        var data = new CStoreVikingData(name, CVikingParty.TankVikingClass, Constants.K_TANK_INITIAL_DATA, colors);
        data.ApplyTrait(trait);
        return data;
    }

    public static IVikingData Sniper(string name, VikingColors colors, ETrait trait)
    {
        var data = new CStoreVikingData(name, CVikingParty.SniperVikingClass, Constants.K_SNIPER_INITIAL_DATA, colors);
        data.ApplyTrait(trait);
        return data;
    }
    public static IVikingData Valkyrie(string name, VikingColors colors, ETrait trait)
    {
        var data = new CStoreVikingData(name, CVikingParty.MechanicVikingClass, Constants.K_MECHANIC_INITIAL_DATA, colors);
        data.ApplyTrait(trait);
        return data;
    }
    public static IVikingData Berzerker(string name, VikingColors colors, ETrait trait)
    {
        var data = new CStoreVikingData(name, CVikingParty.BerzerkerVikingClass, Constants.K_BERZERKER_INITIAL_DATA, colors);
        data.ApplyTrait(trait);
        return data;
    }

    /// <summary>
    /// Prices a record in gold only: 500 when its class equals any of the six listed classes, plus
    /// a surcharge from the trait switch.
    /// </summary>
    public static IEconomyTransaction Evaluate(IVikingParty party, IVikingData data)
    {
        var count = party.Pool.Count;
        uint basePrice = 0;

        // Each check is independent, so a class matching none of the six adds nothing and the
        // price is then only the trait part.
        if (data.GetVikingClass().Equals(CVikingParty.ShooterVikingClass))
            basePrice += 500;
        if (data.GetVikingClass().Equals(CVikingParty.SneakyVikingClass))
            basePrice += 500;
        if (data.GetVikingClass().Equals(CVikingParty.TankVikingClass))
            basePrice += 500;
        if (data.GetVikingClass().Equals(CVikingParty.SniperVikingClass))
            basePrice += 500;
        if (data.GetVikingClass().Equals(CVikingParty.MechanicVikingClass))
            basePrice += 500;
        if (data.GetVikingClass().Equals(CVikingParty.BerzerkerVikingClass))
            basePrice += 500;

        // Traits absent from the switch, such as the THORK_TRAIT, PLUTO_TRAIT and VAL_TRAIT set on
        // the Initial records, add 0; for example, InitialTank prices at 500.
        switch (data.TraitType)
        {
            case ETrait.EAGER:      basePrice += 100; break;
            case ETrait.GREEDY:     basePrice += 100; break;
            case ETrait.BEEFY:      basePrice += 100; break;
            case ETrait.SMART:      basePrice += 100; break;
            case ETrait.LUCKY:      basePrice += 100; break;
            case ETrait.VIOLENT:    basePrice += 100; break;
            case ETrait.TALENTED:   basePrice += 100; break;

            case ETrait.VETERAN:    basePrice += 500; break;
            case ETrait.VAMPIRE:    basePrice += 600; break;
            case ETrait.GENIOUS:    basePrice += 800; break;
            case ETrait.CAPITALIST: basePrice += 400; break;

            case ETrait.MASTER:     basePrice += 1000; break;
            case ETrait.GIFTED:     basePrice += 800; break;
            case ETrait.DRUNKARD:   basePrice += 600; break;

            case ETrait.EXALTED:    basePrice += 1000; break;
            case ETrait.LEGENDARY:  basePrice += 2000; break;
            case ETrait.DESTINED:   basePrice += 2000; break;
        }
       
        // GoldTransaction sets the fuel price to 0, so the fuel check in Economy.Make always
        // passes because FuelRawData is unsigned.
        return new GoldTransaction(basePrice);
    }

    /// <summary>
    /// Counts the entries in the chosen bank, then passes GetText the bank name followed by a
    /// random index and returns its text.
    /// </summary>
    public static string RandomName(bool female)
    {
        string bank = female ? "femaleName" : "maleName";
        var count = GALLAVEL.Localization.RosettaStone.Count(bank);
        // The int overload of UnityEngine.Random.Range excludes its max, so with 4 entries the key
        // is one of maleName0 to maleName3.
        return GALLAVEL.Localization.RosettaStone.GetText(bank + UnityEngine.Random.Range(0, count));
    }
}
