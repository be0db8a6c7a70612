using UnityEngine;

/// <summary>
/// The task of the chat, over the game-server socket: a chat line goes to the players of the
/// channel (SendChat), a whisper to one player by nickname (SendWhisper: the answer tells whether
/// it went), the player moves to another channel (MoveChatChannel) and keeps another account's chat
/// away for a while (RequestChatBlock). A prohibited word goes out masked
/// (DnMainFrame.ReplaceBadWord). What comes (a chat line, the player's own as it went out, a
/// whisper) is a line of the chat log (ChatLogUI), whose speaker's name links to the account; the
/// player's own line also shows in a balloon over the player's character.
/// </summary>
public class ChatTask : Task<ChatTask>, IDnNetMsg, IDnNetMsgWorker
{
	// The log's formats (UIString), with the speaker as {0} and the text as {1}.
	const int CHAT_FORMAT = 90003;
	const int WHISPER_FROM_FORMAT = 90004;
	const int WHISPER_TO_FORMAT = 90005;
	// No player of the nickname is in the game ({0}); the channel is now {0}.
	const int WHISPER_FAILED = 90006;
	const int CHANNEL_MOVED = 90007;

	// How long the player's own line shows over the character.
	const float BALLOON_TIME = 4f;

	public DnNetMsgOperator NetMsgOperator { get; private set; }

	// The chat channel the player is in.
	public int chatChannel = 1;

	// The whispers sent, in order, until their answers come: the receiver and the text.
	private System.Collections.Generic.Queue<string[]> m_queWhisper = new System.Collections.Generic.Queue<string[]>();

	public ChatTask()
	{
		NetMsgOperator = new DnNetMsgOperator( this );
		Instance = this;
	}

	public override void Initialize()
	{
		chatChannel = 1;
		m_queWhisper.Clear();
	}

	public void SendChat( string strChat )
	{
		if( string.IsNullOrEmpty( strChat ) || strChat.Trim().Length == 0 )
			return;

		DnMainFrame.Instance.ReplaceBadWord( ref strChat );
		Singleton<PmNetworkManager>.Instance.SendPacketForGameServer( DnProtocol.eSubCommand_GameServer.CHAT,
			new DnResGameServerChat( Singleton<PmNetworkManager>.Instance.AccountUnique, Task<PlayerTask>.Instance.NickName, strChat ) );
	}

	public void SendWhisper( string strNickName, string strChat )
	{
		if( string.IsNullOrEmpty( strNickName ) || string.IsNullOrEmpty( strChat ) || strChat.Trim().Length == 0 )
			return;

		DnMainFrame.Instance.ReplaceBadWord( ref strChat );
		m_queWhisper.Enqueue( new string[] { strNickName, strChat } );
		Singleton<PmNetworkManager>.Instance.SendPacketForGameServer( DnProtocol.eSubCommand_GameServer.SEND_WHISPER,
			new DnReqSendWhisper( Singleton<PmNetworkManager>.Instance.AccountUnique, Task<PlayerTask>.Instance.NickName, strNickName, strChat ) );
	}

	public void MoveChatChannel( int nChannel )
	{
		DnReqGameServerMoveChatChannel req = new DnReqGameServerMoveChatChannel();
		req.m_nRequestChatChannel = nChannel;
		Singleton<PmNetworkManager>.Instance.SendPacketForGameServer( DnProtocol.eSubCommand_GameServer.MOVE_CHAT_CHANNEL, req );
	}

	// The account's chat stays away until nEndDate (DnDate seconds; a time past ends the block).
	public void RequestChatBlock( long nAccountUnique, int nEndDate )
	{
		DnReqChatBlock req = new DnReqChatBlock();
		req.m_nAccountUniqueID = nAccountUnique;
		req.m_nChatBlockEndDate = nEndDate;
		Singleton<PmNetworkManager>.Instance.SendPacketForGameServer( DnProtocol.eSubCommand_GameServer.CHAT_BLOCK, req );
	}

	[DnRPC_GameServer( DnProtocol.eSubCommand_GameServer.CHAT )]
	private void OnResChat( DnResGameServerChat kResponse )
	{
		string strChat = NetworkUtility.CharToString( kResponse.m_szChat );
		_AddLog( CHAT_FORMAT, kResponse.m_nSenderAccountUnique, NetworkUtility.CharToString( kResponse.m_szSenderNickName ), strChat );

		if( kResponse.m_nSenderAccountUnique == Singleton<PmNetworkManager>.Instance.AccountUnique && DnActor.s_LocalActor != null )
			ChatBalloonUI.ShowMessage( DnActor.s_LocalActor.gameObject, Vector3.up, BALLOON_TIME, strChat, Color.clear, 0, false, null );
	}

	[DnRPC_GameServer( DnProtocol.eSubCommand_GameServer.WHISPER )]
	private void OnResWhisper( DnResGameServerWhisper kResponse )
	{
		_AddLog( WHISPER_FROM_FORMAT, kResponse.m_nSenderAccountUnique, kResponse.SenderNickName, kResponse.Chat );
	}

	[DnRPC_GameServer( DnProtocol.eSubCommand_GameServer.SEND_WHISPER )]
	private void OnResSendWhisper( DnResSendWhisper kResponse )
	{
		if( m_queWhisper.Count == 0 )
			return;

		string[] szWhisper = m_queWhisper.Dequeue();
		if( kResponse.m_nResult == (int)DnProtocol.eResult.SUCCESS )
			_AddLog( WHISPER_TO_FORMAT, 0, szWhisper[0], szWhisper[1] );
		else
			ChatLogUI.Instance.AddLog( XMLString.MakeBeginUIString( WHISPER_FAILED ) + XMLString.MakeParam( szWhisper[0] ) + XMLString.MakeEndUIString() );
	}

	[DnRPC_GameServer( DnProtocol.eSubCommand_GameServer.MOVE_CHAT_CHANNEL )]
	private void OnResMoveChatChannel( DnResGameServerMoveChatChannel kResponse )
	{
		// A negative channel is the reason the move failed; the player stays.
		if( kResponse.m_nResponseChatChannel < 0 )
			return;

		chatChannel = kResponse.m_nResponseChatChannel;
		ChatLogUI.Instance.AddLog( XMLString.MakeBeginUIString( CHANNEL_MOVED ) + XMLString.MakeParam( chatChannel.ToString() ) + XMLString.MakeEndUIString() );
	}

	// A line of the log: the format with the speaker (a link to the account, unless 0) and the text.
	private void _AddLog( int nFormat, long nAccountUnique, string strNickName, string strChat )
	{
		string strSpeaker = nAccountUnique != 0 ? XMLString.MakeAccount( nAccountUnique, strNickName ) : XMLString.MakeParam( strNickName );
		ChatLogUI.Instance.AddLog( XMLString.MakeBeginUIString( nFormat ) + strSpeaker + XMLString.MakeParam( strChat ) + XMLString.MakeEndUIString() );
	}
}
