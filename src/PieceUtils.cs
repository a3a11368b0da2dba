/*
 * Maps level pieces between three forms: the EType enum, short text codes, and the logic piece
 * classes that implement them. EType values are grouped into category lists, which feed a
 * name-keyed dictionary and parallel key/value lists. ToType turns an EType into a class. ToEnum
 * turns a live piece back into an EType, first by exact class and then by the piece's ID or
 * Direction. GetCodes and Definitions produce the strings that describe a piece, and Interpret
 * parses a code or enum name back to an EType through a reverse table that is built lazily on the
 * first call.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Static-only helper class. Its static fields are initialized in textual order, so each list must
/// stay declared above any field whose initializer reads it; otherwise that initializer would see
/// null.
/// </summary>
public class PieceUtils
{
    /// <summary>
    /// Values are explicit and sparse by group. ToEnum adds IDs to DOOR0 and LEVER0, and the
    /// reverse table walks the values in numeric order, so renumbering can change both results.
    /// </summary>
    public enum EType : int
    {
        EMPTY = 0,

        SLOT0 = 1,
        SLOT1 = 2,
        SLOT2 = 3,
        SLOT3 = 4,
        SLOT4 = 5,

        GOLD_FLOWER = 6,
        GOLD_BUSH = 7,
        /// <summary>
        /// ToType maps this value to CLogicChestPiece, but it is not in K_CHESTS, so ToEnum never
        /// yields it for a chest; it survives mainly through its code "C".
        /// </summary>
        DEPRECATED_EMPTY_CHEST = 8,
        CHEST_HEALTH = 9,
        CHEST_MANA = 10,

        SHOOTER = 11,
        SNEAKY = 12,
        TANK = 13,

        /// <summary>
        /// DOOR0..DOOR9 must stay consecutive, because ToEnum computes DOOR0 + ID (ID 3 gives 14 +
        /// 3 = 17, DOOR3).
        /// </summary>
        DOOR0 = 14,
        DOOR1 = 15,
        DOOR2 = 16,
        DOOR3 = 17,
        DOOR4 = 18,
        DOOR5 = 19,
        DOOR6 = 20,
        DOOR7 = 21,
        DOOR8 = 22,
        DOOR9 = 23,

        /// <summary>
        /// LEVER0..LEVER9 must stay consecutive for the same reason as the doors (ID 2 gives 24 + 2
        /// = 26, LEVER2).
        /// </summary>
        LEVER0 = 24,
        LEVER1 = 25,
        LEVER2 = 26,
        LEVER3 = 27,
        LEVER4 = 28,
        LEVER5 = 29,
        LEVER6 = 30,
        LEVER7 = 31,
        LEVER8 = 32,
        LEVER9 = 33,

        DUMMY = 34,
        MUTANT_SNAIL = 35,
        VULCAN_SNAIL = 36,

        WOODEN_TRAP_NORTH = 37,
        WOODEN_TRAP_SOUTH = 38,
        WOODEN_TRAP_WEST = 39,
        WOODEN_TRAP_EAST = 40,

        MUTANT_SNAIL_ARMORED = 41,
        VULCAN_SNAIL_ARMORED = 42,

        PUTRID = 43,
        TREASURE_SNAIL = 44,
        TEMPLE_SNAIL = 45,
        MOON_SNAIL = 46,

        SPIDER = 47,
        TOXIC_SPIDER = 48,

        TEMPLE_SNAIL_ARMORED = 49,
        MOON_SNAIL_ARMORED = 50,
        ELDALIX = 51,

        STONE_TRAP_NORTH = 52,
        STONE_TRAP_SOUTH = 53,
        STONE_TRAP_WEST = 54,
        STONE_TRAP_EAST = 55,

        EVIL_SNAIL = 56,
        LAVA_SNAIL = 57,
        FAT_SNAIL = 58,
        EVIL_SNAIL_ARMORED = 59,
        LAVA_SNAIL_ARMORED = 60,

        SPIKE_TRAP = 61,

        FIRE_TRAP_NORTH = 62,
        FIRE_TRAP_SOUTH = 63,
        FIRE_TRAP_WEST = 64,
        FIRE_TRAP_EAST = 65,

        HIT_TEST_PIECE = 66,
		
        REQUIREMENT0  = 67,
        REQUIREMENT1  = 68,
        REQUIREMENT2  = 69,
        REQUIREMENT3  = 70,
        REQUIREMENT4  = 71,
        
        NO_REQUIREMENT0  = 72,
        NO_REQUIREMENT1  = 73,
        NO_REQUIREMENT2  = 74,
        NO_REQUIREMENT3  = 75,
        NO_REQUIREMENT4  = 76,
		
		SNIPER = 77,
		MECHANIC = 78,
		BERZERKER = 79,
		
		CURSED_CHEST = 80,

		VIP0 = 81,
		VIP1 = 82,
		VIP2 = 83,
		VIP3 = 84,
		VIP4 = 85,
		VIP5 = 86,
		VIP6 = 87,
		VIP7 = 88,
		VIP8 = 89,
		VIP9 = 90,

		/// <summary>
		/// CHEST0..CHEST9 are looked up by position in K_CHESTS, not by value arithmetic, so their
		/// list order matters more than their numbers.
		/// </summary>
		CHEST0 = 91,
		CHEST1 = 92,
		CHEST2 = 93,
		CHEST3 = 94,
		CHEST4 = 95,
		CHEST5 = 96,
		CHEST6 = 97,
		CHEST7 = 98,
		CHEST8 = 99,
		CHEST9 = 100,
		
		AMBASSADOR = 101,

		PIRATE_MELEE = 102,
		PIRATE_VULCAN = 103,
		PIRATE_PUTRID = 104,
		PIRATE_AMBASSADOR = 105,

		BEAST = 106,
		UBER_BEAST = 107
    }
	
	/// <summary>
	/// Returns the shared class object held by CVikingParty for the six viking types. Every other
	/// value, EMPTY included, gets NullVikingClass instead of null, so callers need no null check.
	/// </summary>
	public static IVikingClass GetVikingClass(EType pieceType)
	{
		switch (pieceType)
		{
			case EType.SHOOTER: return CVikingParty.ShooterVikingClass;
			case EType.SNEAKY: return CVikingParty.SneakyVikingClass;
			case EType.TANK: return CVikingParty.TankVikingClass;
			case EType.SNIPER: return CVikingParty.SniperVikingClass;
			case EType.MECHANIC: return CVikingParty.MechanicVikingClass;
			case EType.BERZERKER: return CVikingParty.BerzerkerVikingClass;
			default: return CVikingParty.NullVikingClass;
		}
	}
	
    /// <summary>
    /// The six playable viking types; the same set GetVikingClass and ToType handle with dedicated
    /// viking classes.
    /// </summary>
    public static readonly List<EType> K_VIKINGS = new List<EType>{EType.SHOOTER, EType.SNEAKY, EType.TANK, EType.SNIPER, EType.MECHANIC, EType.BERZERKER};
    /// <summary>
    /// Slots, requirements and no-requirements; ToType maps all fifteen to CLogicEmptyPiece, so
    /// they carry meaning only through their EType or code, not through a distinct class.
    /// </summary>
    public static readonly List<EType> K_ENTITIES = new List<EType>{ EType.SLOT0,
                                                                     EType.SLOT1,
                                                                     EType.SLOT2,
                                                                     EType.SLOT3,
                                                                     EType.SLOT4,

                                                                     EType.REQUIREMENT0,
                                                                     EType.REQUIREMENT1,
                                                                     EType.REQUIREMENT2,
                                                                     EType.REQUIREMENT3,
                                                                     EType.REQUIREMENT4,

                                                                     EType.NO_REQUIREMENT0,
                                                                     EType.NO_REQUIREMENT1,
                                                                     EType.NO_REQUIREMENT2,
                                                                     EType.NO_REQUIREMENT3,
                                                                     EType.NO_REQUIREMENT4
                                                                 };
    /// <summary>
    /// Three trap kinds times four directions. ToEnum rebuilds the exact entry from the trap's
    /// class plus its Direction, since ToType collapses each kind's four directions to one class.
    /// </summary>
    public static readonly List<EType> K_TRAPS = new List<EType>{ EType.WOODEN_TRAP_EAST, EType.WOODEN_TRAP_WEST, EType.WOODEN_TRAP_NORTH, EType.WOODEN_TRAP_SOUTH,
                                                                  EType.STONE_TRAP_EAST, EType.STONE_TRAP_WEST, EType.STONE_TRAP_NORTH, EType.STONE_TRAP_SOUTH,
                                                                  EType.FIRE_TRAP_EAST, EType.FIRE_TRAP_WEST, EType.FIRE_TRAP_NORTH, EType.FIRE_TRAP_SOUTH};
    /// <summary>
    /// Includes CURSED_CHEST and AMBASSADOR alongside the snails. This list order is also the order
    /// of MonstersStrings.
    /// </summary>
    public static readonly List<EType> K_MONSTERS = new List<EType>{EType.DUMMY, EType.MUTANT_SNAIL, EType.VULCAN_SNAIL, EType.MUTANT_SNAIL_ARMORED, EType.VULCAN_SNAIL_ARMORED, EType.PUTRID, 
                                                                    EType.TREASURE_SNAIL, EType.TEMPLE_SNAIL, EType.MOON_SNAIL, EType.SPIDER, EType.TOXIC_SPIDER, EType.TEMPLE_SNAIL_ARMORED, EType.MOON_SNAIL_ARMORED,
																	EType.ELDALIX, EType.EVIL_SNAIL, EType.LAVA_SNAIL, EType.FAT_SNAIL, EType.EVIL_SNAIL_ARMORED, EType.LAVA_SNAIL_ARMORED, EType.CURSED_CHEST, EType.AMBASSADOR,
																	EType.PIRATE_MELEE, EType.PIRATE_VULCAN, EType.PIRATE_PUTRID, EType.PIRATE_AMBASSADOR, EType.BEAST, EType.UBER_BEAST};
    public static readonly List<EType> K_COLLECTIBLES = new List<EType>{ EType.GOLD_FLOWER, EType.GOLD_BUSH};
    /// <summary>
    /// Index equals chest ID in ToEnum: IDs 0..9 give CHEST0..CHEST9, ID 10 gives CHEST_HEALTH, ID
    /// 11 gives CHEST_MANA, and anything else leaves the result EMPTY.
    /// </summary>
    public static readonly List<EType> K_CHESTS = new List<EType>{EType.CHEST0, EType.CHEST1, EType.CHEST2, EType.CHEST3, EType.CHEST4, EType.CHEST5, EType.CHEST6, EType.CHEST7, EType.CHEST8, EType.CHEST9, EType.CHEST_HEALTH, EType.CHEST_MANA};
    public static readonly List<EType> K_OTHERS = new List<EType>{EType.EMPTY};
    public static readonly List<EType> K_TEST = new List<EType>{EType.HIT_TEST_PIECE};
    /// <summary>
    /// SPIKE_TRAP is grouped here rather than in K_TRAPS, and ToType maps it to CLogicEmptyPiece.
    /// </summary>
    public static readonly List<EType> K_SLOT_ELEMENTS = new List<EType>{EType.SPIKE_TRAP};

    public static readonly List<EType> K_DOORS = new List<EType>{EType.DOOR0, EType.DOOR1, EType.DOOR2, EType.DOOR3, EType.DOOR4, EType.DOOR5, EType.DOOR6, EType.DOOR7, EType.DOOR8, EType.DOOR9};
    public static readonly List<EType> K_LEVERS = new List<EType>{EType.LEVER0, EType.LEVER1, EType.LEVER2, EType.LEVER3, EType.LEVER4, EType.LEVER5, EType.LEVER6, EType.LEVER7, EType.LEVER8, EType.LEVER9};
    public static readonly List<EType> K_VIPS = new List<EType>{EType.VIP0, EType.VIP1, EType.VIP2, EType.VIP3, EType.VIP4, EType.VIP5, EType.VIP6, EType.VIP7, EType.VIP8, EType.VIP9};

    /// <summary>
    /// Category display name to type list. The values are the same list instances as the K_ lists,
    /// not copies, so a change to one shows up through both.
    /// </summary>
    public static readonly Dictionary<string, List<EType>> K_PIECES_TYPES = new Dictionary<string, List<EType> >
    {
        {"Vikings", K_VIKINGS},
        {"Monsters", K_MONSTERS},
        {"Traps", K_TRAPS},
        {"Chests", K_CHESTS},
        {"Other Collectibles", K_COLLECTIBLES},
        {"Doors", K_DOORS},
        {"Levers", K_LEVERS},
        {"Slot Elements", K_SLOT_ELEMENTS},
        {"VIPs", K_VIPS},
        {"Entities", K_ENTITIES},
        {"Others", K_OTHERS},
        {"Test", K_TEST},
    };

    /// <summary>
    /// Dictionary.Keys and Values enumerate in matching order, so KEYS[i] names the list at
    /// VALUES[i]. Both are snapshots taken at initialization and won't track later dictionary
    /// changes.
    /// </summary>
    public static readonly List<string> K_PIECES_TYPES_KEYS = new List<string>(K_PIECES_TYPES.Keys);
    public static readonly List<List<EType>> K_PIECES_TYPES_VALUES = new List<List<EType>>(K_PIECES_TYPES.Values);

    /// <summary>
    /// Turns an enum value into its identifier, e.g. MUTANT_SNAIL becomes "MUTANT_SNAIL"; used to
    /// build the string arrays below.
    /// </summary>
    public static readonly System.Converter<EType, string> _enumToString = (t) => t.ToString();
    /// <summary>
    /// Built once from K_MONSTERS at type initialization. Adding to the Monsters list later leaves
    /// this array unchanged.
    /// </summary>
    private static readonly string[] K_MONSTERS_STRINGS = K_MONSTERS.ConvertAll<string>(_enumToString).ToArray();
    private static readonly string[] K_VIPS_STRINGS = K_VIPS.ConvertAll<string>(_enumToString).ToArray();

    /// <summary>
    /// Short codes per type; the first code of a list is not treated specially anywhere here. Case
    /// is ignored by Interpret, and a code must be unique across types and must not equal any enum
    /// name, or the reverse table will skip or throw on it.
    /// </summary>
    private static readonly Dictionary<EType, List<string> > _codes = new Dictionary<EType, List<string> >
    {
        {EType.SHOOTER,                    new List<string>{"SH"}},
        {EType.SNEAKY,                     new List<string>{"SN"}},
        {EType.TANK,                       new List<string>{"T", "TK"}},
        {EType.SNIPER,                     new List<string>{"SNP"}},
        {EType.MECHANIC,                   new List<string>{"MC"}},
        {EType.BERZERKER,                  new List<string>{"BZ"}},
        {EType.SLOT0,                      new List<string>{"S0"}},
        {EType.SLOT1,                      new List<string>{"S1"}},
        {EType.SLOT2,                      new List<string>{"S2"}},
        {EType.SLOT3,                      new List<string>{"S3"}},
        {EType.SLOT4,                      new List<string>{"S4"}},
        {EType.GOLD_FLOWER,                new List<string>{"F", "GF"}},
        {EType.GOLD_BUSH,                  new List<string>{"B", "GB"}},
        {EType.DEPRECATED_EMPTY_CHEST,     new List<string>{"C"}},
        {EType.CHEST_HEALTH,               new List<string>{"CH", "CL"}},
        {EType.CHEST_MANA,                 new List<string>{"CM", "CE"}},
        {EType.DUMMY,                      new List<string>{"MM"}},
        {EType.AMBASSADOR,                 new List<string>{"A"}},
        {EType.MUTANT_SNAIL,               new List<string>{"M", "MS"}},
        {EType.VULCAN_SNAIL,               new List<string>{"V"}},
        {EType.WOODEN_TRAP_EAST,           new List<string>{"E", ">"}},
        {EType.WOODEN_TRAP_WEST,           new List<string>{"W", "<"}},
        {EType.WOODEN_TRAP_NORTH,          new List<string>{"N"}},
        {EType.WOODEN_TRAP_SOUTH,          new List<string>{"S"}},
        {EType.PUTRID,                     new List<string>{"PT"}},
        {EType.MUTANT_SNAIL_ARMORED,       new List<string>{"MA"}},
        {EType.VULCAN_SNAIL_ARMORED,       new List<string>{"VA"}},
        {EType.TREASURE_SNAIL,             new List<string>{"TR"}},
		{EType.CURSED_CHEST,               new List<string>{"CC"}},
		{EType.PIRATE_MELEE,               new List<string>{"PM"}},
		{EType.PIRATE_VULCAN,              new List<string>{"PV"}},
		{EType.PIRATE_PUTRID,              new List<string>{"PP"}},
		{EType.PIRATE_AMBASSADOR,          new List<string>{"PA"}},

        {EType.TEMPLE_SNAIL,               new List<string>{"TS"}},
        {EType.MOON_SNAIL,                 new List<string>{"MN"}},
        {EType.TOXIC_SPIDER,               new List<string>{"TX"}},
        {EType.SPIDER,                     new List<string>{"SP"}},
        {EType.ELDALIX,                new List<string>{"RS"}},
        {EType.STONE_TRAP_EAST,            new List<string>{"STE"}},
        {EType.STONE_TRAP_WEST,            new List<string>{"STW"}},
        {EType.STONE_TRAP_NORTH,           new List<string>{"STN"}},
        {EType.STONE_TRAP_SOUTH,           new List<string>{"STS"}},

        {EType.TEMPLE_SNAIL_ARMORED,       new List<string>{"TSA"}},
        {EType.MOON_SNAIL_ARMORED,         new List<string>{"MNA"}},
        {EType.EVIL_SNAIL,                 new List<string>{"ES"}},
        {EType.LAVA_SNAIL,                 new List<string>{"LS"}},
        {EType.FAT_SNAIL,                 new List<string>{"FS"}},
        {EType.EVIL_SNAIL_ARMORED,         new List<string>{"EA"}},
        {EType.LAVA_SNAIL_ARMORED,         new List<string>{"LA"}},

        {EType.FIRE_TRAP_EAST,             new List<string>{"FTE"}},
        {EType.FIRE_TRAP_WEST,             new List<string>{"FTW"}},
        {EType.FIRE_TRAP_NORTH,            new List<string>{"FTN"}},
        {EType.FIRE_TRAP_SOUTH,            new List<string>{"FTS"}},

        {EType.DOOR0,                      new List<string>{"D0"}},
        {EType.DOOR1,                      new List<string>{"D1"}},
        {EType.DOOR2,                      new List<string>{"D2"}},
        {EType.DOOR3,                      new List<string>{"D3"}},
        {EType.DOOR4,                      new List<string>{"D4"}},
        {EType.DOOR5,                      new List<string>{"D5"}},
        {EType.DOOR6,                      new List<string>{"D6"}},
        {EType.DOOR7,                      new List<string>{"D7"}},
        {EType.DOOR8,                      new List<string>{"D8"}},
        {EType.DOOR9,                      new List<string>{"D9"}},

        {EType.LEVER0,                     new List<string>{"L0"}},
        {EType.LEVER1,                     new List<string>{"L1"}},
        {EType.LEVER2,                     new List<string>{"L2"}},
        {EType.LEVER3,                     new List<string>{"L3"}},
        {EType.LEVER4,                     new List<string>{"L4"}},
        {EType.LEVER5,                     new List<string>{"L5"}},
        {EType.LEVER6,                     new List<string>{"L6"}},
        {EType.LEVER7,                     new List<string>{"L7"}},
        {EType.LEVER8,                     new List<string>{"L8"}},
        {EType.LEVER9,                     new List<string>{"L9"}},

        {EType.SPIKE_TRAP,                 new List<string>{"SPK"}},

        {EType.EMPTY,                      new List<string>{"+"}},

        {EType.REQUIREMENT0,               new List<string>{"R0"}},
        {EType.REQUIREMENT1,               new List<string>{"R1"}},
        {EType.REQUIREMENT2,               new List<string>{"R2"}},
        {EType.REQUIREMENT3,               new List<string>{"R3"}},
        {EType.REQUIREMENT4,               new List<string>{"R4"}},

        {EType.NO_REQUIREMENT0,            new List<string>{"N0"}},
        {EType.NO_REQUIREMENT1,            new List<string>{"N1"}},
        {EType.NO_REQUIREMENT2,            new List<string>{"N2"}},
        {EType.NO_REQUIREMENT3,            new List<string>{"N3"}},
        {EType.NO_REQUIREMENT4,            new List<string>{"N4"}},

        {EType.HIT_TEST_PIECE,             new List<string>{"HT"}},
		
		{EType.VIP0,            new List<string>{"V0"}},
		{EType.VIP1,            new List<string>{"V1"}},
		{EType.VIP2,            new List<string>{"V2"}},
		{EType.VIP3,            new List<string>{"V3"}},
		{EType.VIP4,            new List<string>{"V4"}},
		{EType.VIP5,            new List<string>{"V5"}},
		{EType.VIP6,            new List<string>{"V6"}},
		{EType.VIP7,            new List<string>{"V7"}},
		{EType.VIP8,            new List<string>{"V8"}},
		{EType.VIP9,            new List<string>{"V9"}},

		{EType.CHEST0,            new List<string>{"C0"}},
		{EType.CHEST1,            new List<string>{"C1"}},
		{EType.CHEST2,            new List<string>{"C2"}},
		{EType.CHEST3,            new List<string>{"C3"}},
		{EType.CHEST4,            new List<string>{"C4"}},
		{EType.CHEST5,            new List<string>{"C5"}},
		{EType.CHEST6,            new List<string>{"C6"}},
		{EType.CHEST7,            new List<string>{"C7"}},
		{EType.CHEST8,            new List<string>{"C8"}},
		{EType.CHEST9,            new List<string>{"C9"}},

        {EType.BEAST,            new List<string>{"BS"}},
        {EType.UBER_BEAST,            new List<string>{"UB"}},
    };

    /// <summary>
    /// Exact runtime class to EType for classes that stand for a single type. Classes shared by
    /// several types (chest, traps, doors, levers) are deliberately absent and resolved by ToEnum
    /// from instance data.
    /// </summary>
    private static readonly Dictionary<System.Type, EType> _enums = new Dictionary<System.Type, EType>
    {
        {typeof(CLogicVikingShooterPiece), EType.SHOOTER},
        {typeof(CLogicVikingSneakyPiece), EType.SNEAKY},
        {typeof(CLogicVikingTankPiece), EType.TANK},
        {typeof(LogicVikingSniperPiece), EType.SNIPER},
        {typeof(LogicVikingMechanicPiece), EType.MECHANIC},
        {typeof(LogicVikingBerzerkerPiece), EType.BERZERKER},

        {typeof(LogicGoldFlowerPiece), EType.GOLD_FLOWER},
        {typeof(LogicGoldBushPiece), EType.GOLD_BUSH},

        {typeof(LogicDummyPiece), EType.DUMMY},
        {typeof(LogicAmbassadorPiece), EType.AMBASSADOR},
        {typeof(LogicMeleeSnailPiece), EType.MUTANT_SNAIL},
        {typeof(LogicVulcanPiece), EType.VULCAN_SNAIL},
        {typeof(LogicPutridPiece), EType.PUTRID},
        {typeof(LogicMeleeSnailArmoredPiece), EType.MUTANT_SNAIL_ARMORED},
        {typeof(LogicVulcanArmoredPiece), EType.VULCAN_SNAIL_ARMORED},
        {typeof(LogicTreasureSnailPiece), EType.TREASURE_SNAIL},
		{typeof(LogicCursedChestPiece), EType.CURSED_CHEST},
		{typeof(LogicPirateMeleeSnailPiece), EType.PIRATE_MELEE},
		{typeof(LogicPirateVulcanPiece), EType.PIRATE_VULCAN},
		{typeof(LogicPiratePutridPiece), EType.PIRATE_PUTRID},
		{typeof(LogicPirateAmbassadorPiece), EType.PIRATE_AMBASSADOR},

        {typeof(LogicTempleSnailPiece), EType.TEMPLE_SNAIL},
        {typeof(LogicMoonSnailPiece), EType.MOON_SNAIL},
        {typeof(LogicToxicSpiderPiece), EType.TOXIC_SPIDER},
        {typeof(LogicSpiderPiece), EType.SPIDER},
        {typeof(LogicEldaLixPiece), EType.ELDALIX},

        {typeof(LogicArmoredTempleSnailPiece), EType.TEMPLE_SNAIL_ARMORED},
        {typeof(LogicArmoredMoonSnailPiece), EType.MOON_SNAIL_ARMORED},
        {typeof(LogicEvilSnailPiece), EType.EVIL_SNAIL},
        {typeof(LogicLavaSnailPiece), EType.LAVA_SNAIL},
        {typeof(LogicFatSnailPiece), EType.FAT_SNAIL},
        {typeof(LogicArmoredEvilSnailPiece), EType.EVIL_SNAIL_ARMORED},
        {typeof(LogicArmoredLavaSnailPiece), EType.LAVA_SNAIL_ARMORED},

        {typeof(CLogicEmptyPiece), EType.EMPTY},

        {typeof(TestHitLogicPiece), EType.HIT_TEST_PIECE},

        {typeof(LogicBeastSnailPiece), EType.BEAST}
    };

    /// <summary>
    /// Each property hands out the shared static list itself; readonly fixes only the reference, so
    /// a caller that modifies the result modifies it for everyone.
    /// </summary>
    public static List<EType> Collectibles { get { return K_COLLECTIBLES; } }

    public static List<EType> Vips { get { return K_VIPS; } }
    public static List<EType> Chests { get { return K_CHESTS; } }
    public static List<EType> Monsters { get { return K_MONSTERS; } }
    public static List<EType> Others { get { return K_OTHERS; } }
    public static List<EType> Traps { get { return K_TRAPS; } }
    public static List<EType> Vikings { get { return K_VIKINGS; } }
    public static List<EType> SlotElements { get { return K_SLOT_ELEMENTS; } }

    /// <summary>
    /// Enum names of the monsters in K_MONSTERS order, e.g. index 1 is "MUTANT_SNAIL".
    /// </summary>
    public static string[] MonstersStrings { get { return K_MONSTERS_STRINGS; } }
    public static string[] VipsStrings { get { return K_VIPS_STRINGS; } }

    /// <summary>
    /// Looks up the type's codes and returns a new list, so callers may add to it (Definitions
    /// does) without touching the _codes table.
    /// </summary>
    public static List<string> GetCodes(EType piece)
    {
        List<string> aux;
        // On a missing key TryGetValue leaves aux null.
        _codes.TryGetValue(piece, out aux);
        return new List<string>(aux);
    }

    /// <summary>
    /// Picks the logic class that implements a type. Several types share a class, so this is not
    /// reversible alone; ToEnum recovers the exact type from instance fields.
    /// </summary>
    public static System.Type ToType(EType p)
    {
        switch(p)
        {
            case EType.EMPTY:
                return typeof(CLogicEmptyPiece);

            case EType.SLOT0:
            case EType.SLOT1:
            case EType.SLOT2:
            case EType.SLOT3:
            case EType.SLOT4:
                return typeof(CLogicEmptyPiece);

            case EType.GOLD_FLOWER:
                return typeof(LogicGoldFlowerPiece);

            case EType.GOLD_BUSH:
                return typeof(LogicGoldBushPiece);

            // All chest variants share CLogicChestPiece; the piece's ID tells them apart in
            // ToEnum.
            case EType.DEPRECATED_EMPTY_CHEST:
            case EType.CHEST_HEALTH:
            case EType.CHEST_MANA:

            case EType.CHEST0:
            case EType.CHEST1:
            case EType.CHEST2:
            case EType.CHEST3:
            case EType.CHEST4:
            case EType.CHEST5:
            case EType.CHEST6:
            case EType.CHEST7:
            case EType.CHEST8:
            case EType.CHEST9:
                return typeof(CLogicChestPiece);

            case EType.SHOOTER:
                return typeof(CLogicVikingShooterPiece);

            case EType.SNEAKY:
                return typeof(CLogicVikingSneakyPiece);

            case EType.TANK:
                return typeof(CLogicVikingTankPiece);

            case EType.DOOR0:
            case EType.DOOR1:
            case EType.DOOR2:
            case EType.DOOR3:
            case EType.DOOR4:
            case EType.DOOR5:
            case EType.DOOR6:
            case EType.DOOR7:
            case EType.DOOR8:
            case EType.DOOR9:
                return typeof(LogicDoorPiece);
            case EType.LEVER0:
            case EType.LEVER1:
            case EType.LEVER2:
            case EType.LEVER3:
            case EType.LEVER4:
            case EType.LEVER5:
            case EType.LEVER6:
            case EType.LEVER7:
            case EType.LEVER8:
            case EType.LEVER9:
                return typeof(LogicLeverPiece);

            case EType.DUMMY:
                return typeof(LogicDummyPiece);

            case EType.AMBASSADOR:
                return typeof(LogicAmbassadorPiece);

            case EType.MUTANT_SNAIL:
                return typeof(LogicMeleeSnailPiece);

            case EType.VULCAN_SNAIL:
                return typeof(LogicVulcanPiece);

            case EType.WOODEN_TRAP_NORTH:
            case EType.WOODEN_TRAP_SOUTH:
            case EType.WOODEN_TRAP_WEST:
            case EType.WOODEN_TRAP_EAST:
                return typeof(LogicWoodenTrapPiece);
            case EType.MUTANT_SNAIL_ARMORED:
                return typeof(LogicMeleeSnailArmoredPiece);
            case EType.VULCAN_SNAIL_ARMORED:
                return typeof(LogicVulcanArmoredPiece);
            case EType.PUTRID:
                return typeof(LogicPutridPiece);
            case EType.TREASURE_SNAIL:
                return typeof(LogicTreasureSnailPiece);

            case EType.TEMPLE_SNAIL:
                return typeof(LogicTempleSnailPiece);
            case EType.MOON_SNAIL:
                return typeof(LogicMoonSnailPiece);
            case EType.SPIDER:
                return typeof(LogicSpiderPiece);
            case EType.TOXIC_SPIDER:
                return typeof(LogicToxicSpiderPiece);

            case EType.TEMPLE_SNAIL_ARMORED:
                return typeof(LogicArmoredTempleSnailPiece);
            case EType.MOON_SNAIL_ARMORED:
                return typeof(LogicArmoredMoonSnailPiece);
            case EType.ELDALIX:
                return typeof(LogicEldaLixPiece);

            case EType.STONE_TRAP_NORTH:
            case EType.STONE_TRAP_SOUTH:
            case EType.STONE_TRAP_WEST:
            case EType.STONE_TRAP_EAST:
                return typeof(LogicStoneTrapPiece);

            case EType.EVIL_SNAIL:
                return typeof(LogicEvilSnailPiece);
            case EType.LAVA_SNAIL:
                return typeof(LogicLavaSnailPiece);
            case EType.FAT_SNAIL:
                return typeof(LogicFatSnailPiece);
            case EType.EVIL_SNAIL_ARMORED:
                return typeof(LogicArmoredEvilSnailPiece);
            case EType.LAVA_SNAIL_ARMORED:
                return typeof(LogicArmoredLavaSnailPiece);

            // Spike traps have no logic class of their own here and are built as empty pieces.
            case EType.SPIKE_TRAP:
                return typeof(CLogicEmptyPiece);

            case EType.FIRE_TRAP_NORTH:
            case EType.FIRE_TRAP_SOUTH:
            case EType.FIRE_TRAP_WEST:
            case EType.FIRE_TRAP_EAST:
                return typeof(LogicFireTrapPiece);

            case EType.HIT_TEST_PIECE:
                return typeof(TestHitLogicPiece);

            // Requirement and no-requirement markers are empty pieces at the logic level.
            case EType.REQUIREMENT0:
            case EType.REQUIREMENT1:
            case EType.REQUIREMENT2:
            case EType.REQUIREMENT3:
            case EType.REQUIREMENT4:
            case EType.NO_REQUIREMENT0:
            case EType.NO_REQUIREMENT1:
            case EType.NO_REQUIREMENT2:
            case EType.NO_REQUIREMENT3:
            case EType.NO_REQUIREMENT4:
                return typeof(CLogicEmptyPiece);
			case EType.SNIPER:
				return typeof(LogicVikingSniperPiece);
			case EType.MECHANIC:
				return typeof(LogicVikingMechanicPiece);
			case EType.BERZERKER:
				return typeof(LogicVikingBerzerkerPiece);
			case EType.CURSED_CHEST: return typeof(LogicCursedChestPiece);
			case EType.PIRATE_MELEE: return typeof(LogicPirateMeleeSnailPiece);
			case EType.PIRATE_VULCAN: return typeof(LogicPirateVulcanPiece);
			case EType.PIRATE_PUTRID: return typeof(LogicPiratePutridPiece);
			case EType.PIRATE_AMBASSADOR: return typeof(LogicPirateAmbassadorPiece);

			case EType.BEAST:  return typeof(LogicBeastSnailPiece);

            // Any value without a case, such as UBER_BEAST, falls back to an empty piece.
            default:
                return typeof(CLogicEmptyPiece);
        }
    }

    /// <summary>
    /// Resolves a piece's EType. An exact class match in _enums wins. Otherwise the chest ID, trap
    /// Direction, or door/lever ID decides. If nothing matches, the result is EMPTY.
    /// </summary>
    public static EType ToEnum(IPiece p){
        // EMPTY is value 0, the same default TryGetValue writes on a miss, so unmatched pieces end
        // up EMPTY either way.
        EType result = EType.EMPTY;

        // GetType is the exact runtime class, so a subclass of a listed class does not match here
        // and falls to the checks below.
        if(! _enums.TryGetValue(p.GetType(), out result))
        {
            // Plain if rather than else-if: the trap/door/lever chain below still runs after this
            // block.
            if( p is CLogicChestPiece)
            {
                var chest = (CLogicChestPiece)p;
                var chestId = chest.ID;
                // Guards the list index; an ID of -1 or 12 keeps EMPTY instead of throwing.
                if( chestId >= 0 && chestId < Chests.Count)
                {
                    result = Chests[chestId];
                }
            }
            // Within each trap kind, only the four compass directions set a result; any other
            // Direction leaves EMPTY.
            if (p is LogicWoodenTrapPiece)
            {
                var trap = (LogicWoodenTrapPiece)p;
                if(trap.Direction == EDirection.EAST) result = EType.WOODEN_TRAP_EAST;
                if(trap.Direction == EDirection.WEST) result = EType.WOODEN_TRAP_WEST;
                if(trap.Direction == EDirection.NORTH) result = EType.WOODEN_TRAP_NORTH;
                if(trap.Direction == EDirection.SOUTH) result = EType.WOODEN_TRAP_SOUTH;
            }
            else if (p is LogicStoneTrapPiece)
            {
                var trap = (LogicStoneTrapPiece)p;
                if(trap.Direction == EDirection.EAST) result = EType.STONE_TRAP_EAST;
                if(trap.Direction == EDirection.WEST) result = EType.STONE_TRAP_WEST;
                if(trap.Direction == EDirection.NORTH) result = EType.STONE_TRAP_NORTH;
                if(trap.Direction == EDirection.SOUTH) result = EType.STONE_TRAP_SOUTH;
            }
            else if (p is LogicFireTrapPiece)
            {
                var trap = (LogicFireTrapPiece)p;
                if(trap.Direction == EDirection.EAST) result = EType.FIRE_TRAP_EAST;
                if(trap.Direction == EDirection.WEST) result = EType.FIRE_TRAP_WEST;
                if(trap.Direction == EDirection.NORTH) result = EType.FIRE_TRAP_NORTH;
                if(trap.Direction == EDirection.SOUTH) result = EType.FIRE_TRAP_SOUTH;
            }
            else if(p is LogicDoorPiece)
            {
                // Enum arithmetic without a range check; IDs outside 0..9 land on whatever value
                // sits at that offset.
                result = EType.DOOR0 + ((LogicDoorPiece)p).ID;
            }
            else if(p is LogicLeverPiece)
            {
                // Same offset scheme as doors, based at LEVER0 (24).
                result = EType.LEVER0 + ((LogicLeverPiece)p).ID;
            }
        }

        return result;
    }

    /// <summary>
    /// Returns every string that names this piece: its type's codes plus broad aliases chosen by
    /// the piece's flags. For a shooter whose IsViking is set and IsEmpty is clear, that is SH, V,
    /// VK, VIKING, P, PIECE.
    /// </summary>
    public static List<string> Definitions(IPiece p)
    {
        List<string> result;

        var t = ToEnum(p);
        // Copies again the already fresh list from GetCodes; the aliases are appended to this
        // copy.
        result = new List<string>(GetCodes(t));

        //aliases
        if(p.IsViking) result.AddRange(new string[]{"V", "VK", "VIKING"});
        // These aliases overlap other types' codes ("E" is WOODEN_TRAP_EAST, "V" is VULCAN_SNAIL),
        // so a Definitions list can hold a string that Interpret would resolve to a different
        // type.
        if(p.IsMonster) result.AddRange(new string[]{"E", "EN", "ENEMY", "MONSTER"});
        if(p.IsTrap) result.AddRange(new string[]{"TRP", "TRAP"});
        if(p.IsGold) result.AddRange(new string[]{"G", "GL", "GOLD"});
        // Every non-empty piece also answers to the generic P and PIECE.
        if(!p.IsEmpty) result.AddRange(new string[]{"P", "PIECE"});

        return result;
    }

    /// <summary>
    /// Builds the code-to-type table once, on first use by Interpret; later calls return at the
    /// null check.
    /// </summary>
    static void CheckReverseTable(){
        if(_codesReverse == null)
        {
            _codesReverse = new Dictionary<string, EType >();
            // Enum.GetValues returns values in ascending numeric order, so on a duplicate code the
            // type with the lower value keeps it.
            foreach(EType e in System.Enum.GetValues(typeof(EType))){
                var names = PieceUtils.GetCodes(e);
                for(int i = 0; i < names.Count; i++){
                    // Keys are stored upper-case to match Interpret, which upper-cases its input.
                    var name = names[i].ToUpper();
                    // A duplicate code is logged and skipped rather than overwriting the earlier
                    // type.
                    if(_codesReverse.ContainsKey(name)) {
                        Debug.LogError(name + " already exist for other element");
                        continue;
                    }
                    _codesReverse.Add(name, e);
                }
                // The enum name is added with no duplicate check, so a code equal to some enum
                // name would make Add throw here.
                _codesReverse.Add(e.ToString().ToUpper(), e);
            }
        }
    }

    /// <summary>
    /// Null until CheckReverseTable first runs.
    /// </summary>
    static Dictionary<string, EType> _codesReverse;

    /// <summary>
    /// Parses a code or enum name, ignoring case, e.g. "sh" and "shooter" both give SHOOTER.
    /// Unknown strings return null rather than EMPTY, so callers can tell "no match" apart from
    /// "+".
    /// </summary>
    public static EType? Interpret(string s)
    {
    	// Upper-cased before the lookup because every reverse-table key was stored upper-case.
    	var test = s.ToUpper();
        CheckReverseTable();
        EType aux;
        // Exact whole-string match only; no trimming or prefix matching is done.
        if(_codesReverse.TryGetValue(test, out aux))
        {
            return aux;
        }

        // Unknown strings yield null, distinct from EMPTY, which is returned only for "+" or
        // "EMPTY".
        return null;
    }
}
