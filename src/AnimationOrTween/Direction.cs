/*
 * Signed playback direction: -1 is reverse, 0 is toggle and 1 is forward.
 */
namespace AnimationOrTween
{
/// <summary>
/// This enum is used to allow you to control whether an Animation should play forwards, backwards or be toggled.
/// </summary>

public enum Direction
{
	Reverse = -1,
	Toggle = 0,
	Forward = 1,
}
}
