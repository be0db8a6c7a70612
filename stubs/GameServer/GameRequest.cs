// Stand-in for what the game server knows of one request while a command answers it: its main and
// sub command, the session key in front of a web request's payload, the payload, the session that
// the key (or the socket's GS_LOGIN) names, and the socket it came on. A command may ask for the
// socket to be closed once its reply is out.
using System;

namespace GameServer
{
	public class GameRequest
	{
		public byte				MainCommand;
		public byte				SubCommand;
		public byte[]			SessionKey = new byte[Session.KEY_SIZE];
		public byte[]			Payload = new byte[0];
		public Session			Session;			// null: not logged in, or the key is not (or no longer) good
		public SocketConnection	Connection;			// null for a web request
		public bool				CloseConnection;	// set by a command: the socket closes after the reply

		private int m_nReadIndex = 0;

		public string CmdString
		{
			get { return DnProtocol.ToCmdString( MainCommand, SubCommand ); }
		}

		// Whether the payload holds bytes that Read has not read yet.
		public bool HasMore
		{
			get { return m_nReadIndex < Payload.Length; }
		}

		// Reads the next T from the payload with the game's converter (for a command whose payload
		// may be left out; the others take their packet as a parameter). A FormatException when the
		// payload does not hold a T there.
		public T Read<T>()
		{
			int nReadLength = 0;
			T kPacket;
			try
			{
				kPacket = Singleton<PmPacketConverter>.Instance.BytesToPacket<T>( Payload, m_nReadIndex, ref nReadLength );
			}
			catch( Exception e )
			{
				throw new FormatException( string.Format( "the payload does not hold a {0} at {1}", typeof(T).Name, m_nReadIndex ), e );
			}
			if( m_nReadIndex + nReadLength > Payload.Length )
				throw new FormatException( string.Format( "the payload does not hold a {0} at {1}", typeof(T).Name, m_nReadIndex ) );
			m_nReadIndex += nReadLength;
			return kPacket;
		}
	}
}
