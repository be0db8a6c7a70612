// Stand-in for the game server's commands on its socket: the login of the socket with the session
// key of the web LOGIN (Login/GS_LOGIN, which sends the list of the GM commands first), the
// keep-alive (GameServer/NONE) and LOGOUT, which ends the session and the connection.
namespace GameServer
{
	public class GameServerCommands
	{
		private ServerState m_kState;

		public GameServerCommands( ServerState kState )
		{
			m_kState = kState;
		}

		/// <summary>
		/// The key must be a live session's, of the account named, and the character (when one is
		/// named) must be the account's. Then the socket belongs to the session (a socket that had it
		/// before is closed). Otherwise the socket is closed after the reply.
		/// </summary>
		[DnRPC_Login( DnProtocol.eSubCommand_Login.GS_LOGIN )]
		private object OnGSLogin( GameRequest kRequest, DnReqLoginGS_Login kPacket )
		{
			DnResLoginGS_Login kResponse = new DnResLoginGS_Login();
			Session kSession = m_kState.FindSession( kPacket.m_bytSessionKey );
			if( kSession == null || kSession.Account.AccountUnique != kPacket.m_nAccountUnique )
			{
				kResponse.m_nResult = ResultCode.NO_SESSION;
				kRequest.CloseConnection = true;
				return kResponse;
			}
			if( kPacket.m_nCharUnique != 0 && kSession.Account.FindCharacter( kPacket.m_nCharUnique ) == null )
			{
				kResponse.m_nResult = ResultCode.NO_CHARACTER;
				kRequest.CloseConnection = true;
				return kResponse;
			}

			SocketConnection kConnection = kRequest.Connection;
			if( kSession.Connection != null && kSession.Connection != kConnection )
				kSession.Connection.Close();
			if( kConnection.Session != null && kConnection.Session != kSession )
				kConnection.Session.Connection = null;
			kSession.Connection = kConnection;
			kConnection.Session = kSession;

			// The GM commands come with the login, ahead of its reply.
			kConnection.Send( GMCommands.MakeCommandList() );
			kResponse.m_nResult = ResultCode.SUCCESS;
			return kResponse;
		}

		// The keep-alive: finding the socket's session has marked it as used. The reply is the
		// header alone.
		[DnRPC_GameServer( DnProtocol.eSubCommand_GameServer.NONE )]
		private object OnStillAlive( GameRequest kRequest )
		{
			return null;
		}

		[DnRPC_Login( DnProtocol.eSubCommand_Login.LOGOUT )]
		private object OnLogout( GameRequest kRequest )
		{
			DnResLoginLogout kResponse = new DnResLoginLogout();
			kRequest.CloseConnection = true;
			if( kRequest.Session == null )
			{
				kResponse.m_nResult = ResultCode.NO_SESSION;
				return kResponse;
			}

			// The connection is taken from the session first, so that it stays open for the reply.
			kRequest.Session.Connection = null;
			m_kState.CloseSession( kRequest.Session );
			kRequest.Connection.Session = null;
			kResponse.m_nResult = ResultCode.SUCCESS;
			return kResponse;
		}
	}
}
