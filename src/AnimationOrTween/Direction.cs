/*
 * Three signed play directions, with Toggle at zero between Reverse (-1) and Forward (1).
 */
namespace AnimationOrTween
{
	public enum Direction
	{
		Reverse = -1,
		Toggle = 0,
		Forward = 1
	}
}
