/*
 * A single axis to restrict tween movement to, or None.
 */
namespace Fungus
{
    /// <summary>
    /// Restrict iTween movement along a specific axis.
    /// </summary>
    public enum iTweenAxis
    {
        None,
        X,
        Y,
        Z
    }
}
