/// <summary>
/// Nests the Category enum, whose values are Deco (0) and Paint (1).
/// </summary>
public class DnShop_Common
{
	public enum Category
	{
		Deco,
		Paint,
	}
}
