/// <summary>
/// A pair of whole numbers: a cell or a size on the grid of a dungeon.
/// </summary>
public class IVector2
{
	public int x;
	public int y;

	public IVector2( int x, int y )
	{
		this.x = x;
		this.y = y;
	}
}
