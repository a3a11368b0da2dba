/*
 * Either leave an animation alone, or enable it and then play it.
 */
namespace AnimationOrTween
{
	/// <summary>
	/// What to do when the animation is enabled.
	/// </summary>

	public enum EnableCondition
	{
		DoNothing = 0,
		EnableThenPlay = 1,
	}
}
