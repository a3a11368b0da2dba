/*
 * Actions to show, hide or reorder a UI element; Replace is kept only for migration.
 */
namespace Fungus
{
    /// <summary>
    /// Action to perform on a specified UI element.
    /// </summary>
    public enum DisplayType
    {
        None,
        Show,
        Hide,
        Replace,     // Deprecated - used for migration
        MoveToFront
    }
}
