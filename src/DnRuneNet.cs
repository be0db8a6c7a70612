/// <summary>
/// A rune slot of a character: the rune item in it (0 for none) and whether the slot is opened.
/// </summary>
public class DnRuneNet
{
	public int		m_nRuneID;
	public bool		m_bOpen;
}
