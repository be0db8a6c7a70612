// Stand-in for the game server's chat on its socket (GameServer): a chat line (CHAT) goes to every
// player logged in on a socket in the sender's channel that does not block the sender, and back to
// the sender as it went out; a whisper (SEND_WHISPER) goes to the player of that nickname when that
// player is logged in on a socket (GameServer/WHISPER), and the sender learns whether it went; a
// player moves to another channel (MOVE_CHAT_CHANNEL) and blocks another account's chat until a
// time (CHAT_BLOCK). Each needs a socket logged in with GS_LOGIN.
using System.Collections.Generic;

namespace GameServer
{
	public class ChatCommands
	{
		// The stand-in's own results.
		public const int NO_PLAYER = -1000;		// no player of that nickname is logged in on a socket

		// The longest chat line (the packets cut there).
		private const int MAX_CHAT = 128;
		private const int FIRST_CHANNEL = 1;

		private ServerState m_kState;
		private ServerSettings m_kSettings;
		// Each logged-in player's channel, by account; a player without one is in the first.
		private Dictionary<long, int> m_dicChannels = new Dictionary<long, int>();

		public ChatCommands( ServerState kState )
		{
			m_kState = kState;
			m_kSettings = kState.Settings;
		}

		[DnRPC_GameServer( DnProtocol.eSubCommand_GameServer.CHAT )]
		private object OnChat( GameRequest kRequest, DnResGameServerChat kPacket )
		{
			if( kRequest.Session == null )
				return null;

			Account kSender = kRequest.Session.Account;
			string strChat = NetworkUtility.CharToString( kPacket.m_szChat );
			if( strChat.Trim().Length == 0 )
				return null;

			// The sender is the socket's player, whatever the packet says.
			DnResGameServerChat kChat = new DnResGameServerChat( kSender.AccountUnique, kSender.NickName, strChat.Length > MAX_CHAT ? strChat.Substring( 0, MAX_CHAT ) : strChat );
			byte[] bytChat = CommandTable.MakePacket( (byte)DnProtocol.eMainCommand.GameServer, (byte)DnProtocol.eSubCommand_GameServer.CHAT, kChat );
			int nChannel = _Channel( kSender );
			foreach( Session kSession in _SocketSessions() )
			{
				Account kOther = kSession.Account;
				if( kOther == kSender || _Channel( kOther ) != nChannel || _Blocks( kOther, kSender ) )
					continue;
				kSession.Connection.Send( bytChat );
			}
			return kChat;
		}

		[DnRPC_GameServer( DnProtocol.eSubCommand_GameServer.SEND_WHISPER )]
		private object OnSendWhisper( GameRequest kRequest, DnReqSendWhisper kPacket )
		{
			if( kRequest.Session == null )
				return new DnResSendWhisper( ResultCode.NO_SESSION );

			Account kSender = kRequest.Session.Account;
			string strReceiver = NetworkUtility.CharToString( kPacket.m_szReceiverName ).Trim();
			string strMessage = NetworkUtility.CharToString( kPacket.m_szMessage );
			Account kReceiver = m_kState.FindAccountByNickName( strReceiver );
			Session kSession = kReceiver != null ? m_kState.FindSessionOf( kReceiver ) : null;
			if( kReceiver == null || kReceiver == kSender || kSession == null || kSession.Connection == null )
				return new DnResSendWhisper( NO_PLAYER );
			if( strMessage.Trim().Length == 0 )
				return null;

			// A player who blocks the sender does not get it, and the sender is not told.
			if( false == _Blocks( kReceiver, kSender ) )
			{
				DnResGameServerWhisper kWhisper = new DnResGameServerWhisper( kSender.AccountUnique, kSender.NickName, strMessage );
				kSession.Connection.Send( CommandTable.MakePacket( (byte)DnProtocol.eMainCommand.GameServer, (byte)DnProtocol.eSubCommand_GameServer.WHISPER, kWhisper ) );
			}
			return new DnResSendWhisper( ResultCode.SUCCESS );
		}

		[DnRPC_GameServer( DnProtocol.eSubCommand_GameServer.MOVE_CHAT_CHANNEL )]
		private object OnMoveChatChannel( GameRequest kRequest, DnReqGameServerMoveChatChannel kPacket )
		{
			DnResGameServerMoveChatChannel kResponse = new DnResGameServerMoveChatChannel();
			kResponse.m_nMaxChannel = m_kSettings.ChatChannelCount;
			kResponse.m_nServerPort = (short)m_kState.GameServerPort;
			kResponse.m_szServerIP = NetworkUtility.StringToChar2( m_kSettings.GameServerIP, 0 );
			if( kRequest.Session == null )
			{
				kResponse.m_nResponseChatChannel = DnResGameServerMoveChatChannel.BUSY_CHANNEL;
				return kResponse;
			}

			Account kAccount = kRequest.Session.Account;
			int nChannel = kPacket.m_nRequestChatChannel;
			int nCount = 0;
			foreach( Session kSession in _SocketSessions() )
			{
				if( kSession.Account != kAccount && _Channel( kSession.Account ) == nChannel )
					++nCount;
			}

			if( nChannel < FIRST_CHANNEL || nChannel > m_kSettings.ChatChannelCount )
				kResponse.m_nResponseChatChannel = DnResGameServerMoveChatChannel.INVALID_CHANNEL;
			else if( nCount >= m_kSettings.ChatChannelCapacity )
				kResponse.m_nResponseChatChannel = DnResGameServerMoveChatChannel.CHANNEL_FULL;
			else
			{
				m_dicChannels[kAccount.AccountUnique] = nChannel;
				kResponse.m_nResponseChatChannel = nChannel;
			}
			return kResponse;
		}

		// The account's chat stays away from the player until the time given (a past time or 0 ends
		// the block). The reply is the header alone.
		[DnRPC_GameServer( DnProtocol.eSubCommand_GameServer.CHAT_BLOCK )]
		private object OnChatBlock( GameRequest kRequest, DnReqChatBlock kPacket )
		{
			if( kRequest.Session == null )
				return null;

			Dictionary<long, int> dicBlocks = kRequest.Session.Account.ChatBlocks;
			if( kPacket.m_nChatBlockEndDate > ServerState.Now )
				dicBlocks[kPacket.m_nAccountUniqueID] = kPacket.m_nChatBlockEndDate;
			else
				dicBlocks.Remove( kPacket.m_nAccountUniqueID );
			return null;
		}

		// The sessions whose players are logged in on a socket.
		private List<Session> _SocketSessions()
		{
			List<Session> list = new List<Session>();
			foreach( Account kAccount in m_kState.Accounts )
			{
				Session kSession = m_kState.FindSessionOf( kAccount );
				if( kSession != null && kSession.Connection != null && false == kSession.Connection.IsClosed )
					list.Add( kSession );
			}
			return list;
		}

		private int _Channel( Account kAccount )
		{
			int nChannel;
			return m_dicChannels.TryGetValue( kAccount.AccountUnique, out nChannel ) ? nChannel : FIRST_CHANNEL;
		}

		private static bool _Blocks( Account kAccount, Account kOther )
		{
			int nEnd;
			return kAccount.ChatBlocks.TryGetValue( kOther.AccountUnique, out nEnd ) && nEnd > ServerState.Now;
		}
	}
}
