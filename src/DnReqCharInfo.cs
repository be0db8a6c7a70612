/// <summary>
/// Asks for a character's information (Char/CHAR_INFO). m_nParseMODE tells what the reply is for,
/// so that it reaches the screen that asked.
/// </summary>
public class DnReqCharInfo
{
	public enum eReqType
	{
		eRT_CHARSELECT = 2,		// a character chosen in a ranking list
	}

	public long		m_nAccountUnique;
	public long		m_nCharacterUnique;
	public int		m_nParseMODE;

	public DnReqCharInfo()
	{
	}

	public DnReqCharInfo( long nAccountUnique, long nCharacterUnique )
	{
		m_nAccountUnique = nAccountUnique;
		m_nCharacterUnique = nCharacterUnique;
	}
}
