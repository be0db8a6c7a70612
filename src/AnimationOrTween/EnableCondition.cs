/*
 * Two enable choices: zero does nothing, one enables and then plays.
 */
namespace AnimationOrTween
{
	public enum EnableCondition
	{
		DoNothing = 0,
		EnableThenPlay = 1
	}
}
