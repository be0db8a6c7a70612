/// <summary>
/// Holds one public long field, m_nChangeCharacterUnique, and no behaviour.
/// </summary>
public class DnReqCharChangeCurrentChar
{
	public long m_nChangeCharacterUnique;
}
