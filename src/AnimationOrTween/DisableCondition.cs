/*
 * Signed to match Direction: disable after reverse (-1) or after forward (1).
 */
namespace AnimationOrTween
{

/// <summary>
/// What to do when the animation completes.
/// </summary>

public enum DisableCondition
{
	DisableAfterReverse = -1,
	DoNotDisable = 0,
	DisableAfterForward = 1,
}
}
