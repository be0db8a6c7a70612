/// <summary>
/// A rival that the altar of the dragon found (DnResCharAltarAutoMatch): the account, its
/// nickname, and the character to fight.
/// </summary>
public class AltarInfo
{
	public long				m_nAccountUnique;
	public char[]			m_szNickName = new char[20];
	public DnActorBaseNet	m_kActorBaseNet = new DnActorBaseNet();
}
