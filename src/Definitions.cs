/// <summary>
/// Shared enumerations used by the game's logic, view and data code. Except for
/// EUpgradeApplyResult, which sets explicit values, every enum here numbers its members from zero
/// in declaration order. Inserting or reordering a member therefore shifts the number of each later
/// one, so any code that stores or compares these as integers would then read different members.
/// </summary>
public enum EBackpackType {
    NORMAL, BLUE
}

public enum EDirection {
    NORTH,
    SOUTH,
    WEST,
    EAST
}

public enum EHatSelection {
    EQUIP, RECYCLE, SELECT
}

public enum EHatType {
    DEFAULT,
    NONE,
    BACOSMIC,
    FORTUNE,
    AEGIR,
    COURAGE,
    VOR,
    FREY,
    IRON,
    NI,
    CHEF,
    MJOLNIR,
    BUFFALO,
    POWER,
    RAGNAROK,
    LOKI,
    VIEW
}

/// <summary>
/// WorldNodeIconDefinition.GetSkin maps each of these to a colour set, and NORMAL is handled by its
/// default branch.
/// </summary>
public enum ELevelIconType {
    NORMAL, HIDDEN, SUPER_HIDDEN, OPTIONAL, STORE, TAVERN, OTHER_WORLD, VALHALLA
}

public enum ELinkPlayMoment {
    PRE_TICK, POS_TICK
}

public enum EMusicTheme {
    None,
    Pirate,
    Vikings,
    Ambassador,
    Temple,
    Lava,
    Map1,
    Map2,
    Map3,
    Map4,
    Victory,
    VictoryShort,
    MainTheme,
    Vanessa
}

public enum EOrganizerSort {
    DIRECT,
    INVERSE
}

public enum EOrganizerType {
    VERTICAL,
    HORIZONTAL,
    DIAGONAL
}

public enum EPartActionType {
    MESSAGE,
    SCENE_EVENT,
    PREFAB,
    POPUP,
    DONT_USE,
    DIALOG,
    GIVE_XP,
    PIECE_DESCRIPTION
}

public enum EPartEventBoardPositionType {
    NONE,
    AT
}

public enum EPartEventType {
    BEGIN,
    EXIT,
    SET,
    DESTROY,
    CAST,
    OPEN_BACKPACK,
    CLOSE_BACKPACK,
    USE_ITEM,
    BEFORE_VIKING_FINISH,
    AFTER_BEGIN,
    ON_BOSS_REAL_DEATH,
}

public enum EPathType {
    NORMAL, HIDDEN, SUPER_HIDDEN
}

public enum EPopupTitleColor {
    LightBlue,
    Yellow,
    Red,
    StrongBlue,
    Purple,
    Orange,
    Green,
    DarkBlue,
    RadioactiveGreen
}

public enum EPrefabPositioning {
    DEFAULT_POSITION,
    BOARD,
    REAL,
    TAG
}

public enum EQuestType {
    COMPLETE_LEVEL,
    COMPLETE_WORLD,
    GET_GOLD,
    SAVE_GOLD,
    GET_FUEL,
    SAVE_FUEL,
    VIKING_LEVEL_UP,
    HIRE_VIKING,
    BUY_ITEM,
    ACQUIRE_ITEM,
    DEFEAT_MONSTERS,
    OPEN_CHESTS,
    COMPLETE_VALHALLA_RANK
}

public enum ESkillUseResult {
    NOT_USED,
    CANCEL,
    USED
}

public enum ESortLayers
{
    Default,
    Background,
    Game,
    Interface,
    Notification,
    Popup
}

public enum EStatusPieceType {
    NONE, SPIKE_TRAP
}

/// <summary>
/// The underlying type is stated as int, which is also the default, so NONE is 0 and VAL_TRAIT is
/// 20.
/// </summary>
public enum ETrait:int {
    NONE,
    EAGER,
    GREEDY,
    BEEFY,
    SMART,
    LUCKY,
    VIOLENT,
    TALENTED,
    VETERAN,
    VAMPIRE,
    GENIOUS,
    CAPITALIST,
    MASTER,
    GIFTED,
    DRUNKARD,
    EXALTED,
    LEGENDARY,
    DESTINED,
    THORK_TRAIT,
    PLUTO_TRAIT,
    VAL_TRAIT
}

/// <summary>
/// Each failure value is a distinct single bit from 0x1 up to 0x40, and SUCCESS is 0. Failures can
/// therefore be combined with bitwise OR: ALREADY_OWNED | NOT_ENOUGHT_MONEY gives 0x11, and a
/// result of 0 has no failure bit set. No Flags attribute is applied, so ToString on a combined
/// value prints the number, 17 here, rather than member names.
/// </summary>
public enum EUpgradeApplyResult {
    SUCCESS = 0x0,
    ALREADY_OWNED = 0x1,
    UPGRADE_EXPIRED = 0x2,
    UPGRADE_BLOCKED = 0x4,
    NOT_ENOUGHT_UPGRADE_POINTS = 0x8,
    NOT_ENOUGHT_MONEY = 0x10,
    THIS_UPGRADE_CANT_BE_APPLIED_TO_THIS_VIKING = 0x20,
    UNDETERMINED_ERROR = 0x40
}

public enum EVerticalAlign {
    Top, Center, Bottom
}

public enum EVikingCutomizationPart {
    Main,
    Alternate,
    Light,
    SkinBase,
    SkinMultiply,
    SkinAdditive,
    HairBase,
    HairMultiply,
    AmbientLight,
    Hat,
}

public enum EXpRewardType {
    PARTY_ON_SHIP,
    VIKINGS_ALREADY_PLAYED_ON_LEVEL,
    VIKINGS_ON_PART,
    ALL_VIKINGS,
}

public enum GradientDir {                                    // GRADIENT DIRECTIONS
        Vertical,
        Horizontal,
        DiagonalLeftToRight,
        DiagonalRightToLeft
    }

    public enum GradientMode {                               // GRADIENT MODES
        Global,
        Local,
    }
