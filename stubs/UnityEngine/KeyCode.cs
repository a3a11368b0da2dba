// Stand-in for Unity's KeyCode: the keys the game reads, with Unity's names and values.
namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48,
        Alpha1 = 49,
        Alpha2 = 50,
        Alpha3 = 51,
        Alpha4 = 52,
        Alpha5 = 53,
        Alpha6 = 54,
        Alpha7 = 55,
        Alpha8 = 56,
        Alpha9 = 57,
        C = 99,
        G = 103,
        O = 111,
        Q = 113,
        V = 118,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        F10 = 291,
        LeftShift = 304,
        LeftControl = 306
    }
}
