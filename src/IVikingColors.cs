/// <summary>
/// Hero appearance as integer values for colors and hair type.
/// </summary>
public interface IVikingColors
{
    int MainColor { get; }
    int AlternateColor { get; }
    int LightColor { get; }
    int SkinColor { get; }
    int HairColor { get; }
    int HairType { get; }
}
