/*
 * Stage portrait actions: show, hide, bring forward, and dim or undim portraits; Swap is kept but
 * deprecated.
 */
namespace Fungus
{
    /// <summary>
    /// Action to perform on a stage portrait.
    /// </summary>
    public enum StageDisplayType
    {
        None,
        Show,
        Hide,
        Swap,               // Deprecated; use MoveToFront instead.
        MoveToFront,
        UndimAllPortraits,
        DimNonSpeakingPortraits
    }
}
