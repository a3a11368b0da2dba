/*
 * Models a party of vikings and the data for each one. A serializable inner object holds all
 * persisted state: the viking pool, the party slots, the ship's upgrades, progression and the
 * economy. The party slots store 1-based pool codes, where 0 means an empty slot. Each viking's
 * data works out its level from a per-class XP table, keeps its upgrades in a 12-bit mask, and
 * stacks base stats, trait, hat and party-wide bonuses into totals. Building a piece for the board
 * attaches an observer that records damage taken and mana spent, so a rebuilt piece starts in the
 * same state. Construct is the only shown way to create a party; it wires the economy back to the
 * party through SetParty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class CVikingParty : IVikingParty {
    /// <summary>
    /// Sizes both the slot array and the observer array; the party-wide bonus loops walk slots 0 to
    /// 4.
    /// </summary>
    public const int MAX_PARTY_SIZE = 5;

    /// <summary>
    /// NULL (0) marks an empty or unknown class; the other members count up from SHOOTER = 1.
    /// CVikingClass parses these names from strings, so a name Enum.Parse cannot match throws.
    /// </summary>
    internal enum EVikingClassId {
        NULL = 0,
        SHOOTER = 1,
        TANK,
        SNEAKY,
        SNIPER,
        MECHANIC,
        BERZERKER
    }

    /// <summary>
    /// Stores each upgrade as its ToString() text, so two upgrades with the same string form count
    /// as one owned upgrade.
    /// </summary>
    class ShipData : IShip {

        /// <summary>
        /// The only state of the ship; OwnedUpgrades hands out this same list instance, so changes
        /// made through it are seen here.
        /// </summary>
        List<string> _upgrades = new List<string>();

        public ShipData() { }

        /// <summary>
        /// Rebuilds a new list on every read, walking ShipUpgradeFactory.All in its order and
        /// keeping the owned entries; stored strings that match no factory upgrade are left out.
        /// </summary>
        List<IShipUpgrade> IShip.Upgrades {
            get {
                List<IShipUpgrade> l = new List<IShipUpgrade>();
                List<IShipUpgrade> all = ShipUpgradeFactory.All;
                for (int i = 0; i < all.Count; ++i) {
                    var u = all[i];
                    if (Contains(u))
                        l.Add(u);
                }
                return l;
            }
        }

        public bool Contains(IShipUpgrade upgrade) {
            return _upgrades.Contains(upgrade.ToString());
        }

        /// <summary>
        /// Adding is idempotent, and the achievement check runs only when the upgrade was not
        /// already owned.
        /// </summary>
        public void Acquire(IShipUpgrade upgrade) {
            var s = upgrade.ToString();
            if (!_upgrades.Contains(s)) {
                _upgrades.Add(s);
                DataGathering.Achievements.CheckShipUpgrades();
            }
        }

        /// <summary>
        /// Returns false when the upgrade was not owned; no achievement check is made on removal.
        /// </summary>
        public bool Remove(IShipUpgrade upgrade) {
            var s = upgrade.ToString();
            return _upgrades.Remove(s);
        }

        /// <summary>
        /// Additive: software alone gives 1, hardware alone 2, both 3, neither 0.
        /// </summary>
        public float XpBonus {
            get {
                float r = 0f;
                if (Contains(ShipUpgradeFactory.OdinSoftwareUpgrade)) {
                    r += 1f;
                }
                if (Contains(ShipUpgradeFactory.OdinHardwareUpgrade)) {
                    r += 2f;
                }
                return r;
            }
        }

        /// <summary>
        /// The setter swaps the whole list; the value must be non-null, or Contains and Acquire
        /// will throw.
        /// </summary>
        public List<String> OwnedUpgrades {
            get {
                return _upgrades;
            }
            set {
                _upgrades = value;
            }
        }
    }

    /// <summary>
    /// Wraps the class enum. Equality and hash use only the enum, so the fresh instances returned
    /// by the static class properties compare equal through Equals.
    /// </summary>
    internal class CVikingClass : IVikingClass {

        private EVikingClassId m_id;

        public CVikingClass() { }

        public CVikingClass(EVikingClassId id) {
            m_id = id;
        }

        public string Id {
            get {
                return m_id.ToString();
            }
            set {
                // Parses by member name, or by a numeric string: "TANK" and "2" both give TANK.
                // Null or an unknown name throws.
                m_id = (EVikingClassId)(int)Enum.Parse(typeof(EVikingClassId), value);
            }
        }

        public EVikingClassId GetIdEnum() {
            return m_id;
        }

        /// <summary>
        /// Only the == operator is left untouched, so == between two instances still compares
        /// references; callers such as PartySize use Equals.
        /// </summary>
        public override bool Equals(object obj) {
            if (object.ReferenceEquals(this, obj))
                return true;
            var c = obj as CVikingClass;
            if (c == null)
                return false;
            return c.m_id == m_id;
        }

        public override int GetHashCode() {
            return m_id.GetHashCode();
        }

        public override string ToString() {
            return Id;
        }
    }

    /// <summary>
    /// Per-viking record. Initial* are the stats before upgrades. Base* are Initial* plus the
    /// bonuses of owned upgrades, rebuilt by UpdateValues. The Calculate* methods add trait, hat
    /// and party bonuses on top of Base*.
    /// </summary>
    class CVikingData : IVikingData {

        /// <summary>
        /// Four tiers of three upgrades give ids 0 to 11, where id = tier * 3 + slot. Slot 0 is the
        /// attribute and slots 1 and 2 are the two skill options; for example tier 2, option 1 is
        /// id 7.
        /// </summary>
        private const int UPGRADE_TIERS = 4;
        private const int UPGRADE_PER_TIERS = 3;

        // shooter
        public static readonly uint[] K_SHOOTER_XP_VALUES = new[] { 4800u, 17000u, 30000u, 50000u, 100000u, 156000u, 286000u, 550000u };

        // sneaky
        public static readonly uint[] K_SNEAKY_XP_VALUES = new[] { 4000u, 15000u, 22000u, 40000u, 80000u, 136000u, 266000u, 500000u };

        // tank
        public static readonly uint[] K_TANK_XP_VALUES = new[] { 2750u, 7000u, 12000u, 30000u, 50000u, 95000u, 200000u, 420000u };

        // sniper
        public static readonly uint[] K_SNIPER_XP_VALUES = new[] { 4000u, 16000u, 25000u, 40000u, 80000u, 136000u, 266000u, 500000u };

        // berserker
        public static readonly uint[] K_BERSERKER_XP_VALUES = new[] { 4000u, 16000u, 25000u, 40000u, 80000u, 136000u, 266000u, 500000u };

        // mechanic
        public static readonly uint[] K_MECHANIC_XP_VALUES = new[] { 2750u, 7000u, 10000u, 30000u, 50000u, 95000u, 200000u, 420000u };

        private CVikingClass m_class;
        private int m_xp;
        /// <summary>
        /// Field default is 0, so calling RevertXP before any SnapXP sets XP back to 0.
        /// </summary>
        private int m_snappedXP;
        /// <summary>
        /// Bit n set means upgrade id n is owned; ForceUpgrade only ever sets bits 0 to 11.
        /// </summary>
        private int _upgradesBits;
        private VikingColors _colors;

        /// <summary>
        /// OnXpChange receives the XP delta; OnLevelChanged receives (newLevel, oldLevel).
        /// </summary>
        private CEventSlot<int> m_onXpChanged = new CEventSlot<int>();
        private CEventSlot<int, int> m_onLevelChanged = new CEventSlot<int, int>();

        /// <summary>
        /// A blank record with the NULL class, an empty name, zero XP and zero stats; it stands for
        /// an empty party slot.
        /// </summary>
        public CVikingData() {
            m_class = (CVikingClass)NullVikingClass;
            Name = string.Empty;
            m_xp = 0;
        }

        /// <summary>
        /// The master must expose a CVikingClass and VikingColors, or the casts throw. Its
        /// Calculate* results become both Initial* and Base* here. They are read before TraitType
        /// is copied. Upgrade bits are not copied, so the copy starts with none. The GUID is
        /// shared, so GetViking finds the copy by the master's GUID.
        /// </summary>
        public CVikingData(IVikingData masterCopy) : this() {
            m_class = (CVikingClass)masterCopy.GetVikingClass();
            Name = masterCopy.Name;
            Debug.Log(m_xp);
            Debug.Log(masterCopy.XP);
            m_xp = masterCopy.XP;
            var bmg = masterCopy.CalculateMaxLife();
            BaseMaxLife = bmg;
            InitialLife = bmg;
            bmg = masterCopy.CalculateMaxEnergy();
            BaseMaxEnergy = bmg;
            InitialEnergy = bmg;
            bmg = masterCopy.CalculateAttackPower();
            BaseAttackPower = bmg;
            InitialAttackPower = bmg;
            TraitType = masterCopy.TraitType;
            _colors = (VikingColors)masterCopy.Colors;
            GUID = masterCopy.GUID;
        }

        IVikingColors IVikingData.Colors {
            get {
                return _colors;
            }
        }

        private int UpgradeBits {
            get {
                return _upgradesBits;
            }
        }

        /// <summary>
        /// Only sets the trait; no recompute is needed, because trait bonuses are applied live in
        /// the Calculate* methods.
        /// </summary>
        public void ApplyTrait(ETrait trait) {
            TraitType = trait;
        }

        #region IVikingData implementation

        public ETrait TraitType { get; set; }

        public Guid GUID {
            get;
            set;
        }

        public IEventRegister<int> OnXpChange {
            get {
                return m_onXpChanged;
            }
        }

        public IEventRegister<int, int> OnLevelChanged {
            get {
                return m_onLevelChanged;
            }
        }

        public VikingColors RealColors {
            get {
                return _colors;
            }
            set {
                _colors = value;
            }
        }

        public string Name { get; set; }

        public int InitialLife { get; set; }

        public int InitialEnergy { get; set; }

        public int InitialAttackPower { get; set; }

        /// <summary>
        /// Setting the mask does not call UpdateValues, so Base* stats stay as they were until
        /// UpdateValues runs.
        /// </summary>
        public int UpgradesBits {
            get {
                return _upgradesBits;
            }
            set {
                _upgradesBits = value;
            }
        }

        /// <summary>
        /// Id 4 is tier 1, option 1; HasReplacementSkill's id 5 is tier 1, option 2.
        /// </summary>
        public bool HasEnhancementSkill {
            get {
                return HasUpgrade(4);
            }
        }

        public bool HasReplacementSkill {
            get {
                return HasUpgrade(5);
            }
        }

        public int BaseMaxLife { get; set; }

        public int BaseMaxEnergy { get; set; }

        public int BaseAttackPower { get; set; }

        /// <summary>
        /// Read from the global PartyManager.Party, not from the party object that holds this
        /// record.
        /// </summary>
        private int PartyLifeBonus {
            get {
                var party = PartyManager.Party;
                return party.PartyLifeBonus;
            }
        }

        private int PartyAttackBonus {
            get {
                var party = PartyManager.Party;
                return party.PartyAttackBonus;
            }
        }

        /// <summary>
        /// Looked up through HatManager on every access; nothing is cached.
        /// </summary>
        private IHat Hat {
            get {
                return HatManager.GetHat(this);
            }
        }

        /// <summary>
        /// Worked example: base 5, LEGENDARY +1, hat +2, party +1 gives 9. A viking holds one
        /// trait, so at most one of the two +1 checks applies.
        /// </summary>
        public int CalculateMaxLife() {
            int life = BaseMaxLife;
            if (TraitType == ETrait.BEEFY) {
                ++life;
            }
            if (TraitType == ETrait.LEGENDARY) {
                ++life;
            }
            var h = Hat;
            if (h != null) {
                life += Hat.LifeBonus;
            }
            return life + PartyLifeBonus;
        }

        /// <summary>
        /// Energy gets no party-wide bonus, unlike life and attack.
        /// </summary>
        public int CalculateMaxEnergy() {
            int mana = BaseMaxEnergy;
            if (TraitType == ETrait.SMART) {
                ++mana;
            }
            var h = Hat;
            if (h != null) {
                mana += h.EnergyBonus;
            }
            return mana;
        }

        public int CalculateAttackPower() {
            int atk = BaseAttackPower;
            if (TraitType == ETrait.LEGENDARY) {
                ++atk;
            }
            var h = Hat;
            if (h != null) {
                atk += Hat.AttackBonus;
            }
            return atk + PartyAttackBonus;
        }


        /// <summary>
        /// Tier 0 is always open. Tier i opens once the attribute (slot 0) of tier i-1 is owned.
        /// Tier 4 and above are closed, and a negative tier falls through to true.
        /// </summary>
        public bool UpgradeAttributeTierIsOpen(int i) {
            if (i >= UPGRADE_TIERS)
                return false;
            if (i > 0) {
                return HasUpgrade(i - 1, 0);
            }
            return true;
        }

        /// <summary>
        /// Skill tier i opens when either option of tier i-1 is owned.
        /// </summary>
        public bool UpgradeSkillTierIsOpen(int i) {
            if (i >= UPGRADE_TIERS)
                return false;
            if (i > 0) {
                return HasUpgrade(i - 1, 1) || HasUpgrade(i - 1, 2);
            }
            return true;
        }

        public int CountOwnedUpgrade() {
            int c = 0;
            for (int i = 0; i < 4 * 3; ++i) {
                if (HasUpgrade(i))
                    ++c;
            }
            return c;
        }

        /// <summary>
        /// One credit for each level above 1, minus the upgrades already owned, never below 0; for
        /// example level 5 with 2 upgrades leaves 2 credits.
        /// </summary>
        public int CalculateUpgradeCredits() {
            return Mathf.Max(0, CalculateLevel() - (CountOwnedUpgrade() + 1));
        }

        /// <summary>
        /// C# masks the shift count to its low 5 bits, so id -1 (an upgrade that is not found)
        /// tests bit 31, which ForceUpgrade never sets.
        /// </summary>
        public bool HasUpgrade(int id) {
            return ((_upgradesBits & (1 << id)) != 0);
        }

        public bool HasUpgrade(int tier, int upgrade) {
            return HasUpgrade(tier * UPGRADE_PER_TIERS + upgrade);
        }

        public bool HasUpgrade(VikingUpgrade upgrade) {
            return HasUpgrade(GetUpgradeID(upgrade));
        }

        /// <summary>
        /// Upgrade returns null when the tier or slot is out of range, so the Name read then
        /// throws; tier must be inside the class table and the slot 0 to 2.
        /// </summary>
        public string UpgradeName(int tier, int upgrade) {
            var u = Upgrade(tier, upgrade);
            return u.Name;
        }

        /// <summary>
        /// A negative tier passes the Count check and makes the list indexer throw.
        /// </summary>
        public VikingUpgrade Upgrade(int tier, int upgrade) {
            var l = GetUpgradeTiers();
            if (tier < l.Count) {
                if (upgrade == 0) {
                    return l[tier].Attribute;
                } else if (upgrade == 1) {
                    return l[tier].Option1;
                } else if (upgrade == 2) {
                    return l[tier].Option2;
                }
            }
            return null;
        }

        /// <summary>
        /// Splits an id back into tier and slot: id 7 gives tier 2, slot 1, which is Option1.
        /// </summary>
        public VikingUpgrade Upgrade(int id) {
            var tier = id / UPGRADE_PER_TIERS;
            var upgrade = id % UPGRADE_PER_TIERS;
            return Upgrade(tier, upgrade);
        }

        /// <summary>
        /// Ordered by id. A set bit whose tier lies beyond the class table adds a null entry.
        /// </summary>
        public IEnumerable<IVikingUpgrade> GetOwnedUpgrades() {
            var l = new List<IVikingUpgrade>();
            for (int i = 0; i < UPGRADE_TIERS * UPGRADE_PER_TIERS; ++i) {
                if (HasUpgrade(i))
                    l.Add(Upgrade(i));
            }
            return l;
        }

        /// <summary>
        /// A NULL or unlisted class falls back to the tank table, as XpValues and Build do for
        /// their own choices.
        /// </summary>
        public List<VikingUpgradeTier> GetUpgradeTiers() {
            switch (VikingClass.GetIdEnum()) {
            case EVikingClassId.SNEAKY:
                return Constants.K_SNEAKY_UPGRADES;
            case EVikingClassId.SHOOTER:
                return Constants.K_SHOOTER_UPGRADES;
            case EVikingClassId.TANK:
                return Constants.K_TANK_UPGRADES;
            case EVikingClassId.SNIPER:
                return Constants.K_SNIPER_UPGRADES;
            case EVikingClassId.BERZERKER:
                return Constants.K_BERZERKER_UPGRADES;
            case EVikingClassId.MECHANIC:
                return Constants.K_MECHANIC_UPGRADES;
            default:
                return Constants.K_TANK_UPGRADES;
            }
        }

        /// <summary>
        /// Returns the first match in table order, or -1 when the upgrade is not in this class's
        /// table; for example Option2 of tier 3 gives 11.
        /// </summary>
        private int GetUpgradeID(VikingUpgrade upgrade) {
            var l = GetUpgradeTiers();
            for (int i = 0; i < l.Count; ++i) {
                var tier = i * UPGRADE_PER_TIERS;
                if (l[i].Attribute == upgrade)
                    return tier;
                if (l[i].Option1 == upgrade)
                    return tier + 1;
                if (l[i].Option2 == upgrade)
                    return tier + 2;
            }
            return -1;
        }

        private int GetUpgradeTier(VikingUpgrade upgrade) {
            var l = GetUpgradeTiers();
            for (int i = 0; i < l.Count; ++i) {
                if (l[i].Attribute == upgrade || l[i].Option1 == upgrade || l[i].Option2 == upgrade)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Starts at SUCCESS and ORs in a flag for every failed check, so several reasons can come
        /// back together. Callers treat anything other than SUCCESS as a refusal.
        /// </summary>
        public EUpgradeApplyResult CanApplyUpgrade(VikingUpgrade upgrade) {
            var r = EUpgradeApplyResult.SUCCESS;

            if (CalculateUpgradeCredits() == 0) {
                r |= EUpgradeApplyResult.NOT_ENOUGHT_UPGRADE_POINTS;
            }
            if (HasUpgrade(upgrade)) {
                r |= EUpgradeApplyResult.ALREADY_OWNED;
            }

            // A missing global party is reported as UNDETERMINED_ERROR, and the gold check is
            // skipped.
            var party = PartyManager.Party;
            if (party == null) {
                r |= EUpgradeApplyResult.UNDETERMINED_ERROR;
            } else if (party.Economy.Gold < upgrade.GoldCost) {
                r |= EUpgradeApplyResult.NOT_ENOUGHT_MONEY;
            }

            int tier = GetUpgradeTier(upgrade);
            if (tier == -1) {
                r |= EUpgradeApplyResult.THIS_UPGRADE_CANT_BE_APPLIED_TO_THIS_VIKING;
            } else {
                var l = GetUpgradeTiers();
                // The two options of a tier exclude each other: owning one expires the other.
                if (l[tier].Option1 == upgrade && HasUpgrade(tier, 2)) {
                    r |= EUpgradeApplyResult.UPGRADE_EXPIRED;
                }
                if (l[tier].Option2 == upgrade && HasUpgrade(tier, 1)) {
                    r |= EUpgradeApplyResult.UPGRADE_EXPIRED;
                }
                // An attribute needs the previous tier's attribute, and an option needs one of the
                // previous tier's options.
                if ((l[tier].Attribute == upgrade && !UpgradeAttributeTierIsOpen(tier)) ||
                    ((l[tier].Option1 == upgrade || l[tier].Option2 == upgrade) && !UpgradeSkillTierIsOpen(tier))) {
                    r |= EUpgradeApplyResult.UPGRADE_BLOCKED;
                }
            }
            return r;
        }

        /// <summary>
        /// Skips every check and charges no gold. Ids outside 0 to 11 are ignored, but Base* stats
        /// are still recomputed.
        /// </summary>
        public void ForceUpgrade(VikingUpgrade upgrade) {
            int indx = GetUpgradeID(upgrade);
            if (indx >= 0 && indx < UPGRADE_TIERS * UPGRADE_PER_TIERS) {
                _upgradesBits |= (1 << (indx & 31));
            }
            UpdateValues();
        }

        /// <summary>
        /// Returns false when the upgrade is outside this class's table or not owned; removing it
        /// refunds nothing.
        /// </summary>
        public bool RemoveUpgrade(VikingUpgrade upgrade) {
            int indx = GetUpgradeID(upgrade);
            if (indx >= 0 && indx < UPGRADE_TIERS * UPGRADE_PER_TIERS) {
                if ((_upgradesBits & (1 << indx)) == 0)
                    return false;
                _upgradesBits &= ~(1 << (indx & 31));
            } else {
                return false;
            }
            UpdateValues();
            return true;
        }

        /// <summary>
        /// Validates first, then charges the gold cost through the global party's economy, and sets
        /// the bit only after the transaction succeeds.
        /// </summary>
        public bool ApplyUpgrade(VikingUpgrade upgrade) {
            var test = CanApplyUpgrade(upgrade);

            Debug.LogError("ApplyUpgrade " + upgrade.Name + " " + test);
            // Logs every enum member whose bits are all present in the result.
            foreach (var e in Enum.GetValues(typeof(EUpgradeApplyResult))) {
                if ((test & (EUpgradeApplyResult)Enum.Parse(typeof(EUpgradeApplyResult), e.ToString())) == (EUpgradeApplyResult)Enum.Parse(typeof(EUpgradeApplyResult), e.ToString())) {
                    Debug.LogError("ApplyUpgrade " + upgrade.Name + " " + e.ToString());
                }
            }

            if (test != EUpgradeApplyResult.SUCCESS) {
                return false;
            }
            // CanApplyUpgrade has already refused when there was no party, so Party was non-null
            // when it was checked.
            var party = PartyManager.Party;
            var trans = new GoldTransaction(upgrade.GoldCost);
            var res = party.Economy.Make(trans);
            if (!res.Successful) {
                return false;
            }
            ForceUpgrade(upgrade);
            return true;
        }

        /// <summary>
        /// Rebuilds from Initial* each time, so repeat calls give the same result; for example
        /// initial life 4 plus a +1 upgrade gives base 5.
        /// </summary>
        public void UpdateValues() {
            BaseMaxLife = InitialLife;
            BaseMaxEnergy = InitialEnergy;
            BaseAttackPower = InitialAttackPower;
            foreach (var u in GetOwnedUpgrades()) {
                BaseMaxLife += u.LifeBonus;
                BaseMaxEnergy += u.EnergyBonus;
                BaseAttackPower += u.AttackBonus;
            }
        }

        /// <summary>
        /// Fuel bonus comes only from the hat.
        /// </summary>
        public float CalculateFuelBonus() {
            float f = 0f;
            var h = Hat;
            if (h != null) {
                f += h.FuelBonus;
            }
            return f;
        }

        /// <summary>
        /// GREEDY adds 0.1 and CAPITALIST 0.2, and the hat's gold bonus is added on top.
        /// </summary>
        public float CalculateGoldBonus() {
            float gold = 0f;
            if (TraitType == ETrait.GREEDY) {
                gold += 0.1f;
            }
            else if (TraitType == ETrait.CAPITALIST) {
                gold += 0.2f;
            }
            var h = Hat;
            if (h != null) {
                gold += h.GoldBonus;
            }

            return gold;
        }

        public void SnapXP() {
            m_snappedXP = m_xp;
        }

        /// <summary>
        /// Writes the field directly, so no XP or level events fire on a revert.
        /// </summary>
        public void RevertXP() {
            if (m_snappedXP >= 0)
                m_xp = m_snappedXP;
        }

        /// <summary>
        /// VETERAN raises XP to at least the class's third threshold, and EXALTED to at least its
        /// sixth. The getter stores the raised value, so reading it changes m_xp for good. For
        /// example a VETERAN tank with 1000 XP becomes 12000, which is level 4.
        /// </summary>
        public int XP {
            get {
                if (TraitType == ETrait.VETERAN) {
                    uint[] xpValues = XpValues;
                    int requiredLevelId = Mathf.Min(2, xpValues.Length - 1);
                    m_xp = Mathf.Max((int)xpValues[requiredLevelId], m_xp);
                }
                if (TraitType == ETrait.EXALTED) {
                    uint[] xpValues = XpValues;
                    int requiredLevelId = Mathf.Min(5, xpValues.Length - 1);
                    m_xp = Mathf.Max((int)xpValues[requiredLevelId], m_xp);
                }
                return m_xp;
            }

            // oldLevel is read first through the getter, which may raise m_xp. The delta is sent
            // before the new value is stored, and an equal raw value fires nothing.
            set {
                if (m_xp != value) {
                    int oldLevel = CalculateLevel();
                    m_onXpChanged.Trigger(value - m_xp);
                    m_xp = value;
                    int newLevel = CalculateLevel();
                    if (oldLevel != newLevel) {
                        m_onLevelChanged.Trigger(newLevel, oldLevel);
                    }
                }
            }
        }

        public CVikingClass VikingClass {
            get {
                return m_class;
            }
            set {
                m_class = value;
            }
        }

        /// <summary>
        /// Eight ascending thresholds per class, giving levels 1 to 9.
        /// </summary>
        private uint[] XpValues {
            get {
                switch (VikingClass.GetIdEnum()) {
                case EVikingClassId.SNEAKY:
                    return K_SNEAKY_XP_VALUES;
                case EVikingClassId.SHOOTER:
                    return K_SHOOTER_XP_VALUES;
                case EVikingClassId.TANK:
                    return K_TANK_XP_VALUES;
                case EVikingClassId.SNIPER:
                    return K_SNIPER_XP_VALUES;
                case EVikingClassId.BERZERKER:
                    return K_BERSERKER_XP_VALUES;
                case EVikingClassId.MECHANIC:
                    return K_MECHANIC_XP_VALUES;
                default:
                    return K_TANK_XP_VALUES;
                }
            }
        }

        public int CalculateLevel() {
            return LevelEval(XP);
        }

        /// <summary>
        /// Level is 1 plus the number of thresholds that xp has reached. Comparing int with uint
        /// widens both to long, so negative XP gives level 1. Example: a shooter with 20000 XP
        /// passes 4800 and 17000 but not 30000, so level 3.
        /// </summary>
        public int LevelEval(int xp) {
            uint[] xpValues = XpValues;

            for (int i = 0; i < xpValues.Length; i++) {
                if (xp < xpValues[i]) {
                    return i + 1;
                }
            }

            return xpValues.Length + 1;
        }

        public float CalculateLevelProgression() {
            return LevelProgressionEval(XP);
        }

        /// <summary>
        /// Fraction of the way through the current level, and 1 at the top level. Example: a
        /// shooter with 20000 XP is level 3; its level started at 17000 and spans 13000, so (20000
        /// - 17000) / 13000 ≈ 0.23.
        /// </summary>
        public float LevelProgressionEval(int xp) {
            uint[] xpValues = XpValues;
            int currentLevel = LevelEval(xp);
            if (currentLevel > xpValues.Length) {
                return 1f;
            }
            float previousLevelXp = currentLevel > 1 ? xpValues[currentLevel - 2] : 0;
            float currentLevelTotalXp = xpValues[currentLevel - 1] - previousLevelXp;
            float xpThisLevel = xp - previousLevelXp;
            return xpThisLevel / currentLevelTotalXp;
        }

        #endregion

        public IVikingClass GetVikingClass() {
            return VikingClass;
        }

        /// <summary>
        /// Creates a new piece on each call; the NULL class gives an empty piece.
        /// </summary>
        public IPiece Build(PiecePosition pos, ILogicBoard board) {
            switch (VikingClass.GetIdEnum()) {
            case EVikingClassId.SHOOTER:
                return new CLogicVikingShooterPiece(pos, board, this);
            case EVikingClassId.TANK:
                return new CLogicVikingTankPiece(pos, board, this);
            case EVikingClassId.SNEAKY:
                return new CLogicVikingSneakyPiece(pos, board, this);
            case EVikingClassId.SNIPER:
                return new LogicVikingSniperPiece(pos, board, this);
            case EVikingClassId.MECHANIC:
                return new LogicVikingMechanicPiece(pos, board, this);
            case EVikingClassId.BERZERKER:
                return new LogicVikingBerzerkerPiece(pos, board, this);
            default:
                return new CLogicEmptyPiece(pos, board);
            }
        }

        /// <summary>
        /// The multiplier applies only when canAccumulateBonus is set: EAGER adds 0.2, GENIOUS 0.4,
        /// plus the hat's XP bonus. The product is rounded up to a whole number.
        /// </summary>
        public void GainXP(uint xpDelta, EXpRewardType? rewardGroup, bool canAccumulateBonus = false, bool canShareXp = false) {
            float multi = 1f;
            if (canAccumulateBonus) {
                var party = PartyManager.Party;
                var ship = party.Ship;
                if (TraitType == ETrait.EAGER) {
                    multi += 0.2f;
                }
                else if (TraitType == ETrait.GENIOUS) {
                    multi += 0.4f;
                }
                var h = Hat;
                if (h != null) {
                    multi += Hat.XpBonus;
                }

            }
            int xpDeltaPositive = Mathf.CeilToInt(xpDelta * multi);
            // Goes through the XP setter, so XP and level events fire, and through the getter, so
            // the trait XP floor applies.
            XP += xpDeltaPositive;

            // Valhalla is told the multiplied amount, only for the VIKINGS_ON_PART reward group.
            if (rewardGroup == EXpRewardType.VIKINGS_ON_PART && rewardGroup.HasValue) {
                ValhallaManager.NotifyXp(xpDeltaPositive);
            }

            // A MASTER viking passes the same amount, the reward group and itself in the array to
            // XpMasterShare, but only when sharing is allowed and a group is given.
            if (canShareXp && rewardGroup.HasValue && TraitType == ETrait.MASTER) {
                XpMasterShare xpShare = new XpMasterShare((uint)(xpDeltaPositive * 1f), rewardGroup.Value, new IVikingData[] {
                this});
                xpShare.Give();
            }
        }

        /// <summary>
        /// Building the string calls the Calculate* methods, so it reads the global party and the
        /// hat manager.
        /// </summary>
        public override string ToString() {
            return string.Format("[{0},{1},Level:{2},XP:{3},L:{4},E:{5},A:{6},{7}]", Name, TraitType, CalculateLevel(), XP, CalculateMaxLife(), CalculateMaxEnergy(), CalculateAttackPower(), GUID);
        }
    }

    /// <summary>
    /// Mirrors a live piece's damage taken, mana spent and alive state through its events. This
    /// lets the next piece built for the same slot or class be brought back to that state. Death
    /// sets the damage to 0.
    /// </summary>
    public class VikingObserver {
        LogicVikingPiece m_viking;
        int m_damage;
        int m_manaSpend;
        bool m_isAlive = true;

        /// <summary>
        /// Takes a first reading of the current values before subscribing, so a piece that is
        /// already hurt is recorded correctly.
        /// </summary>
        public VikingObserver(LogicVikingPiece viking) {
            m_viking = viking;
            var life = m_viking.Life;
            m_damage = life.MaxLife - life.CurrentLife;
            var mana = m_viking.Energy;
            m_manaSpend = mana.Maximum - mana.Current;
            m_isAlive = life.IsAlive;
            ((IEventRegister)life.OnHitTaken).Register(() => { m_damage = life.MaxLife - life.CurrentLife; });
            ((IEventRegister)life.OnHeal).Register(() => { m_damage = life.MaxLife - life.CurrentLife; });
            life.OnDeath.Register(() => {
                m_isAlive = false;
                m_damage = 0;
            });
            mana.OnChanged.Register((val) => { m_manaSpend = mana.Maximum - mana.Current; });
        }

        public bool IsAlive {
            get {
                return m_isAlive;
            }
        }

        public int DamageTaken {
            get {
                return m_damage;
            }
        }

        public int ManaSpent {
            get {
                return m_manaSpend;
            }
        }
    }

    /// <summary>
    /// One observer per party slot, indexed like Vikings; null means the slot has not been built
    /// since the last ResetLifeData. The dictionary plays the same role for default pieces, keyed
    /// by class.
    /// </summary>
    VikingObserver[] m_vikingObservers = new VikingObserver[MAX_PARTY_SIZE];
    Dictionary<EVikingClassId, VikingObserver> m_defautVikingObservers = new Dictionary<EVikingClassId, VikingObserver>();

    /// <summary>
    /// A transaction result whose Successful is always false.
    /// </summary>
    private class NotFinishedTransactionResult : ITransactionResult {

        public NotFinishedTransactionResult(IEconomyTransaction t) {
            Transaction = t;
        }

        public bool Successful {
            get {
                return false;
            }
        }

        public IEconomyTransaction Transaction {
            get;
            private set;
        }

        public string Name {
            get {
                return "NotFinishedTransactionResult";
            }
        }

        public string Description {
            get {
                return "NotFinishedTransactionResultDescription";
            }
        }
    }

    /// <summary>
    /// All persisted party state; Serialize writes this object and Construct reads it. Each entry
    /// of Vikings is a pool index plus 1, with 0 for an empty slot; for example Vikings[2] = 1
    /// points at VikingPool[0].
    /// </summary>
    class CInternalVikingParty {
        CVikingData[] m_datas;
        public CInternalVikingParty() {
            Ship = new ShipData();
            Vikings = new int[MAX_PARTY_SIZE];
            Progression = new WorldProgression();
            VikingPool = new List<CVikingData>();
            Economy = new Economy();
        }

        public bool FinishTutorial { get; set; }

        public WorldProgression Progression { get; set; }

        public List<CVikingData> VikingPool { get; set; }



        public Economy Economy { get; set; }

        /// <summary>
        /// Refills the same cached array on every read, so a caller holding the array sees it
        /// change. Empty or out-of-range codes get a new blank CVikingData, so entries are never
        /// null.
        /// </summary>
        public CVikingData[] VikingData {
            get {
                if (m_datas == null || m_datas.Length != Vikings.Length)
                    m_datas = new CVikingData[Vikings.Length];
                for (int i = 0; i < Vikings.Length; ++i)
                    m_datas[i] = GetVikingDataFromPool(VikingPoolCode(Vikings[i]));
                return m_datas;
            }
        }

        CVikingData GetVikingDataFromPool(int poolCode) {
            if (poolCode >= 0 && poolCode < VikingPool.Count) {
                return VikingPool[poolCode];
            }
            return new CVikingData();
        }

        /// <summary>
        /// Code 0, an empty slot, maps to -1, which GetVikingDataFromPool turns into a blank
        /// record.
        /// </summary>
        int VikingPoolCode(int intArrayCode) {
            return intArrayCode - 1;
        }

        int VikingIntArrayCode(int poolCode) {
            return poolCode + 1;
        }

        public int[] Vikings { get; set; }

        public ShipData Ship { get; set; }

        /// <summary>
        /// Links the economy back to the owning party.
        /// </summary>
        public void SetParty(CVikingParty party) {
            Economy.SetParty(party);
        }

        public override string ToString() {
            return string.Format("[CInternalVikingParty: FinishTutorial={0}, Progression={1}, VikingPool={2}, Economy={3}, VikingData={4}, Vikings={5}, Ship={6}]", FinishTutorial, Progression, Utils.Serialize(VikingPool), Economy, Utils.Serialize(VikingData), Utils.Serialize(Vikings), Ship);
        }
    }

    #region PrivateData

    CInternalVikingParty m_internal;
    IChangedValueEventListener m_valueChangedEventListener;

    #endregion PrivateData

    CEventSlot<IVikingData> _onVikingHire = new CEventSlot<IVikingData>();

    public IEventRegister<IVikingData> OnVikingHire {
        get {
            return _onVikingHire;
        }
    }

    CEventSlot<IVikingData, int, int> _onVikingLevelUp = new CEventSlot<IVikingData, int, int>();
    public IEventRegister<IVikingData, int, int> OnVikingLevelUp {
        get {
            return _onVikingLevelUp;
        }
    }

    /// <summary>
    /// Private; the inner state must be linked to this party before use, which this constructor
    /// does.
    /// </summary>
    CVikingParty(CInternalVikingParty intern) {
        m_internal = intern;
        intern.SetParty(this);
    }

    /// <summary>
    /// Slots 2 and 3 are always open. Slot 1 needs BunkBed, slot 4 Sidecar and slot 0 WiderDeck;
    /// any other index is closed.
    /// </summary>
    public bool IsOpenSlot(int slot) {
        if (slot == 2 || slot == 3) {
            return true;
        } else if (slot == 1) {
            return Ship.Contains(ShipUpgradeFactory.BunkBed);
        } else if (slot == 4) {
            return Ship.Contains(ShipUpgradeFactory.Sidecar);
        } else if (slot == 0) {
            return Ship.Contains(ShipUpgradeFactory.WiderDeck);
        }
        return false;
    }

    #region IVikingParty implementation

    /// <summary>
    /// Sums over all five slots; empty slots give blank data, which adds no trait bonus.
    /// </summary>
    public float GoldBonus {
        get {
            float v = 0f;
            for (int i = 0; i < MAX_PARTY_SIZE; ++i)
                v += GetVikingData(i).CalculateGoldBonus();
            return v;
        }
    }

    public float FuelBonus {
        get {
            float v = 0f;
            for (int i = 0; i < MAX_PARTY_SIZE; ++i)
                v += GetVikingData(i).CalculateFuelBonus();
            return v;
        }
    }

    public IWorldProgression Progression {
        get {
            return m_internal.Progression;
        }
    }

    public IEconomy Economy {
        get {
            return m_internal.Economy;
        }
    }

    public bool IsEmpty {
        get {
            return PartySize == 0;
        }
    }

    /// <summary>
    /// Counts the slots whose class is not NULL. It reads the inner slot data directly, so the slot
    /// holding code 1 counts even while CanUseThork is false, unlike GetVikingData.
    /// </summary>
    public int PartySize {
        get {
            return m_internal.VikingData.Count(data => { return !data.GetVikingClass().Equals(NullVikingClass); });
        }
    }

    public IShip Ship {
        get {
            return m_internal.Ship;
        }
    }

    public bool Exists(Guid guid) {
        return GetViking(guid) != null;
    }

    /// <summary>
    /// True until the first named node is cleared, false after that until the second is also
    /// cleared, then true again.
    /// </summary>
    public bool CanUseThork() {
        var isWorldOneComplete = m_internal.Progression.ClearedNode("Level 1-4_Act3Level1-4");
        var isWorldTwoComplete = m_internal.Progression.ClearedNode("Level 2-4_Act3Level2-4");
        return !isWorldOneComplete || isWorldTwoComplete;
    }

    /// <summary>
    /// Linear search of the pool; returns the first GUID match, or null.
    /// </summary>
    public IVikingData GetViking(Guid guid) {
        var l = m_internal.VikingPool;
        for (int i = 0; i < l.Count; ++i) {
            var d = l[i];
            if (d.GUID == guid)
                return d;
        }
        return null;
    }
    /// <summary>
    /// After this, every slot and class builds fresh at full life and energy, and dead vikings can
    /// be built again.
    /// </summary>
    public void ResetLifeData() {

        for (int i = 0; i < m_vikingObservers.Length; ++i) {
            m_vikingObservers[i] = null;
        }
        m_defautVikingObservers.Clear();
    }

    /// <summary>
    /// Takes the largest hat party bonus, not the sum; hats giving 1 and 2 yield 2. The result is
    /// never below 0.
    /// </summary>
    public int PartyLifeBonus {
        get {
            int bonus = 0;
            for (int i = 0; i < MAX_PARTY_SIZE; ++i) {
                var data = GetVikingData(i);
                var h = HatManager.GetHat(data);
                if (h != null) {
                    bonus = Mathf.Max(bonus, h.PartyLifeBonus);
                }
            }
            return bonus;
        }
    }

    public int PartyAttackBonus {
        get {
            int bonus = 0;
            for (int i = 0; i < MAX_PARTY_SIZE; ++i) {
                var data = GetVikingData(i);
                var h = HatManager.GetHat(data);
                if (h != null) {
                    bonus = Mathf.Max(bonus, h.PartyAttackBonus);
                }
            }
            return bonus;
        }
    }

    /// <summary>
    /// Ids past the array, slots never built, and living observers all count as alive; a negative
    /// id throws.
    /// </summary>
    public bool IsAlive(int id) {
        return id >= m_vikingObservers.Length || m_vikingObservers[id] == null || m_vikingObservers[id].IsAlive;
    }

    public IPiece BuildDefaultShooter(PiecePosition pos, ILogicBoard board) {
        return BuildDefaultViking(EVikingClassId.SHOOTER, pos, board);
    }

    public IPiece BuildDefaultSneaky(PiecePosition pos, ILogicBoard board) {
        return BuildDefaultViking(EVikingClassId.SNEAKY, pos, board);
    }

    public IPiece BuildDefaultTank(PiecePosition pos, ILogicBoard board) {
        return BuildDefaultViking(EVikingClassId.TANK, pos, board);
    }

    public IPiece BuildDefaultSniper(PiecePosition pos, ILogicBoard board) {
        return BuildDefaultViking(EVikingClassId.SNIPER, pos, board);
    }

    public IPiece BuildDefaultMechanic(PiecePosition pos, ILogicBoard board) {
        return BuildDefaultViking(EVikingClassId.MECHANIC, pos, board);
    }

    public IPiece BuildDefaultBerzerker(PiecePosition pos, ILogicBoard board) {
        return BuildDefaultViking(EVikingClassId.BERZERKER, pos, board);
    }

    /// <summary>
    /// Returns an empty piece for NULL or when the previous default of this class died. Otherwise
    /// it uses the first pool viking of that class, or a random store viking when there is none,
    /// and passes the previous observer's damage and mana on to the new piece.
    /// </summary>
    IPiece BuildDefaultViking(EVikingClassId type, PiecePosition pos, ILogicBoard board) {
        IPiece piece = new CLogicEmptyPiece(pos, board);
        VikingObserver observer;

        m_defautVikingObservers.TryGetValue(type, out observer);
        if (type == EVikingClassId.NULL || (observer != null && !observer.IsAlive))
            return piece;

        IVikingData data = null;
        data = m_internal.VikingPool.FirstOrDefault((d) => { return d.VikingClass.GetIdEnum() == type; });

        switch (type) {
        case EVikingClassId.SHOOTER:
            piece = new CLogicVikingShooterPiece(pos, board, data ?? CStore.RandomShooter);
            break;
        case EVikingClassId.SNEAKY:
            piece = new CLogicVikingSneakyPiece(pos, board, data ?? CStore.RandomSneaky);
            break;
        case EVikingClassId.TANK:
            piece = new CLogicVikingTankPiece(pos, board, data ?? CStore.RandomTank);
            break;
        case EVikingClassId.SNIPER:
            piece = new LogicVikingSniperPiece(pos, board, data ?? CStore.RandomSniper);
            break;
        case EVikingClassId.MECHANIC:
            piece = new LogicVikingMechanicPiece(pos, board, data ?? CStore.RandomValkyrie);
            break;
        case EVikingClassId.BERZERKER:
            piece = new LogicVikingBerzerkerPiece(pos, board, data ?? CStore.RandomBerzerker);
            break;
        }

        // Each of the six class branches creates a LogicVikingPiece, so the cast holds for those
        // cases; the new observer replaces the old one before the old readings are applied.
        var l = (LogicVikingPiece)piece;
        m_defautVikingObservers[type] = new VikingObserver(l);
        if (observer != null) {
            l.Life.TakeDamage(observer.DamageTaken);
            // Energy is consumed one unit per loop pass, ManaSpent times.
            for (int i = 0; i < observer.ManaSpent; ++i)
                l.Energy.Consume();
        }

        return piece;
    }

    /// <summary>
    /// Refuses dead slots with an empty piece; id must not be negative, or the array index throws.
    /// When Build returns something other than a LogicVikingPiece, such as for a blank slot, no
    /// observer is recorded.
    /// </summary>
    public IPiece BuildViking(int id, PiecePosition pos, ILogicBoard board) {
        if (id < m_internal.VikingData.Length && m_internal.VikingData[id] != null && (m_vikingObservers[id] == null || m_vikingObservers[id].IsAlive)) {
            var p = ((CVikingData)GetVikingData(id)).Build(pos, board);
            var l = p as LogicVikingPiece;
            if (l != null) {
                var observer = m_vikingObservers[id];
                m_vikingObservers[id] = new VikingObserver(l);
                if (observer != null) {
                    l.Life.TakeDamage(observer.DamageTaken);
                    for (int i = 0; i < observer.ManaSpent; ++i)
                        l.Energy.Consume();
                }
            }
            return p;
        }
        return new CLogicEmptyPiece(pos, board);
    }

    /// <summary>
    /// Keeps only the last listener given; each call replaces the one before.
    /// </summary>
    public void AddChangedValuesListener(IChangedValueEventListener eventListener) {
        m_valueChangedEventListener = eventListener;
    }

    /// <summary>
    /// An empty string or "{}" yields a fresh default state; anything else is deserialized. A null
    /// jsonData throws.
    /// </summary>
    public static IVikingParty Construct(object jsonData) {
        var intern = new CInternalVikingParty();
        var val = jsonData.ToString();
        if (val.Length > 0 && val != "{}") {
            intern = JsonAdapter.DeserializeObject<CInternalVikingParty>(val);
        }
        var party = new CVikingParty(intern);
        return party;
    }

    public string Serialize() {
        return JsonAdapter.SerializeObject(m_internal);
    }

    /// <summary>
    /// poolPos is the stored 1-based code, not a raw pool index. Any other slot holding the same
    /// code is cleared, so a viking sits in one slot only. Example: moving code 3 from slot 0 to
    /// slot 1 turns [3,0,0,0,0] into [0,3,0,0,0].
    /// </summary>
    public void SetViking(int partyPos, int poolPos) {
        if (partyPos >= m_internal.Vikings.Length || partyPos < 0) {
            Debug.LogError(string.Format("Try to cycle a position({0}) to a non existent position in a party({1})", partyPos, m_internal.VikingData.Length));
            return;
        }
        for (int i = 0; i < m_internal.Vikings.Length; ++i) {
            if (m_internal.Vikings[i] == poolPos) {
                m_internal.Vikings[i] = 0;
            }
            m_internal.Vikings[partyPos] = poolPos;
        }

        // Needed because the loop may clear partyPos itself when it reaches that slot after
        // setting it.
        m_internal.Vikings[partyPos] = poolPos;

        DataGathering.Achievements.CheckPartyHatAcheivements();
    }

    /// <summary>
    /// Clears only the slot code; the slot's observer stays until ResetLifeData.
    /// </summary>
    public void RemoveViking(int pos) {
        if (pos >= m_internal.Vikings.Length || pos < 0) {
            Debug.LogError(string.Format("Try to cycle a position({0}) to a non existent position in a party({1})", pos, m_internal.VikingData.Length));
            return;
        }
        m_internal.Vikings[pos] = 0;
    }

    /// <summary>
    /// Returns a blank record for an out-of-range slot, or for a slot holding code 1 (the first
    /// pool entry) while CanUseThork is false.
    /// </summary>
    public IVikingData GetVikingData(int pos) {
        if (pos < m_internal.VikingData.Length && pos >= 0 && m_internal.VikingData[pos] != null) {
            int val = m_internal.Vikings[pos];
            if (val != 1 || CanUseThork()) {
                return m_internal.VikingData[pos];
            }
        }
        return new CVikingData();
    }

    /// <summary>
    /// A new list of new instances on each call, with NULL first.
    /// </summary>
    public static IList<IVikingClass> AllVikingClasses {
        get {
            return new List<IVikingClass>() {
                NullVikingClass,
                ShooterVikingClass,
                SneakyVikingClass,
                TankVikingClass,
                SniperVikingClass,
                MechanicVikingClass,
                BerzerkerVikingClass
            };
        }
    }

    /// <summary>
    /// Each read creates a new instance, so compare these with Equals, not ==.
    /// </summary>
    public static IVikingClass NullVikingClass {
        get {
            return new CVikingClass(EVikingClassId.NULL);
        }
    }

    public static IVikingClass ShooterVikingClass {
        get {
            return new CVikingClass(EVikingClassId.SHOOTER);
        }
    }

    public static IVikingClass SneakyVikingClass {
        get {
            return new CVikingClass(EVikingClassId.SNEAKY);
        }
    }

    public static IVikingClass TankVikingClass {
        get {
            return new CVikingClass(EVikingClassId.TANK);
        }
    }

    public static IVikingClass SniperVikingClass {
        get {
            return new CVikingClass(EVikingClassId.SNIPER);
        }
    }

    public static IVikingClass MechanicVikingClass {
        get {
            return new CVikingClass(EVikingClassId.MECHANIC);
        }
    }

    public static IVikingClass BerzerkerVikingClass {
        get {
            return new CVikingClass(EVikingClassId.BERZERKER);
        }
    }

    /// <summary>
    /// Runs only while the pool is empty and fires no hire events. StartingCount lives outside the
    /// serialized state, so it is not saved. Slot 2 gets code 1, the first starting viking.
    /// </summary>
    public void AddStartingParty(IVikingData[] datas) {
        if (m_internal.VikingPool.Count != 0)
            return ;
        
        for (int i = 0; i < datas.Length; ++i) {
            m_internal.VikingPool.Add(new CVikingData(datas[i]));
        }

        StartingCount = datas.Length;

        if (datas.Length > 0)
            m_internal.Vikings[2] = 1; 
    }

    /// <summary>
    /// The pool stores a copy, but the hire event receives the original object.
    /// </summary>
    public void AddVikingToPool(IVikingData data) {
        m_internal.VikingPool.Add(new CVikingData(data));
        _onVikingHire.Trigger(data);
    }

    /// <summary>
    /// The price comes from CStore.Evaluate. The viking is added only on success, and the result is
    /// returned either way.
    /// </summary>
    public ITransactionResult BuyViking(IVikingData data) {
        var transaction = Economy.Make(CStore.Evaluate(this, data));
        if (transaction.Successful) {
            AddVikingToPool(data);
        }
        return transaction;
    }

    public int StartingCount { get; private set; }

    /// <summary>
    /// A new list, but its items are the live pool records.
    /// </summary>
    public List<IVikingData> Pool {
        get {
            var l = new List<IVikingData>();
            foreach (var d in m_internal.VikingPool) {
                l.Add(d);
            }
            return l;
        }
    }

    /// <summary>
    /// CVikingData keeps reference equality, so only the pool records themselves match, not the
    /// object passed to AddVikingToPool.
    /// </summary>
    public bool IsInUse(IVikingData data) {
        return m_internal.VikingData.Contains(data);
    }

    public bool FinishTutorial {
        get {
            return m_internal.FinishTutorial;
        }
        set {
            m_internal.FinishTutorial = value;
        }
    }

    #endregion IVikingParty implementation
}
