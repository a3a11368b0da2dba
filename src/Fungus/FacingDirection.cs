/*
 * Character facing, where None means no direction is set.
 */
namespace Fungus
{
    /// <summary>
    /// Indicates the direction a character is facing.
    /// </summary>
    public enum FacingDirection
    {
        None,
        Left,
        Right
    }
}
