/// <summary>
/// The market's random item offer as the server last sent it: the seed it is drawn from, when it
/// is renewed and which of its slots were bought.
/// </summary>
public class RandomItemStore
{
	public int m_nRandomItemSeed;
	public int m_nRandomItemUpdateSeconds;
	public bool[] m_bBuys = new bool[0];

	public void Set( DnResItemRandomItemStore kResponse )
	{
		m_nRandomItemSeed = kResponse.m_nRandomItemSeed;
		m_nRandomItemUpdateSeconds = kResponse.m_nRandomItemUpdateSeconds;
		m_bBuys = kResponse.m_bBuys;
	}
}
