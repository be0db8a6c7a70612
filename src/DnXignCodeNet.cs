/// <summary>
/// Seed request and reply messages.
/// </summary>
public class DnReqXignCodeSeed
{
    public int m_nResult;
}

public class DnResXignCodeSeed
{
    public int m_nResult;
	public char[] m_szSeed = new char[0];
}

public class DnReqXignCodeSeedValid
{
	public char[] m_szSeed = new char[0];

	/// <summary>
	/// The only constructor requires the seed string, which replaces the zero-length default.
	/// </summary>
	public DnReqXignCodeSeedValid(string strSeed)
	{
		m_szSeed = NetworkUtility.StringToChar2(strSeed, 0);
	}
}

public class DnResXignCodeSeedValid
{
	public int m_nResult;
}
