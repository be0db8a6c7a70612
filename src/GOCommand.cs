/// <summary>
/// A GM command: the name typed for it, its packet command (a member of
/// DnProtocol.eSubCommand_GO_Command), the GO level it needs and a hint of its parameters.
/// GOCommandNet is its form on the wire (the GOCOMMAND_LIST reply).
/// </summary>
public class GOCommand
{
	public enum E_COMMANDER_LEVEL : byte
	{
		GM_COMMANDER = 1,		// GO level 0 is a player without GM rights
	}

	public class GOCommandNet
	{
		public char[]	m_szStringCommand = new char[0];
		public byte		m_nPacketCommand;
		public byte		m_nNeedLevel;
		public char[]	m_szParamHelp = new char[0];
	}

	private string m_strStringCommand;
	private byte m_nPacketCommand;
	private byte m_nNeedLevel;
	private string m_strParamHelp;

	public string StringCommand
	{
		get { return m_strStringCommand; }
	}

	public byte PacketCommand
	{
		get { return m_nPacketCommand; }
	}

	public GOCommand( string strStringCommand, byte nPacketCommand, byte nNeedLevel, string strParamHelp )
	{
		m_strStringCommand = strStringCommand;
		m_nPacketCommand = nPacketCommand;
		m_nNeedLevel = nNeedLevel;
		m_strParamHelp = strParamHelp;
	}

	public GOCommand( GOCommandNet kCommandNet )
		: this( NetworkUtility.CharToString( kCommandNet.m_szStringCommand ), kCommandNet.m_nPacketCommand, kCommandNet.m_nNeedLevel, NetworkUtility.CharToString( kCommandNet.m_szParamHelp ) )
	{
	}

	// A commander of nCommanderLevel may use the command when it is at least the level needed.
	public bool CanCommanderLevel( byte nCommanderLevel )
	{
		return nCommanderLevel >= m_nNeedLevel;
	}

	public GOCommandNet GetGOCommandNet()
	{
		GOCommandNet kCommandNet = new GOCommandNet();
		kCommandNet.m_szStringCommand = NetworkUtility.StringToChar2( m_strStringCommand, 0 );
		kCommandNet.m_nPacketCommand = m_nPacketCommand;
		kCommandNet.m_nNeedLevel = m_nNeedLevel;
		kCommandNet.m_szParamHelp = NetworkUtility.StringToChar2( m_strParamHelp, 0 );
		return kCommandNet;
	}
}
