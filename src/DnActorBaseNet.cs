/// <summary>
/// A character as the server sends it, the body of the Char/CHAR_INFO reply: whose it is (the
/// account's nickname), its unique id, class (DnActorState.ActorType), level and experience, and
/// the items it wears.
/// </summary>
public class DnActorBaseNet
{
	public long			CharacterUnique;
	public byte			ClassID;
	public short		Level;
	public int			EXP;
	public char[]		m_szAccountNickname = new char[20];
	public DnItemNet[]	m_kItemNets = new DnItemNet[0];

	public string AccountNickname
	{
		get { return NetworkUtility.CharToString( m_szAccountNickname ); }
	}
}
