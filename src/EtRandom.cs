/// <summary>
/// A random sequence of its own, repeatable from its seed.
/// </summary>
public class EtRandom
{
	private System.Random m_kRandom;

	public EtRandom( int nSeed )
	{
		m_kRandom = new System.Random( nSeed );
	}

	// From nMin up to but not including nMax, like UnityEngine.Random.Range for ints.
	public int Range( int nMin, int nMax )
	{
		if( nMax <= nMin )
			return nMin;
		return m_kRandom.Next( nMin, nMax );
	}
}
