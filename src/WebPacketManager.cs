/*
 * Queues outgoing command packets and sends them to the web server one at a time as HTTP POST
 * forms through Unity's WWW, driven by calling Update every frame. There is no stored state
 * variable: _CurrentState works out Idle, Working, Done, TimeOut or Error each frame from the
 * current request, the current packet and a one-shot force-idle flag. In Idle a packet is
 * dequeued, or the current one is resent if it still has retries left. In Done the response bytes
 * go to the receive delegate. TimeOut and Error hide the wait UI, may show an error box and force
 * Idle on the next frame. While logged in, a StillAlive packet is queued after 60 seconds without
 * a completed response.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public delegate void RecvMsgOperatorDelegate(byte[] bytDatas, int nOffset, int nSize);

public class WebPacketManager
{
	/// <summary>
	/// Converted to DateTime ticks in _StateIdle: 20 × 10,000,000 ticks of 100 ns each gives a
	/// 20-second limit per attempt.
	/// </summary>
	const long WORKING_TIMEOUT_SECOND = 20;
	public enum eStateWWW { Idle, Working, Done, TimeOut, Error };

	/// <summary>
	/// Reusable buffer in which SendNetMessage joins the session key and the payload. It is cleared
	/// after every packet, so it is empty between calls.
	/// </summary>
	private List<byte> m_lstSendMessage = new List<byte>();

	public int m_nTotalSentBytes = 0;
	public int m_nTotalReceivedBytes = 0;

	private Queue< WebPacketInfo > m_lstPackets;
	private WWW m_kWWW;
	/// <summary>
	/// Tick value after which an unfinished request counts as TimeOut. It is set each time a
	/// request starts.
	/// </summary>
	private long m_lWorkLimitTick;

	private WebPacketInfo m_kCurrentPacket = null;
	/// <summary>
	/// Number of attempts already sent for m_kCurrentPacket. It is reset to 0 whenever the current
	/// packet is cleared.
	/// </summary>
	private int m_nCurrentRetryCount = 0;
	/// <summary>
	/// Set after a TimeOut or Error so the next _CurrentState call returns Idle once, even though
	/// m_kWWW still holds the failed request.
	/// </summary>
	private bool m_bForceIdle = false;

	private RecvMsgOperatorDelegate m_kRecvMsgOperator;

	public static string ms_strPatchURL = "http://files.example/";
	public static string ms_strURL = string.Empty;
	public static string ms_strRequestPage = GameDefine.Server.game_web_url;

	/// <summary>
	/// The command pair of the packet most recently taken from the queue. It is used to hide the
	/// wait UI, build error messages and tell StillAlive replies apart.
	/// </summary>
	private byte m_nLatestMainCommand_ = 0;
	private byte m_nLatestSubCommand_ = 0;

	static Dictionary<string, int> adr;

	/// <summary>
	/// Tick value at which _ProcessStillAlive next queues a StillAlive packet. It is pushed forward
	/// on every completed response.
	/// </summary>
	long m_nStillAliveTicks = 0;

	/// <summary>
	/// Write-only. The given delegate's Invoke is wrapped in a new RecvMsgOperatorDelegate, and
	/// _StateDone calls that wrapper with each response.
	/// </summary>
	public RecvMsgOperatorDelegate RecvMsgOperator { set { m_kRecvMsgOperator = new RecvMsgOperatorDelegate( value.Invoke ); } }

	public WebPacketManager()
	{
		m_lstPackets = new Queue< WebPacketInfo >(20);
		m_lstSendMessage = new List<byte>(DnProtocol.PACKET_MAXSIZE);
	}

	public static void SetURL( string strURL )
	{
		ms_strURL = string.Format( "http://{0}/", strURL );
		ms_strRequestPage = string.Format( "{0}default.aspx", ms_strURL );

		Debug.LogWarning( "!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!! SetURL : " + ms_strURL );
	}

	public static void SetPatchURL( string strURL )
	{
		ms_strPatchURL = string.Format( "http://{0}/", strURL );
		Debug.LogWarning( "!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!! SetPatchURL : " + ms_strPatchURL );
	}

	public static string GetURL()
	{
		return ms_strURL;
	}

	/// <summary>
	/// Only validates and queues the packet; the request is sent later, when Update reaches Idle.
	/// Oversized payloads are logged and dropped without being queued.
	/// </summary>
	public void SendNetMessage( byte nMainCommand, byte nSubCommand, int nRetryCount, byte[] bytDatas )
	{
		// The payload plus a fixed 17-byte allowance must fit within PACKET_MAXSIZE.
		if( DnProtocol.PACKET_MAXSIZE < bytDatas.Length + 17 ) 
		{
			Debug.LogError( string.Format( "단일 패킷 사이즈가 최대 패킷 사이즈({0}) 보다 큽니다/Main:{1},Sub:{2}", DnProtocol.PACKET_MAXSIZE, (int)nMainCommand, (int)nSubCommand ) );
			return;
		}

		// The session key is placed before the payload, so the server receives both in one Datas
		// field.
		m_lstSendMessage.AddRange( PmNetworkManager.Instance.SessionKey );
		m_lstSendMessage.AddRange( bytDatas );

		WebPacketInfo kPacket = new WebPacketInfo( nMainCommand, nSubCommand, m_lstSendMessage.ToArray(), nRetryCount );

		// The packet already holds its own array from ToArray, so clearing the shared buffer here
		// cannot change it.
		m_lstSendMessage.Clear();

		m_lstPackets.Enqueue( kPacket );
	}

	public void SendPacket( byte nMainCommand, byte nSubCommand, int nRetryCount, params object[] objPackets )
	{
		byte[] bytDatas = PmPacketConverter.Instance.PacketToBytes( objPackets );
		SendNetMessage( nMainCommand, nSubCommand, nRetryCount, bytDatas );
	}

	/// <summary>
	/// Shorthand for a retry count of 0, which means the packet is sent once and never resent.
	/// </summary>
	public void SendPacket( byte nMainCommand, byte nSubCommand, params object[] objPackets )
	{
		SendPacket( nMainCommand, nSubCommand, 0, objPackets );
	}

	public void Update()
	{
		// Each frame handles exactly one state. Update does not return early, so the keep-alive
		// check at the end always runs.
		switch( _CurrentState() )
		{
		case eStateWWW.Idle:
			_StateIdle();
			break;
		case eStateWWW.Working:
			break;
		case eStateWWW.Done:
			DnProtocolWaitInfo.HideWaitInfo( m_nLatestMainCommand_, m_nLatestSubCommand_ );
			WebPacketWaitBox.Hide();
			// Order matters. The response is handled while m_kCurrentPacket is still set, and
			// clearing it afterwards makes the next frame report Idle.
			_StateDone();
			_ClearCurrentPacket();
			DnLoadingFrame.PacketRecieve();
			break;
		case eStateWWW.TimeOut:
			DnProtocolWaitInfo.HideWaitInfo( m_nLatestMainCommand_, m_nLatestSubCommand_ );
			WebPacketWaitBox.Hide();
			Debug.Log( "WWW TimeOut" );
			// Retries run out when RetryCount is less than the number of attempts made. In that
			// case the user is told, unless a message box is already open. If retries remain, the
			// forced Idle on the next frame resends the same packet.
			if( false == _CanRetry() )
			{
				if( false == MonoSingleton<UIManager>.instance.IsActiveUI( UIList.MessageBoxUI ) )
				{
					MessageBoxUI.Show( Singleton<UIStringMng>.Instance.GetString(5019),Singleton<UIStringMng>.Instance.GetStringFormat(12080, new object[]{DnProtocol.ToCmdString( m_nLatestMainCommand_, m_nLatestSubCommand_ )}) ,
						MessageBoxUI.MessageBoxType.OK, OnNetworkErrorMessageBox, null );
				}
			}
			DnLoadingFrame.PacketRecieve();
			
			// Without this flag, the next frame would report TimeOut again, because the old
			// request is still unfinished and past its limit.
			m_bForceIdle = true;
			break;
		case eStateWWW.Error:
			DnProtocolWaitInfo.HideWaitInfo( m_nLatestMainCommand_, m_nLatestSubCommand_ );
			WebPacketWaitBox.Hide();
			Debug.Log("WebPacketManager _CurrentState : Error => url:" + m_kWWW.url + " -> error:" + m_kWWW.error );
			DnLoadingFrame.PacketRecieve();
			if( false == _CanRetry() )
			{
				// These cases only log, and some known responses are ignored silently. The error
				// box below is shown whether or not a retry remains.
				switch( m_kWWW.error )
				{
				case "410 Please Re Login":
				{
					Debug.LogWarning("eStateWWW.Error : 410 Please Re Login");
					break;
				}
				case "410 Please Re Login\r":
				case "410 Gone\r":
				case "304 not modified":
				case "304: not modified": 
				{
					break;
				}
				case "couldn't connect to host": 
				{
					Debug.LogWarning("eStateWWW.Error : couldn't connect to host");
					break;
				}
				default: 
				{
					Debug.LogWarning("eStateWWW.Error : unknown");
					break;
				}
				}
			}
				
			if( false == MonoSingleton<UIManager>.instance.IsActiveUI( UIList.MessageBoxUI ) )
			{
				MessageBoxUI.Show( Singleton<UIStringMng>.Instance.GetString(5019),Singleton<UIStringMng>.Instance.GetStringFormat(12080, new object[]{DnProtocol.ToCmdString( m_nLatestMainCommand_, m_nLatestSubCommand_ )}) ,
					MessageBoxUI.MessageBoxType.OK, OnNetworkErrorMessageBox, null );
			}
			
			// m_kWWW.error stays non-null until _StateIdle replaces the request, so this flag is
			// what stops Error from repeating every frame.
			m_bForceIdle = true;
			break;
		}
		
		_ProcessStillAlive();
	}

	/// <summary>
	/// The checks run in a fixed order: the force-idle flag is consumed first, then a missing
	/// request or packet means Idle, an error takes priority over isDone, and an unfinished request
	/// becomes TimeOut once the tick limit passes.
	/// </summary>
	private eStateWWW _CurrentState()
	{
		if( true == m_bForceIdle )
		{
			m_bForceIdle = false;
			return eStateWWW.Idle;
		}

		if( null == m_kWWW )
			return eStateWWW.Idle;

		if( null == m_kCurrentPacket )
			return eStateWWW.Idle;

		if( null != m_kWWW.error )
			return eStateWWW.Error;

		if( false == m_kWWW.isDone )
		{
			if( System.DateTime.Now.Ticks > m_lWorkLimitTick )
				return eStateWWW.TimeOut;

			return eStateWWW.Working;
		}
		
		return eStateWWW.Done;
	}

	/// <summary>
	/// Logs the command pair by name by casting the sub command to the enum that matches its main
	/// command. Main commands not listed here produce no log.
	/// </summary>
	private void PacketDebugInfo( WebPacketInfo info )
	{
		if(info.MainCommand==(byte)DnProtocol.eMainCommand.Packet_Relay)
		{
			Debug.Log( "============================================================\nPacket : " + ((DnProtocol.eMainCommand)info.MainCommand).ToString() + ", " + ((DnProtocol.eSubCommand_Packet_Relay)info.SubCommand).ToString() + ", " + info.Datas.Length + "\n=======================================================================\n" );
		}
		else if(info.MainCommand==(byte)DnProtocol.eMainCommand.System)
		{
			Debug.Log( "============================================================\nPacket : " + ((DnProtocol.eMainCommand)info.MainCommand).ToString() + ", " + ((DnProtocol.eSubCommand_System)info.SubCommand).ToString() + ", " + info.Datas.Length + "\n=======================================================================\n" );
		}
		else if(info.MainCommand==(byte)DnProtocol.eMainCommand.Login)
		{
			Debug.Log( "============================================================\nPacket : " + ((DnProtocol.eMainCommand)info.MainCommand).ToString() + ", " + ((DnProtocol.eSubCommand_Login)info.SubCommand).ToString() + ", " + info.Datas.Length + "\n=======================================================================\n" );
		}
		else if(info.MainCommand==(byte)DnProtocol.eMainCommand.Character)
		{
			Debug.Log( "============================================================\nPacket : " + ((DnProtocol.eMainCommand)info.MainCommand).ToString() + ", " + ((DnProtocol.eSubCommand_Char)info.SubCommand).ToString() + ", " + info.Datas.Length + "\n=======================================================================\n" );
		}
		else if(info.MainCommand==(byte)DnProtocol.eMainCommand.GameServer)
		{
			Debug.Log( "============================================================\nPacket : " + ((DnProtocol.eMainCommand)info.MainCommand).ToString() + ", " + ((DnProtocol.eSubCommand_GameServer)info.SubCommand).ToString() + ", " + info.Datas.Length + "\n=======================================================================\n" );
		}
		else if(info.MainCommand==(byte)DnProtocol.eMainCommand.Item)
		{
			Debug.Log( "============================================================\nPacket : " + ((DnProtocol.eMainCommand)info.MainCommand).ToString() + ", " + ((DnProtocol.eSubCommand_Item)info.SubCommand).ToString() + ", " + info.Datas.Length + "\n=======================================================================\n" );
		}
		else if(info.MainCommand==(byte)DnProtocol.eMainCommand.Village)
		{
			Debug.Log( "============================================================\nPacket : " + ((DnProtocol.eMainCommand)info.MainCommand).ToString() + ", " + ((DnProtocol.eSubCommand_Village)info.SubCommand).ToString() + ", " + info.Datas.Length + "\n=======================================================================\n" );
		}
		else if(info.MainCommand==(byte)DnProtocol.eMainCommand.GO_Command)
		{
			Debug.Log( "============================================================\nPacket : " + ((DnProtocol.eMainCommand)info.MainCommand).ToString() + ", " + ((DnProtocol.eSubCommand_GO_Command)info.SubCommand).ToString() + ", " + info.Datas.Length + "\n=======================================================================\n" );
		}
		else if(info.MainCommand==(byte)DnProtocol.eMainCommand.Social)
		{
			Debug.Log( "============================================================\nPacket : " + ((DnProtocol.eMainCommand)info.MainCommand).ToString() + ", " + ((DnProtocol.eSubCommand_Social)info.SubCommand).ToString() + ", " + info.Datas.Length + "\n=======================================================================\n" );
		}
		else if(info.MainCommand==(byte)DnProtocol.eMainCommand.Search)
		{
			Debug.Log( "============================================================\nPacket : " + ((DnProtocol.eMainCommand)info.MainCommand).ToString() + ", " + ((DnProtocol.eSubCommand_Search)info.SubCommand).ToString() + ", " + info.Datas.Length + "\n=======================================================================\n" );
		}
		else if(info.MainCommand==(byte)DnProtocol.eMainCommand.Exchange)
		{
			Debug.Log( "============================================================\nPacket : " + ((DnProtocol.eMainCommand)info.MainCommand).ToString() + ", " + ((DnProtocol.eSubCommand_Exchange)info.SubCommand).ToString() + ", " + info.Datas.Length + "\n=======================================================================\n" );
		}
		else if(info.MainCommand==(byte)DnProtocol.eMainCommand.Collection)
		{
			Debug.Log( "============================================================\nPacket : " + ((DnProtocol.eMainCommand)info.MainCommand).ToString() + ", " + ((DnProtocol.eSubCommand_Collection)info.SubCommand).ToString() + ", " + info.Datas.Length + "\n=======================================================================\n" );
		}
		else if(info.MainCommand==(byte)DnProtocol.eMainCommand.Event)
		{
			Debug.Log( "============================================================\nPacket : " + ((DnProtocol.eMainCommand)info.MainCommand).ToString() + ", " + ((DnProtocol.eSubCommand_Event)info.SubCommand).ToString() + ", " + info.Datas.Length + "\n=======================================================================\n" );
		}
		else if(info.MainCommand==(byte)DnProtocol.eMainCommand.Test)
		{
			Debug.Log( "============================================================\nPacket : " + ((DnProtocol.eMainCommand)info.MainCommand).ToString() + ", " + ((DnProtocol.eSubCommand_Test)info.SubCommand).ToString() + ", " + info.Datas.Length + "\n=======================================================================\n" );
		}
		else if(info.MainCommand==(byte)DnProtocol.eMainCommand.Security)
		{
			Debug.Log( "============================================================\nPacket : " + ((DnProtocol.eMainCommand)info.MainCommand).ToString() + ", " + ((DnProtocol.eSubCommand_Security)info.SubCommand).ToString() + ", " + info.Datas.Length + "\n=======================================================================\n" );
		}
	}

	/// <summary>
	/// Has two paths. With no retry pending, the current packet is cleared and the next one is
	/// dequeued, or the method returns if the queue is empty. With a retry pending,
	/// m_kCurrentPacket is posted again without dequeuing.
	/// </summary>
	private void _StateIdle()
	{
		// NOTE. IDLE상태에서 재시도 유무 체크
		if( false == _CanRetry() )
		{
			// NOTE. 재시도가 아니라면 다음패킷을 확인한다.
			_ClearCurrentPacket();
			
			if( 0 >= m_lstPackets.Count )
				return;
			
			// NOTE. 커런트 패킷을 결정한다.

			m_kCurrentPacket = m_lstPackets.Dequeue();
			
						
			m_nLatestMainCommand_ = m_kCurrentPacket.MainCommand;
			m_nLatestSubCommand_ = m_kCurrentPacket.SubCommand;
		}
		
		// NOTE. 요청
		WWWForm kForm = new WWWForm();
		kForm.AddField( "MainCmd", (int)m_kCurrentPacket.MainCommand );
		kForm.AddField( "SubCmd", (int)m_kCurrentPacket.SubCommand );
		// Datas goes in as a binary form field holding the session key followed by the payload
		// built in SendNetMessage.
		kForm.AddField( "Datas", m_kCurrentPacket.Datas );

		PacketDebugInfo(m_kCurrentPacket);

		m_kWWW = new WWW( ms_strRequestPage, kForm );

		DnLoadingFrame.PacketSend();
		
		m_lWorkLimitTick = System.DateTime.Now.Ticks + WORKING_TIMEOUT_SECOND * 10000000;
		
		// Counts this attempt. With RetryCount 1: after the first send the counter is 1, and 1 >=
		// 1 allows one resend. After the resend the counter is 2, and 1 >= 2 ends retrying.
		_IncreaseRetryCount();
		DnProtocolWaitInfo.ShowWaitInfo( m_nLatestMainCommand_, m_nLatestSubCommand_ );
		WebPacketWaitBox.Show( m_nLatestMainCommand_, m_nLatestSubCommand_ );
	}
	
	/// <summary>
	/// Any completed response, empty or not, pushes the next keep-alive back by 60 seconds.
	/// </summary>
	private void _StateDone()
	{
		_StillAliveTimeStemp();
		
		byte[] bytDatas =  m_kWWW.bytes;
		
		// An empty reply to a StillAlive packet is accepted quietly. An empty reply to any other
		// command shows a message box and is not passed to the receive delegate.
		if( NetworkUtility.IsNullOrZero( bytDatas ) )
		{
			if(m_nLatestMainCommand_ != (byte)DnProtocol.eMainCommand.Login || m_nLatestSubCommand_ != (byte)DnProtocol.eSubCommand_Login.StillAlive)
			{
				MessageBoxUI.Show( string.Format(Singleton<UIStringMng>.Instance.GetString(12081)," ") );
			}
			return;
		}
		
		// The whole response buffer is handed over, starting at offset 0.
		if( null != m_kRecvMsgOperator )
			m_kRecvMsgOperator( bytDatas, 0, bytDatas.Length );
	}
	
	private bool _CanRetry()
	{
		if( null == m_kCurrentPacket )
		{
			return false;
		}
		
		// Returns true while the attempts already made (m_nCurrentRetryCount) do not exceed the
		// packet's RetryCount. It is always false when there is no current packet.
		return m_kCurrentPacket.RetryCount >= m_nCurrentRetryCount;
	}
	
	private void _ClearCurrentPacket()
	{
		m_kCurrentPacket = null;
		m_nCurrentRetryCount = 0;
	}
	
	private void _IncreaseRetryCount()
	{
		m_nCurrentRetryCount++;
	}

	#region STILL_ALIVE
	
	void _StillAliveTimeStemp()
	{
		// 6 × 100 × 1,000,000 ticks = 600,000,000 × 100 ns, which is 60 seconds from now.
		m_nStillAliveTicks = System.DateTime.Now.Ticks + 6 * 100 * 1000000;
	}
	
	/// <summary>
	/// Runs at the end of every Update. It does nothing unless the web login flag is set and the
	/// 60-second mark has passed. The timer is re-armed before the idle check, so a busy frame
	/// skips this round instead of retrying on the next frame.
	/// </summary>
	void _ProcessStillAlive()
	{
		if( false == PmNetworkManager.Instance.IsLoginWeb )
			return;
		if( System.DateTime.Now.Ticks < m_nStillAliveTicks )
			return;
		
		_StillAliveTimeStemp();
		
		if( _CurrentState() == eStateWWW.Idle)
		{
			Debug.Log( "STILL_ALIVE " + m_nStillAliveTicks );
			
			// Only enqueues the packet; it is sent on a later Idle frame like any other packet.
			SendPacket( (byte)DnProtocol.eMainCommand.Login, (byte)DnProtocol.eSubCommand_Login.StillAlive);
		}
	}
	
	#endregion

	#region NETWORK_ERROR
	/////////////////////////////////////////////////////////////////////////////////////////
	//
	// NETWORK_ERROR
	private void OnNetworkErrorMessageBox( MessageBoxUI.MessageBoxReturnType eReturnType, object objParam )
	{	
		// On Android, recovery is handed to SDKHelper. On other platforms the game goes to the
		// network-check scene and clears IsLoginWeb, which also stops _ProcessStillAlive from
		// queuing keep-alives.
		if(UnityEngine.Application.platform==RuntimePlatform.Android)
		{						
			MonoSingleton<SDKHelper>.instance.OnFailedNetwork();
		}
		else
		{
			DnMainFrame.GoCheckNetworkScene();
			PmNetworkManager.Instance.IsLoginWeb = false;
		}
	}	
	#endregion
}
