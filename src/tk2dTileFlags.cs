/// <summary>
/// These flags are only for internal use.
/// </summary>
[System.FlagsAttribute]
public enum tk2dTileFlags
{
    None = 0,

    /// <summary>
    /// The flags sit at bits 24 to 26, so FlipX equals 16777216.
    /// </summary>
    FlipX = 1 << 24,
    FlipY = 1 << 25,
    Rot90 = 1 << 26,
}
