/// <summary>
/// Shared presentation data of the game (sprites, colours, sounds by type) and small helpers the
/// screens take from it.
/// </summary>
public class DnGameAttribute : Singleton<DnGameAttribute>
{
	private DnGameAttribute()
	{
	}

	public void Initialize()
	{
	}

	// A key part for PlayerPrefs entries that belong to one account.
	public static string PlayerPrefsUniqueKey()
	{
		return Singleton<PmNetworkManager>.Instance.AccountUnique.ToString();
	}
}
