/// <summary>
/// Whether a hero (one of the player's characters) is to be marked for attention; the replies that
/// change items send it for the heroes they touch (FocusManager keeps it).
/// </summary>
public class DnHeroFocusInfo
{
	public long		m_nCharacterUnique;
	public bool		m_bFocus;
}
