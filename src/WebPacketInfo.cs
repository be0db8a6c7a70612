/// <summary>
/// Holds a main and sub command byte, the payload turned into a string by
/// HexConverter.BytesToString at construction, and a settable retry count that starts at
/// nRetryCount.
/// </summary>
public class WebPacketInfo
{
	public int RetryCount
	{
		get;
		set;
	}

	private byte m_nMainCommand;
	public byte MainCommand
	{
		get { return m_nMainCommand; }
	}

	private byte m_nSubCommand;
	public byte SubCommand
	{
		get { return m_nSubCommand; }
	}

	private string m_strDatas = string.Empty;
	public string Datas
	{
		get { return m_strDatas; }
	}

	public WebPacketInfo(byte nMainCommand, byte nSubCommand, byte[] bytDatas, int nRetryCount = 0)
	{
		m_nMainCommand = nMainCommand;
		m_nSubCommand = nSubCommand;

		m_strDatas = HexConverter.BytesToString(bytDatas);

		this.RetryCount = nRetryCount;
	}
}
