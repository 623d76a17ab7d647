/*
 * Names three directions, reverse and forward as -1 and 1 around toggle at 0.
 */
namespace AnimationOrTween
{
	public enum Direction
	{
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}
}
