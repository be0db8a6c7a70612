/// <summary>
/// An int kept for the game's state. The original guarded it in memory against editing; here it is
/// a plain holder.
/// </summary>
public class SecureIntState
{
	private int m_nValue;

	public SecureIntState( int nValue )
	{
		m_nValue = nValue;
	}

	public int GetValue()
	{
		return m_nValue;
	}

	public void SetValue( int nValue )
	{
		m_nValue = nValue;
	}
}
