/// <summary>
/// The reply to Char/CHANGE_CURRENT_CHAR: the character that is now the account's current one.
/// </summary>
public class DnResCharChangeCurrentChar
{
	public int m_nResult;
	public long m_nCharacterUnique;
}
