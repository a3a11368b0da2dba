/*
 * Holds the game's tuning numbers in one static class: daily quest targets and rewards, item and
 * ship prices, trait and class bonuses, monster stats, XP thresholds and the upgrade tiers for
 * each class. Most members are const, so each caller gets a copy of the value when that caller is
 * compiled. The rest are static fields whose initializers run in textual order when the type is
 * initialized, some of them calling PieceUtils, LeaderboardManager and VikingUpgrade. A few static
 * fields are left writable and act as shared runtime state, and K_STARTING_PARTY builds a fresh
 * array on every read.
 */
using System.Collections.Generic;

/// <summary>
/// Static, so it is never instantiated and every value is reached as Constants.NAME. A const
/// changed here reaches another assembly only after that assembly is rebuilt, because const values
/// are inlined at compile time.
/// </summary>
public static class Constants
{
    /// <summary>
    /// An int of 400 that sits outside every region; nothing in this class reads it.
    /// </summary>
    public const int K_ALL_CLEAR_PART = 400;

    /// <summary>
    /// Both UI delays hold 0.3f, so they stay in step only while they are edited together.
    /// </summary>
    public const float DAMAGE_UI_DELAY = 0.3f;
    public const float XP_UI_DELAY = 0.3f;

    // Valhalla
    public const int VALHALLA_OBJECTIVE_ADVANCES = 5;
    /// <summary>
    /// The part penalty is ten percent of VALHALLA_RANK_POINTS (200 of 2000) and the viking death
    /// penalty five percent (100 of 2000). VALHALLA_RANK_POINTS is twice VALHALLA_XP_PER_POINT.
    /// </summary>
    public const int VALHALLA_OBJECTIVE_MONSTER_KILLS = 60;
    public const int VALHALLA_RANK_POINTS = 2000;
    public const int VALHALLA_PART_POINTS_PENALTY = 200;
    public const int VALHALLA_VIKING_DEATH_POINTS_PENALTY = 100;
    public const int VALHALLA_XP_PER_POINT = 1000;

    // Daily Quests
    public const int DAILY_QUEST_ACT2_DEFEAT_ENEMIES = 60;
    /// <summary>
    /// The enemy-count targets rise by 20 per act, from 60 in act 2 to 120 at endgame. No
    /// daily-quest group in this class has an act 1 entry.
    /// </summary>
    public const int DAILY_QUEST_ACT3_DEFEAT_ENEMIES = 80;
    public const int DAILY_QUEST_ACT4_DEFEAT_ENEMIES = 100;
    public const int DAILY_QUEST_ENDGAME_DEFEAT_ENEMIES = 120;

    // Daily Quests
    public const int DAILY_QUEST_ACT2_DEFEAT_SPECIFIC = 5;
    /// <summary>
    /// The DEFEAT_SPECIFIC values do not rise steadily: act 3 and act 4 both hold 12, while endgame
    /// drops to 3.
    /// </summary>
    public const int DAILY_QUEST_ACT3_DEFEAT_SPECIFIC = 12;
    public const int DAILY_QUEST_ACT4_DEFEAT_SPECIFIC = 12;
    public const int DAILY_QUEST_ENDGAME_DEFEAT_SPECIFIC = 3;

    /// <summary>
    /// Each type value is the monster's position in PieceUtils.Monsters plus one, so the first
    /// listed monster maps to 1; if PUTRID sat at index 2, the value would be 3. If the lookup
    /// yields -1 for a type that is absent, the result is 0. These fields are static readonly
    /// rather than const because they need this lookup at run time, during type initialization, so
    /// PieceUtils.Monsters must already be usable at that point. Reordering that collection changes
    /// all four numbers.
    /// </summary>
    public static readonly int DAILY_QUEST_ACT2_DEFEAT_SPECIFIC_TYPE = PieceUtils.Monsters.IndexOf(PieceUtils.EType.PUTRID) + 1;
    public static readonly int DAILY_QUEST_ACT3_DEFEAT_SPECIFIC_TYPE = PieceUtils.Monsters.IndexOf(PieceUtils.EType.MOON_SNAIL) + 1;
    public static readonly int DAILY_QUEST_ACT4_DEFEAT_SPECIFIC_TYPE = PieceUtils.Monsters.IndexOf(PieceUtils.EType.FAT_SNAIL) + 1;
    public static readonly int DAILY_QUEST_ENDGAME_DEFEAT_SPECIFIC_TYPE = PieceUtils.Monsters.IndexOf(PieceUtils.EType.TREASURE_SNAIL) + 1;

    /// <summary>
    /// Gold targets grow unevenly: 250, then 1000, 2000 and 3000, a fourfold jump from act 2 to act
    /// 3.
    /// </summary>
    public const int DAILY_QUEST_ACT2_GET_GOLD = 250;
    public const int DAILY_QUEST_ACT3_GET_GOLD = 1000;
    public const int DAILY_QUEST_ACT4_GET_GOLD = 2000;
    public const int DAILY_QUEST_ENDGAME_GET_GOLD = 3000;

    // Daily Quests
    public const int DAILY_QUEST_ACT2_OPEN_CHEST = 3;
    /// <summary>
    /// Chest targets exist only for acts 2 to 4; this group has no ENDGAME entry.
    /// </summary>
    public const int DAILY_QUEST_ACT3_OPEN_CHEST = 4;
    public const int DAILY_QUEST_ACT4_OPEN_CHEST = 5;

    /// <summary>
    /// ENDGAME_LEVEL_UP repeats act 4's 9, so this value stops rising after act 4.
    /// </summary>
    public const int DAILY_QUEST_ACT2_LEVEL_UP = 5;
    public const int DAILY_QUEST_ACT3_LEVEL_UP = 7;
    public const int DAILY_QUEST_ACT4_LEVEL_UP = 9;
    public const int DAILY_QUEST_ENDGAME_LEVEL_UP = 9;

    public const int DAILY_QUEST_ACT2_GET_FUEL = 1;
    public const int DAILY_QUEST_ACT3_GET_FUEL = 2;
    public const int DAILY_QUEST_ACT4_GET_FUEL = 3;
    /// <summary>
    /// Fuel targets cover acts 2 to 4 only. The endgame slot of this group holds
    /// ENDGAME_VALHALLA_RANK instead of a fuel count.
    /// </summary>
    public const int DAILY_QUEST_ENDGAME_VALHALLA_RANK = 9;

    /// Daily quests rewards
    public const int DAILY_QUEST_ACT2_FUEL_REWARD = 2;
    /// <summary>
    /// Fuel rewards have all four tiers, up to 20 at endgame. The XP rewards below stop at act 4
    /// with no ENDGAME entry, stepping evenly by 1500: 2000, 3500, 5000.
    /// </summary>
    public const int DAILY_QUEST_ACT3_FUEL_REWARD = 3;
    public const int DAILY_QUEST_ACT4_FUEL_REWARD = 5;
    public const int DAILY_QUEST_ENDGAME_FUEL_REWARD = 20;
    public const int DAILY_QUEST_ACT2_XP_REWARD = 2000;
    public const int DAILY_QUEST_ACT3_XP_REWARD = 3500;
    public const int DAILY_QUEST_ACT4_XP_REWARD = 5000;

    /// <summary>
    /// A writable static float, unlike the consts around it, so any code can change the fade length
    /// at run time, and every later reader sees the new value.
    /// </summary>
    public static float MUSIC_FADE_SECONDS = 0.5f;
    public const string K_ODIN_LEVEL_SELECTION_TIP = "LEVEL_SELECTION_FIRST_POPUP";

    /// <summary>
    /// Also a writable static int rather than a const, so its 9 can be replaced at run time for
    /// every reader.
    /// </summary>
    public static int TAVERN_STOCK_RENEW_HOUR = 9;

    /// <summary>
    /// These private consts are visible only inside this class; they supply the same parts, deaths
    /// and XP arguments to every fake score below.
    /// </summary>
    private const int DEFAULT_PARTS = 10;
    private const int DEFAULT_DEATHS = 0;
    private const int DEFAULT_XP = 0;
    /// <summary>
    /// Built once during type initialization with five calls to LeaderboardManager.CalculateScore,
    /// so whatever that method reads must already be available then. In each row the same number is
    /// both CalculateScore's first argument and the entry's last argument, with parts 10, deaths 0
    /// and XP 0. The top row uses 24, equal to K_MAX_LEVEL, and each row is 4 lower, down to 8. The
    /// array reference is readonly, but its slots can still be overwritten.
    /// </summary>
    public static readonly LeaderboardUI.Entry[] FakeScores = new[] {
	new LeaderboardUI.Entry(0, LeaderboardManager.CalculateScore(24, DEFAULT_PARTS, DEFAULT_DEATHS, DEFAULT_XP), "O.D.I.N.", 24),
	new LeaderboardUI.Entry(0, LeaderboardManager.CalculateScore(20, DEFAULT_PARTS, DEFAULT_DEATHS, DEFAULT_XP), "Black Shell", 20),
	new LeaderboardUI.Entry(0, LeaderboardManager.CalculateScore(16, DEFAULT_PARTS, DEFAULT_DEATHS, DEFAULT_XP), "Val", 16),
	new LeaderboardUI.Entry(0, LeaderboardManager.CalculateScore(12, DEFAULT_PARTS, DEFAULT_DEATHS, DEFAULT_XP), "Pluto", 12),
	new LeaderboardUI.Entry(0, LeaderboardManager.CalculateScore(8, DEFAULT_PARTS, DEFAULT_DEATHS, DEFAULT_XP), "Thork", 8)
    };

    #region ITEM

    /// <summary>
    /// Energy potions cost 100, 400, 900 and 1500, and life potions 70, 200, 600 and 1500, so both
    /// full potions share 1500. All prices are uint. Subtracting a larger price from a smaller one
    /// in unchecked code wraps to a huge value instead of going negative, and uint mixed with int
    /// in arithmetic is promoted to long.
    /// </summary>
    public const uint K_ITEM_MINOR_ENERGY_POTION_SELL_PRICE = 100;
    public const uint K_ITEM_SMALL_ENERGY_POTION_SELL_PRICE = 400;
    public const uint K_ITEM_MAJOR_ENERGY_POTION_SELL_PRICE = 900;
    public const uint K_ITEM_FULL_ENERGY_POTION_SELL_PRICE = 1500;

    public const uint K_ITEM_MINOR_LIFE_POTION_SELL_PRICE = 70;
    public const uint K_ITEM_SMALL_LIFE_POTION_SELL_PRICE = 200;
    public const uint K_ITEM_MAJOR_LIFE_POTION_SELL_PRICE = 600;
    public const uint K_ITEM_FULL_LIFE_POTION_SELL_PRICE = 1500;

    /// <summary>
    /// DEFAULT at 30 is the lowest price in this list. TIME_MACHINE_FOWARD and TIME_MACHINE_SLOW
    /// share 500, and ARMOR and RAGE share 200.
    /// </summary>
    public const uint K_ITEM_DEFAULT_SELL_PRICE         = 30;
    public const uint K_ITEM_REPLECEMENT_SELL_PRICE     = 200;
    public const uint K_ITEM_TELEPORT_SELL_PRICE        = 800;
    public const uint K_ITEM_MINOR_REJUVENATION_SELL_PRICE = 900;
    public const uint K_ITEM_REJUVENATION_SELL_PRICE    = 2000;
    public const uint K_ITEM_ORBITAL_STRIKE_SELL_PRICE  = 300;
    public const uint K_ITEM_LASER_SWEEP_SELL_PRICE     = 1000;
    public const uint K_ITEM_ARMOR_SELL_PRICE = 200;
    public const uint K_ITEM_HEAVY_ARMOR_SELL_PRICE = 500;
    public const uint K_ITEM_CHAOS_SELL_PRICE = 600;
    public const uint K_ITEM_ICE_RIFLE_SELL_PRICE = 500;
    public const uint K_ITEM_RAGE_SELL_PRICE = 200;
    public const uint K_ITEM_MASS_RAGE_SELL_PRICE = 1000;
    public const uint K_ITEM_TIME_MACHINE_FOWARD_SELL_PRICE = 500;
    public const uint K_ITEM_TIME_MACHINE_SLOW_SELL_PRICE = 500;
    public const uint K_ITEM_VIBRO_AXE_SELL_PRICE = 800;
    public const uint K_ITEM_SALT_SELL_PRICE = 150;

    /// <summary>
    /// A float factor of 0.75; a uint price multiplied by it gives a float, which must be cast back
    /// to store it as uint. The cast truncates: 400 × 0.75 = 300 exactly, but 70 × 0.75 = 52.5
    /// becomes 52.
    /// </summary>
    public const float K_ITEM_SELL_PERCENTAGE_PRICE = 0.75f;
    /// <summary>
    /// Stored as an int of 2, while every other delay in the class is a float.
    /// </summary>
    public const int K_ITEM_TIME_MACHINE_SLOW_DELAY             = 2;

    /// <summary>
    /// Energy recovery and life heal amounts step 1, 2, 3 for the minor, small and major potions;
    /// the FULL potions have prices above but no amount here.
    /// </summary>
    public const int K_ITEM_MINOR_ENERGY_POTION_RECOVER         = 1;
    public const int K_ITEM_SMALL_ENERGY_POTION_RECOVER         = 2;
    public const int K_ITEM_MAJOR_ENERGY_POTION_RECOVER         = 3;
    public const int K_ITEM_MINOR_LIFE_POTION_HEAL              = 1;
    public const int K_ITEM_SMALL_LIFE_POTION_HEAL              = 2;
    public const int K_ITEM_MAJOR_LIFE_POTION_HEAL              = 3;
    /// <summary>
    /// Minor rejuvenation restores 2 of each and the full one 3 of each, matching the small and
    /// major single potions.
    /// </summary>
    public const int K_ITEM_MINOR_REJUVENATION_ENERGY_RECOVER   = 2;
    public const int K_ITEM_MINOR_REJUVENATION_LIFE_HEAL        = 2;
    public const int K_ITEM_REJUVENATION_ENERGY_RECOVER         = 3;
    public const int K_ITEM_REJUVENATION_LIFE_HEAL              = 3;
    /// <summary>
    /// Orbital strike, laser sweep and chaos all use a hit intensity of 2; chaos also has a count
    /// of 5 affected objects.
    /// </summary>
    public const int K_ITEM_ORBITAL_STRIKE_HIT_INTENSITY        = 2;
    public const int K_ITEM_LASER_SWEEP_HIT_INTENSITY           = 2;
    public const int K_ITEM_CHAOS_OBJECTS_AFFECTED              = 5;
    public const int K_ITEM_CHAOS_HIT_INTENSITY                 = 2;
    /// <summary>
    /// Salt's attack bonus of 2 is twice the vibro axe's 1, just as heavy armor's duration of 2 is
    /// twice plain armor's 1.
    /// </summary>
    public const int K_ITEM_VIBRO_AXE_ATTACK_BONUS              = 1;
    public const int K_ITEM_SALT_ATTACK_BONUS                   = 2;
    public const int K_ITEM_ARMOR_DURATION                      = 1;
    public const int K_ITEM_HEAVY_ARMOR_DURATION                = 2;

    #endregion

    #region SHIP UPGRADES
    // -------------------- PRICES --------------------
    public const uint K_SHIP_UPGRADES_DEFAULT_SELL_PRICE            = 1000;
    /// <summary>
    /// Bunkbed matches the default price of 1000. Each second-step upgrade costs more than its
    /// base: mystery detector 3000 to 5000, pockets 1000 to 2000, gold 1000 to 2000, ODIN software
    /// 1500 to hardware 3000.
    /// </summary>
    public const uint K_SHIP_UPGRADES_BUNKBED_SELL_PRICE            = 1000;
    public const uint K_SHIP_UPGRADES_SIDECAR_SELL_PRICE            = 1600;
    public const uint K_SHIP_UPGRADES_WIDERDECK_SELL_PRICE          = 5000;
    public const uint K_SHIP_UPGRADES_MYSTERYDETECTOR_SELL_PRICE    = 3000;
    public const uint K_SHIP_UPGRADES_SUPERMYSTERYDETECTOR_SELL_PRICE = 5000;
    public const uint K_SHIP_UPGRADES_MOREPOCKETS_SELL_PRICE        = 1000;
    public const uint K_SHIP_UPGRADES_EVENMOREPOCKETS_SELL_PRICE    = 2000;
    public const uint K_SHIP_UPGRADES_ODINSOFTWAREUPGRADE_SELL_PRICE= 1500;
    public const uint K_SHIP_UPGRADES_ODINHARDWAREUPGRADE_SELL_PRICE= 3000;
    public const uint K_SHIP_UPGRADES_HATOMATIC_SELL_PRICE          = 2500;
    public const uint K_SHIP_UPGRADES_GOLDUPGRADE_SELL_PRICE        = 1000;
    public const uint K_SHIP_UPGRADES_SUPERGOLDUPGRADE_SELL_PRICE   = 2000;
    /// <summary>
    /// The XP boosts are floats that hold whole numbers, so any arithmetic with them yields float
    /// results.
    /// </summary>
    public const float K_SHIP_UPGRADES_ODINSOFTWAREUPGRADE_XP_BOOST = 1;
    public const float K_SHIP_UPGRADES_ODINHARDWAREUPGRADE_XP_BOOST = 2;
    /// <summary>
    /// Gold capacity values are ulong, wider than the uint prices; the initial 2500 and both boosts
    /// add up to 10000. Combining a ulong with a non-constant int does not compile without a cast.
    /// </summary>
    public const ulong K_INITIAL_MAX_GOLD                           = 2500;
    public const ulong K_SHIP_UPGRADES_GOLDUPGRADE_GOLD_BOOST       = 2500;
    public const ulong K_SHIP_UPGRADES_SUPERGOLDUPGRADE_GOLD_BOOST  = 5000;
    public const int K_ITEM_GOLD_CONVERT_VALUE = 200;

    public const int K_BACKPACK_MAX_COUNT = 5;
    #endregion

    #region LEVEL
    /// <summary>
    /// Viking spawn delay 0.8 is longer than monster spawn delay 0.5, and the monster spawn
    /// duration of 0.25 is half that delay.
    /// </summary>
    public const float K_VIKINGS_SPAWN_DELAY                        = 0.8f;
    public const float K_VIKINGS_SPAWN_WALK_VELOCITY                = 1;
    public const float K_MONSTERS_SPAWN_DELAY                       = 0.5f;
    public const float K_MONSTERS_SPAWN_DURATION                    = 0.25f;
    #endregion

    #region TRAITS
    /// <summary>
    /// Fractional bonuses are floats that pair up: Eager 0.2 and Genious 0.4 for XP, Greedy 0.1 and
    /// Capitalist 0.2 for gold, each higher trait holding twice the lower one's value.
    /// </summary>
    public const float K_EAGER_TRAIT_XP_BONUS                       = 0.2f;
    public const int K_BEEFY_TRAIT_LIFE_BONUS                       = 1;
    public const float K_GREEDY_TRAIT_GOLD_INTREST                  = 0.1f;
    public const int K_LUCKY_TRAIT_EVASION_CHANCE                   = 10;
    public const int K_SMART_TRAIT_ENERGY_BONUS                     = 1;
    public const int K_TALENTED_TRAIT_CHANCE_BONUS                  = 5;
    public const int K_VIOLENT_TRAIT_CHANCE                         = 10;
    public const int K_VIOLENT_TRAIT_DAMAGE_BONUS                   = 2;
    /// <summary>
    /// Veteran's start level is uint, as are Exalted's 7 and Drunkard's chance of 10; every other
    /// chance in this region is an int, and mixing them follows the uint promotion rules noted at
    /// the item prices.
    /// </summary>
    public const uint K_VETERAN_TRAIT_START_LEVEL                   = 4;
    public const int K_VAMPIRE_TRAIT_LIFE_DRAIN_CHANCE              = 10;
    public const int K_VAMPIRE_TRAIT_LIFE_DRAIN                     = 1;
    public const float K_CAPITALIST_TRAIT_GOLD_INTREST              = 0.2f;
    public const float K_GENIOUS_TRAIT_XP_BONUS                     = 0.4f;
    public const int K_GIFTED_TRAIT_BONUS_CHANCES                   = 10;
    /// <summary>
    /// The float 1 here is the only trait float that is not below 1.
    /// </summary>
    public const float K_MASTER_TRAIT_XP_SHARE_PERCENTAGE           = 1;
    public const uint K_EXALTED_TRAIT_START_LEVEL                   = 7;
    public const uint K_DRUNKARD_TRAIT_FUEL_CHANCE                  = 10;
    public const int K_DESTINED_TRAIT_REVIVE_CHANCE                 = 50;
    public const int K_LEGENDARY_TRAIT_LIFE_BONUS                   = 1;
    public const int K_LEGENDARY_TRAIT_ATTACK_BONUS                 = 1;
    #endregion

    #region VIKING UPGRADES
    /// <summary>
    /// Sits above the per-class groups, which follow the order shooter, sneaky, tank, sniper,
    /// mechanic, berzerker.
    /// </summary>
    public const int K_VIKING_ATTACK_CRITICAL_BONUS                 = 2;

    public const int K_SHOOTER_WARLORD_ENERGY_BONUS_CHANCE          = 15;
    public const int K_SHOOTER_RELOAD_ENERGY_BONUS_CHANCE           = 12;
    public const int K_SHOOTER_CHIEFTAN_PARTY_ENERGY_BONUS_CHANCE   = 12;
    public const int K_SHOOTER_BLAST_CHANCE                         = 20;
    public const int K_SHOOTER_BLAST_DAMAGE                         = 1;

    public const int K_SNEAKY_ASSASSIN_TRAP_HIT_POWER_BONUS         = 2;
    /// <summary>
    /// A writable static int that starts at 0, next to the const 2 above. It is the only mutable
    /// value in this region and keeps whatever was last written for the life of the process;
    /// nothing here resets it.
    /// </summary>
    public static int K_CURRENT_TRAP_HIT_POWER_BONUS                = 0;

    public const int K_TANK_PUSH_COLLIDE_HIT                        = 1;
    public const int K_TANK_LANCE_STRIKE_HIT                        = 1;
    public const int K_TANK_UNSTABLE_HIT                            = 1;

    /// <summary>
    /// Bounty is a uint, while the other sniper values are ints. HUNTER_PIERCE_BONUS is 0, so
    /// adding it changes nothing until it is raised.
    /// </summary>
    public const uint K_SNIPER_BOUNTY                               = 10;
    public const int K_SNIPER_SKIRMISHER_RECOVER_CHANCE             = 20;
    public const int K_SNIPER_BULLSEYE_CHANCE                       = 20;
    public const int K_SNIPER_BULLSEYE_DAMAGE_BONUS                 = 1;
    public const int K_SNIPER_HUNTER_DAMAGE_BONUS                   = 1;
    public const int K_SNIPER_HUNTER_PIERCE_BONUS                   = 0;
    public const int K_SNIPER_HUNTER_BARBED_PIERCE_DAMAGE_BONUS     = 1;

    public const int K_MECHANIC_HEALTHCARE_CHANCE                   = 25;
    public const int K_MECHANIC_MAINTENANCE_CHANCE                  = 20;
    public const int K_MECHANIC_BIOLOGICAL_LIFE_HEAL                = 2;

    /// <summary>
    /// Berzerker's two chances of 30 are the highest chance values in this region; the others run
    /// from 12 to 25.
    /// </summary>
    public const int K_BERZERKER_BERZERK_CHANCE                     = 30;
    public const int K_BERZERKER_LIFE_RECOVER_ON_KILL_CHANCE        = 30;
    public const int K_BERZERKER_BERZERK_ATTACK_POWER               = 2;
    public const int K_BERZERKER_BERZERK_WHIRLWIND                  = 3;
    #endregion

    #region Vikings
    /// <summary>
    /// Writable static fields, not readonly, so any code can assign a different VikingInitialData
    /// for every later reader. Each takes three ints; the tank's first argument of 6 is the
    /// largest, and the berzerker's second argument of 1 is the smallest.
    /// </summary>
    public static VikingInitialData K_SHOOTER_INITIAL_DATA          = new VikingInitialData(2, 3, 1);
    public static VikingInitialData K_SNEAKY_INITIAL_DATA           = new VikingInitialData(2, 2, 2);
    public static VikingInitialData K_TANK_INITIAL_DATA             = new VikingInitialData(6, 2, 1);
    public static VikingInitialData K_SNIPER_INITIAL_DATA           = new VikingInitialData(3, 2, 1);
    public static VikingInitialData K_MECHANIC_INITIAL_DATA         = new VikingInitialData(4, 2, 1);
    public static VikingInitialData K_BERZERKER_INITIAL_DATA        = new VikingInitialData(2, 1, 2);
    #endregion

    #region UPGRADE COSTS
    /// <summary>
    /// All six class prices are the same uint 500.
    /// </summary>
    public const uint K_SHOOTER_GOLD_PRICE                          = 500;
    public const uint K_SNEAKY_GOLD_PRICE                           = 500;
    public const uint K_TANK_GOLD_PRICE                             = 500;
    public const uint K_SNIPER_GOLD_PRICE                           = 500;
    public const uint K_MECHANIC_GOLD_PRICE                         = 500;
    public const uint K_BERZERKER_GOLD_PRICE                        = 500;

    /// <summary>
    /// Trait prices start at 100 for the seven basic traits and rise to 2000 for Destined and
    /// Legendary.
    /// </summary>
    public const uint K_EAGER_TRAIT_GOLD_PRICE                      = 100;
    public const uint K_BEEFY_TRAIT_GOLD_PRICE                      = 100;
    public const uint K_GREEDY_TRAIT_GOLD_PRICE                     = 100;
    public const uint K_LUCKY_TRAIT_GOLD_PRICE                      = 100;
    public const uint K_SMART_TRAIT_GOLD_PRICE                      = 100;
    public const uint K_TALENTED_TRAIT_GOLD_PRICE                   = 100;
    public const uint K_VIOLENT_TRAIT_GOLD_PRICE                    = 100;
    public const uint K_VAMPIRE_TRAIT_GOLD_PRICE                    = 600;
    public const uint K_VETERAN_TRAIT_GOLD_PRICE                    = 500;
    public const uint K_CAPITALIST_TRAIT_GOLD_PRICE                 = 400;
    public const uint K_GENIOUS_TRAIT_GOLD_PRICE                    = 800;
    public const uint K_GIFTED_TRAIT_GOLD_PRICE                     = 800;
    public const uint K_MASTER_TRAIT_GOLD_PRICE                     = 1000;
    public const uint K_EXALTED_TRAIT_GOLD_PRICE                    = 1000;
    public const uint K_DRUNKARD_TRAIT_GOLD_PRICE                   = 600;
    public const uint K_DESTINED_TRAIT_GOLD_PRICE                   = 2000;
    public const uint K_LEGENDARY_TRAIT_GOLD_PRICE                  = 2000;
    #endregion

    #region Monsters
    /// <summary>
    /// Tick XP is 0 and hit XP 10. Monster XP values are ints except ELDALIX_XP, which, like the
    /// trap XP values, is a uint.
    /// </summary>
    public const int K_TICK_XP = 0;
    public const int K_HIT_XP = 10;

    public const int K_AMBASSADOR_LIFE = 2;
    public const int K_AMBASSADOR_XP = 25;

    public const int K_DUMMY_LIFE = 2;
    public const int K_DUMMY_XP = 25;

    public const int K_MUTANT_SNAIL_LIFE = 2;
    public const int K_MUTANT_SNAIL_HIT_POWER = 1;
    public const int K_MUTANT_SNAIL_XP = 30;

    public const int K_VULCAN_LIFE = 3;
    public const int K_VULCAN_HIT_POWER = 1;
    public const int K_VULCAN_XP = 45;

    public const int K_ARMORED_SNAIL_HELMET_LIFE = 3;
    public const int K_ARMORED_SNAIL_HIT_POWER = 1;
    public const int K_ARMORED_SNAIL_XP = 60;

    public const int K_ARMORED_VULCAN_LIFE = 4;
    public const int K_ARMORED_VULCAN_HIT_POWER = 1;
    public const int K_ARMORED_VULCAN_XP = 120;

    /// <summary>
    /// Putrid has the lowest life, 1, yet gives 180 XP, more than any of the 2- to 4-life monsters
    /// before it.
    /// </summary>
    public const int K_PUTRID_LIFE = 1;
    public const int K_PUTRID_HIT_POWER = 1;
    public const int K_PUTRID_XP = 180;

    public const int K_CHEST_XP = 100;

    public const int K_TEMPLE_SNAIL_LIFE = 4;
    public const int K_TEMPLE_SNAIL_HIT_POWER = 2;
    public const int K_TEMPLE_SNAIL_XP = 200;

    public const int K_ARMORED_TEMPLE_SNAIL_LIFE = 5;
    public const int K_ARMORED_TEMPLE_SNAIL_HIT_POWER = 2;
    public const int K_ARMORED_TEMPLE_SNAIL_XP = 275;

    public const int K_MOON_SNAIL_INITIAL_LIFE = 4;
    public const int K_MOON_SNAIL_MAX_LIFE = 4;
    public const int K_MOON_SNAIL_HIT_POWER = 2;
    public const int K_MOON_SNAIL_XP = 350;

    public const int K_ARMORED_MOON_SNAIL_INITIAL_LIFE = 5;
    public const int K_ARMORED_MOON_SNAIL_MAX_LIFE = 5;
    // no hit power
    public const int K_ARMORED_MOON_SNAIL_XP = 450;

    public const int K_TOXIC_SPIDER_LIFE = 2;
    public const int K_TOXIC_SPIDER_HIT_POWER = 2;
    /// <summary>
    /// The toxic cloud's life of 8 is four times the spider's own life of 2.
    /// </summary>
    public const int K_TOXIC_SPIDER_TOXIC_CLOUD_LIFE = 8;
    public const int K_TOXIC_SPIDER_XP = 500;

    public const int K_SPIDER_LIFE = 1;
    public const int K_SPIDER_HIT_POWER = 2;
    public const int K_SPIDER_XP = 250;

    public const int K_CURSED_CHEST_LIFE = 2;
    public const int K_CURSED_CHEST_HIT_POWER = 1;
    public const int K_CURSED_CHEST_XP = 300;

    public const int K_EVIL_SNAIL_LIFE = 5;
    public const int K_EVIL_SNAIL_HIT_POWER = 2;
    /// <summary>
    /// Evil and armored evil share a walk chance of 20; the armored one adds one life and 120 XP
    /// (300 to 420).
    /// </summary>
    public const int K_EVIL_WALK_CHANCE = 20;
    public const int K_EVIL_SNAIL_XP = 300;

    public const int K_ARMORED_EVIL_SNAIL_LIFE = 6;
    public const int K_ARMORED_EVIL_SNAIL_HIT_POWER = 2;
    public const int K_ARMORED_EVIL_WALK_CHANCE = 20;
    public const int K_ARMORED_EVIL_SNAIL_XP = 420;

    public const int K_FAT_SNAIL_LIFE = 4;
    public const int K_FAT_SNAIL_HIT_EXPLOSION_POWER = 3;
    public const int K_FAT_SNAIL_XP = 600;

    public const int K_LAVA_SNAIL_LIFE = 4;
    public const int K_LAVA_SNAIL_HIT_POWER = 3;
    /// <summary>
    /// Lava snail delays span 2 to 5, and the armored one's 1 to 3; each MIN should stay no greater
    /// than its MAX.
    /// </summary>
    public const int K_LAVA_SNAIL_MIN_DELAY = 2;
    public const int K_LAVA_SNAIL_MAX_DELAY = 5;
    public const int K_LAVA_SNAIL_XP = 500;

    public const int K_ARMORED_LAVA_SNAIL_LIFE = 5;
    public const int K_ARMORED_LAVA_SNAIL_HIT_POWER = 4;
    public const int K_ARMORED_LAVA_SNAIL_MIN_DELAY = 1;
    public const int K_ARMORED_LAVA_SNAIL_MAX_DELAY = 3;
    public const int K_ARMORED_LAVA_SNAIL_XP = 650;

    public const int K_TREASURE_SNAIL_LIFE = 3;
    /// <summary>
    /// An int of 12, the only move count among the monster values.
    /// </summary>
    public const int K_TREASURE_SNAIL_MOVES_TO_VANISH = 12;
    public const int K_TREASURE_SNAIL_XP = 250;

    public const int K_ELDALIX_LIFE = 3;
    public const uint K_ELDALIX_XP = 350;

    public const int K_PIRATE_AMBASSADOR_LIFE = 2;
    public const int K_PIRATE_AMBASSADOR_XP = 25;

    /// <summary>
    /// The pirate putrid, mutant snail and vulcan keep their base life but raise hit power from 1
    /// to 2 and XP, such as mutant 30 to 60 and vulcan 45 to 120.
    /// </summary>
    public const int K_PIRATE_PUTRID_LIFE = 1;
    public const int K_PIRATE_PUTRID_HIT_POWER = 2;
    public const int K_PIRATE_PUTRID_XP = 250;

    public const int K_PIRATE_MUTANT_SNAIL_LIFE = 2;
    public const int K_PIRATE_MUTANT_SNAIL_HIT_POWER = 2;
    public const int K_PIRATE_MUTANT_SNAIL_XP = 60;

    public const int K_PIRATE_VULCAN_LIFE = 3;
    public const int K_PIRATE_VULCAN_HIT_POWER = 2;
    public const int K_PIRATE_VULCAN_XP = 120;

    /// <summary>
    /// MIN and MAX delay both hold 9, so the span between them has a single value. The attack power
    /// of 99 is far above every other hit power, and the global life of 40 is five times the life
    /// of 8.
    /// </summary>
    public const int K_BEAST_SNAIL_MIN_DELAY = 9;
    public const int K_BEAST_SNAIL_MAX_DELAY = 9;
    public const int K_BEAST_SNAIL_XP = 1000;
    public const int K_BEAST_SNAIL_ATTACK_POWER = 99;
    public const int K_BEAST_SNAIL_LIFE = 8;
    public const int K_BEAST_SNAIL_GLOBAL_LIFE = 40;
    #endregion

    #region Traps
    /// <summary>
    /// Wooden hits for 1, stone and fire for 2; each of the three trap XP values is the uint 25.
    /// </summary>
    public const int K_WOODEN_TRAP_HIT_POWER = 1;
    public const uint K_WOODEN_TRAP_XP = 25;

    public const int K_STONE_TRAP_HIT_POWER = 2;
    public const uint K_STONE_TRAP_XP = 25;

    public const int K_FIRE_TRAP_HIT_POWER = 2;
    public const int K_FIRE_TRAP_RANGE = 3;
    public const uint K_FIRE_TRAP_XP = 25;

    public const int K_POISON_CLOUD_HIT_POWER = 1;

    /// <summary>
    /// Neither the spike trap nor the poison cloud above it has an XP value.
    /// </summary>
    public const int K_SPIKE_TRAP_HIT_POWER = 2;
    public const int K_SPIKE_TRAP_MOVES_TO_TRIGGER = 2;
    #endregion

    #region XP GENERATION
    /// <summary>
    /// All five level-cleared XP values are 0.
    /// </summary>
    public const int K_XP_TUTORIAL_LEVEL_CLEARED = 0;
    public const int K_XP_VIKING_SHIP_LEVEL_CLEARED = 0;
    public const int K_XP_SNAIL3_LEVEL_CLEARED = 0;
    /// <summary>
    /// Temple cleared - story cleared only
    /// </summary>
    public const int K_XP_SMOON_TEMPLE_CLEARED = 0;
    public const int K_XP_RAGNAROK_CLEARED = 0;
    /// <summary>
    /// Each class has eight ascending uint thresholds. The sniper and berserker arrays are
    /// identical, and tank and mechanic differ only in the third entry (12000 against 10000). This
    /// array is spelled BERSERKER, while other members use BERZERKER. The references are readonly,
    /// but the elements can still be written.
    /// </summary>
    public static readonly uint[] K_SHOOTER_XP_VALUES = {4800, 17000, 30000, 50000, 100000, 156000, 286000, 550000};
    public static readonly uint[] K_SNEAKY_XP_VALUES = {4000, 15000, 22000, 40000, 80000, 136000, 266000, 500000};
    public static readonly uint[] K_TANK_XP_VALUES = {2750, 7000, 12000, 30000, 50000, 95000, 200000, 420000};
    public static readonly uint[] K_SNIPER_XP_VALUES = {4000, 16000, 25000, 40000, 80000, 136000, 266000, 500000};
    public static readonly uint[] K_BERSERKER_XP_VALUES = {4000, 16000, 25000, 40000, 80000, 136000, 266000, 500000};
    public static readonly uint[] K_MECHANIC_XP_VALUES = {2750, 7000, 10000, 30000, 50000, 95000, 200000, 420000};
    #endregion

    #region GOLD GENERATION
    /// <summary>
    /// A bag is worth twice a coin.
    /// </summary>
    public const int K_GOLD_COIN_VALUE = 5;
    public const int K_GOLD_BAG_VALUE = 10;
    #endregion

    /// <summary>
    /// 24, the same number as the top fake leaderboard row.
    /// </summary>
    public const int K_MAX_LEVEL = 24;

    /// <summary>
    /// End-game and end-level times are 1, a level part 0.75 and the teleport-out wait 0, all
    /// floats.
    /// </summary>
    public const float K_TIME_ON_END_GAME = 1f;
    public const float K_TIME_END_LEVEL = 1f;
    public const float K_TIME_END_LEVEL_PART = 0.75f;

    public const float K_WAIT_TELEPORT_OUT = 0f;

    /// <summary>
    /// Each class gets four tiers, and each tier is built from three VikingUpgrade factory calls
    /// once at type initialization. The numbers passed run 0, 300, 600, 1500 in the first column
    /// and 0, 750, 1000, 2500 in the other two. The third tier repeats the first tier's Reload and
    /// EnergyShield with a higher number. The list reference is fixed, but Add or Remove on it
    /// changes the list for every reader.
    /// </summary>
    public static readonly List<VikingUpgradeTier> K_SHOOTER_UPGRADES = new List<VikingUpgradeTier>
    {
        new VikingUpgradeTier(VikingUpgrade.LifeUpgrade(0), VikingUpgrade.Shooter.Reload(0),                VikingUpgrade.Shooter.EnergyShield(0)),
        new VikingUpgradeTier(VikingUpgrade.EnergyUpgrade(300), VikingUpgrade.Shooter.EnhancedMortar(750), VikingUpgrade.Shooter.Ricochet(750)),
        new VikingUpgradeTier(VikingUpgrade.EnergyUpgrade(600), VikingUpgrade.Shooter.Reload(1000),        VikingUpgrade.Shooter.EnergyShield(1000)),
        new VikingUpgradeTier(VikingUpgrade.AttackUpgrade(1500), VikingUpgrade.Shooter.Warlord(2500),       VikingUpgrade.Shooter.Chieftan(2500))
    };

    /// <summary>
    /// Sneaky follows the same number pattern and repeats CriticalStrike and Opportunist in its
    /// third tier.
    /// </summary>
    public static readonly List<VikingUpgradeTier> K_SNEAKY_UPGRADES = new List<VikingUpgradeTier>
    {
        new VikingUpgradeTier(VikingUpgrade.EnergyUpgrade(0), VikingUpgrade.Sneaky.CriticalStrike(0),      VikingUpgrade.Sneaky.Opportunist(0)),
        new VikingUpgradeTier(VikingUpgrade.LifeUpgrade(300), VikingUpgrade.Sneaky.TrapMaster(750),        VikingUpgrade.Sneaky.ScoutAhead(750)),
        new VikingUpgradeTier(VikingUpgrade.AttackUpgrade(600), VikingUpgrade.Sneaky.CriticalStrike(1000), VikingUpgrade.Sneaky.Opportunist(1000)),
        new VikingUpgradeTier(VikingUpgrade.LifeUpgrade(1500), VikingUpgrade.Sneaky.Assassin(2500),        VikingUpgrade.Sneaky.Shadow(2500))
    };

    /// <summary>
    /// Tank repeats Armored and Disciplined in its third tier with 1000 in place of 0.
    /// </summary>
    public static readonly List<VikingUpgradeTier> K_TANK_UPGRADES = new List<VikingUpgradeTier>
    {
        new VikingUpgradeTier(VikingUpgrade.LifeUpgrade(0), VikingUpgrade.Tank.Armored(0),                  VikingUpgrade.Tank.Disciplined(0)),
        new VikingUpgradeTier(VikingUpgrade.EnergyUpgrade(300), VikingUpgrade.Tank.Pull(750),               VikingUpgrade.Tank.LanceStrike(750)),
        new VikingUpgradeTier(VikingUpgrade.AttackUpgrade(600), VikingUpgrade.Tank.Armored(1000),          VikingUpgrade.Tank.Disciplined(1000)),
        new VikingUpgradeTier(VikingUpgrade.LifeUpgrade(1500), VikingUpgrade.Tank.Guardian(2500),           VikingUpgrade.Tank.Unstable(2500))
    };

    /// <summary>
    /// Sniper repeats Bounty and Bullseye in its third tier, and its last tier opens with
    /// EnergyUpgrade rather than a life or attack upgrade.
    /// </summary>
    public static readonly List<VikingUpgradeTier> K_SNIPER_UPGRADES = new List<VikingUpgradeTier>
    {
        new VikingUpgradeTier(VikingUpgrade.AttackUpgrade(0), VikingUpgrade.Sniper.Bounty(0),              VikingUpgrade.Sniper.Bullseye(0)),
        new VikingUpgradeTier(VikingUpgrade.EnergyUpgrade(300), VikingUpgrade.Sniper.EnhancedPiercingShot(750), VikingUpgrade.Sniper.DoubleShot(750)),
        new VikingUpgradeTier(VikingUpgrade.LifeUpgrade(600), VikingUpgrade.Sniper.Bounty(1000),                VikingUpgrade.Sniper.Bullseye(1000)),
        new VikingUpgradeTier(VikingUpgrade.EnergyUpgrade(1500), VikingUpgrade.Sniper.Skirmisher(2500),         VikingUpgrade.Sniper.Hunter(2500))
    };

    /// <summary>
    /// Mechanic repeats HealthCare and Maintenance in its third tier, and its first and last tiers
    /// both open with EnergyUpgrade.
    /// </summary>
    public static readonly List<VikingUpgradeTier> K_MECHANIC_UPGRADES = new List<VikingUpgradeTier>
    {
        new VikingUpgradeTier(VikingUpgrade.EnergyUpgrade(0), VikingUpgrade.Mechanic.HealthCare(0),        VikingUpgrade.Mechanic.Maintenance(0)),
        new VikingUpgradeTier(VikingUpgrade.LifeUpgrade(300), VikingUpgrade.Mechanic.EnhancedShield(750),  VikingUpgrade.Mechanic.EnhancedWeapon(750)),
        new VikingUpgradeTier(VikingUpgrade.AttackUpgrade(600), VikingUpgrade.Mechanic.HealthCare(1000),   VikingUpgrade.Mechanic.Maintenance(1000)),
        new VikingUpgradeTier(VikingUpgrade.EnergyUpgrade(1500), VikingUpgrade.Mechanic.Electrical(2500),  VikingUpgrade.Mechanic.Biological(2500))
    };

    /// <summary>
    /// Berzerker repeats Fury and Resolve in its third tier and uses LifeUpgrade in both its third
    /// and fourth tiers.
    /// </summary>
    public static readonly List<VikingUpgradeTier> K_BERZERKER_UPGRADES = new List<VikingUpgradeTier>
    {
        new VikingUpgradeTier(VikingUpgrade.EnergyUpgrade(0), VikingUpgrade.Berzerker.Fury(0),             VikingUpgrade.Berzerker.Resolve(0)),
        new VikingUpgradeTier(VikingUpgrade.AttackUpgrade(300), VikingUpgrade.Berzerker.EnhancedLeap(750), VikingUpgrade.Berzerker.Whirlwind(750)),
        new VikingUpgradeTier(VikingUpgrade.LifeUpgrade(600), VikingUpgrade.Berzerker.Fury(1000),          VikingUpgrade.Berzerker.Resolve(1000)),
        new VikingUpgradeTier(VikingUpgrade.LifeUpgrade(1500), VikingUpgrade.Berzerker.Insane(2500),        VikingUpgrade.Berzerker.Wise(2500))
    };

    /// <summary>
    /// Three prices rising by 1000 each; they are int, unlike the uint prices elsewhere in the
    /// class.
    /// </summary>
    public static readonly int[] K_VIKING_BUY_COST = new int[] { 1000, 2000, 3000 };

    /// <summary>
    /// Expression-bodied, so every read builds a new two-element array from CStore.InitialShooter
    /// and CStore.InitialTank, and changing the array one caller got does not affect the next read.
    /// Whether the two elements are new objects depends on CStore.
    /// </summary>
    public static IVikingData[] K_STARTING_PARTY => new[] { CStore.InitialShooter, CStore.InitialTank };
}
