/// <summary>
/// A task of which the game holds one; its constructor sets Instance.
/// </summary>
public class Task<T> : Task where T : Task<T>
{
	public static T Instance { get; set; }

	public static bool IsValid()
	{
		return Instance != null;
	}
}
