/*
 * Offsets a portrait to the left or right of its position, or not at all.
 */
namespace Fungus
{
    /// <summary>
    /// Direction to offset the portrait image from the location
    /// of the portrait story object.
    /// </summary>
    public enum PositionOffset
    {
        None,
        OffsetLeft,
        OffsetRight
    }
}
