/*
 * Keeps one game-wide network manager that owns a socket connection (m_kNetwork) and a web packet
 * channel (m_kWebPacketManager) and routes messages through both. Outgoing socket packets are
 * built by serializing the payload objects, prefixing a serialized PacketHeader, and sending the
 * result through one reused byte list; relay sends add a prebuilt relay header in front. Both
 * channels deliver received bytes to NetMsgOperator, which parses the header and passes one shared
 * PacketHelper to each registered worker in turn. Update must be called regularly: it fires
 * session-state delegates, pumps both channels and sends keep-alive packets. It also stores the
 * server login time so later calls can estimate server time from the local clock.
 */
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 네트워크 통합 매니저
/// </summary>
public class PmNetworkManager : Singleton<PmNetworkManager>
{
    #region 변수 선언
    /// <summary>
    /// Socket-side connection, created as a PmAsyncNetwork in the constructor; every game-server
    /// send, connect, shutdown and the session state go through it.
    /// </summary>
    private PmNetwork m_kNetwork;
    /// <summary>
    /// A single reader object reused for every received message; NetMsgOperator resets it per
    /// message, so workers must not keep it after their call returns.
    /// </summary>
    private PacketHelper m_kPacketHelper;
    /// <summary>
    /// Receivers of every incoming message; AddNetMsgWorker keeps each worker at most once, and
    /// they are called in insertion order.
    /// </summary>
    private List<IDnNetMsgWorker> m_lstNetMsgWorker;
    /// <summary>
    /// Web channel; the constructor points its receive callback at NetMsgOperator, so web replies
    /// reach the same workers as socket messages.
    /// </summary>
    private WebPacketManager m_kWebPacketManager;

    public delegate void NetworkStatusChangeDelegate();
    /// <summary>
    /// One slot per session state, indexed by the state's int value; a state value of 5 or more
    /// would throw IndexOutOfRangeException in SetNetworkChangeStatusDelegate and
    /// _CheckStatusChange.
    /// </summary>
    private NetworkStatusChangeDelegate[] m_kChangeDelegate = new NetworkStatusChangeDelegate[5];

    /// <summary>
    /// Scratch buffer shared by SendPacket and both RelayNetMessage overloads; each appends header
    /// and body, sends a copy, then clears it, so it is empty between sends.
    /// </summary>
    private List<byte> m_lstSendMessage;
    /// <summary>
    /// Fixed 17-byte array; the SessionKey setter copies into it instead of replacing the
    /// reference.
    /// </summary>
    private byte[] m_bytSessionKey;

    /// <summary>
    /// Server login time, set by LoginTimeStemp; NowTime counts forward from it.
    /// </summary>
    private DateTime m_stServerLoginTime;
    /// <summary>
    /// Local-minus-server clock difference in seconds, taken at login.
    /// </summary>
    private int m_nLoginTime;
    /// <summary>
    /// Serialized relay header with size 0, built once; relay sends overwrite its size bytes before
    /// each use.
    /// </summary>
    private byte[] m_bytNetMessageHeader;

    public Dictionary<int, int> m_dicReceivedPacketStatistics = new Dictionary<int, int>();
    public Dictionary<int, int> m_dicSentPacketStatistics = new Dictionary<int, int>();
    #endregion

    #region 프로퍼티

    public long AccountUnique { get; set; }                     // 계정 유니크
    public byte GOLevel { get; set; }                           // GO 레벨
    public string GameServerIP { get; set; }                    // GameServer IP
    public int GameServerPort { get; set; }                     // GameServer Port
    public NetworkDefine.eSessionState CurrentSessionStatus     // 현재 연결 상태
    {
        get { return m_kNetwork.CurrentSessionState; }
    }
    public long SuperPeerAccountUnique { get; set; }            // 슈퍼피어 계정유니크
    public bool IsSuperPeer                                     // 슈퍼피어인가
    {
        // Both values default to 0, so this is true until AccountUnique and SuperPeerAccountUnique
        // differ.
        get { return AccountUnique == SuperPeerAccountUnique; }
    }

    public byte[] SessionKey
    {
        get { return m_bytSessionKey; }
        set
        {
            // On success the seed is recomputed from the copied array; on failure only an error is
            // logged and GlobalSeed keeps its previous value.
            if (false == NetworkUtility.SafeCopy(value, m_bytSessionKey))
                Debug.LogError("세션키 복사를 실패 했습니다!");
            else
                GlobalSeed = NetworkUtility.MakeSeed(m_bytSessionKey);
        }
    }
    public string countryCode { get; set; }
    public string publicIP{ get;set;}

    public bool IsLoginWeb { get; set; }
    /// <summary>
    /// Starts at 0 in the constructor and changes only when a SessionKey assignment succeeds.
    /// </summary>
    public int GlobalSeed { get; private set; }                 // 글로벌 시드
    public int TotalSentSize
    {
        // Sums both channels, so socket and web traffic are counted together.
        get { return m_kNetwork.m_nTotalSentBytes + m_kWebPacketManager.m_nTotalSentBytes; }
    }
    public int TotalReceivedSize
    {
        get { return m_kNetwork.TotalReceivedBytes + m_kWebPacketManager.m_nTotalReceivedBytes; }
    }
    #endregion

    #region 시간
    public void LoginTimeStemp(int nServerLoginTime)
    {
        // Converts the server's integer timestamp with DnDate before taking the offset.
        m_stServerLoginTime = DnDate.GetDateTime(nServerLoginTime);
        // Example: server login time 10:00:00 and local now 10:00:30 give m_nLoginTime 30.
        m_nLoginTime = (int)(DateTime.Now - m_stServerLoginTime).TotalSeconds;
    }

    public int ElapseLoginTime()
    {
        // Recomputes the same difference now; subtracting the stored offset leaves local seconds
        // elapsed since LoginTimeStemp. Continuing the example, local 10:05:30 gives 330 - 30 =
        // 300.
        int nLoginTime = (int)(DateTime.Now - m_stServerLoginTime).TotalSeconds;
        return Math.Abs(nLoginTime - m_nLoginTime);
    }

    public DateTime NowTime()
    {
        // Server login time plus elapsed local seconds; in the example 10:00:00 + 300 s gives
        // 10:05:00.
        return m_stServerLoginTime.AddSeconds(ElapseLoginTime());
    }

    public int NowDiffSeconds()
    {
        return DnDate.DiffSeconds(NowTime());
    }
    #endregion


    #region 네트워크매니저 초기화
    /// <summary>
    /// 생성자
    /// </summary>
    private PmNetworkManager()
    {
        // The constructor is private; the single instance comes from the Singleton base.
        m_kNetwork = new PmAsyncNetwork();
        m_kPacketHelper = new PacketHelper();
        m_lstNetMsgWorker = new List<IDnNetMsgWorker>(); 
        m_lstSendMessage = new List<byte>(DnProtocol.PACKET_MAXSIZE);
        m_bytSessionKey = new byte[17];

        m_kWebPacketManager = new WebPacketManager();
        // The web channel's callback is set once here, while the socket's is set again on each
        // successful connect.
        m_kWebPacketManager.RecvMsgOperator = NetMsgOperator;

        GlobalSeed = 0;

        // Must run before any RelayNetMessage call, which copies size bytes into this header.
        MakeNetMessageHeader();
    }

    /// <summary>
    /// 네트워크 메시지 앞쪽에 붙는 필수 해더를 만들어 놓고, 페킷을 만들 때 복사를 해서 사용함
    /// </summary>
    private void MakeNetMessageHeader()
    {
        // 릴레이에서 유니크를 보고 타겟에게 보낸다.
        PacketHeader kHeader = new PacketHeader(0, (byte)DnProtocol.eMainCommand.Packet_Relay, (byte)1);
        // Size 0 is a placeholder; the relay methods patch the real size in with SafeBlockCopy
        // before each send.
        m_bytNetMessageHeader = Singleton<PmPacketConverter>.Instance.PacketToBytes(kHeader);
    }

    /// <summary>
    /// 네트워크 메시지를 옵저버에게 전달하는 Operator를 설정
    /// </summary>
    public void AddNetMsgWorker(IDnNetMsgWorker kWorker)
    {
        // A worker already in the list is ignored, so it can never receive a message twice.
        if (m_lstNetMsgWorker.Contains(kWorker))
            return;

        m_lstNetMsgWorker.Add(kWorker);
    }

    /// <summary>
    /// 네트워크 메시지를 옵저버에게 전달하는 Operator를 제거
    /// </summary>
    public void RemoveNetMsgWorker(IDnNetMsgWorker kWorker)
    {
        if (!m_lstNetMsgWorker.Contains(kWorker))
            return;

        m_lstNetMsgWorker.Remove(kWorker);
    }
    #endregion

    #region 서버접속
    /// <summary>
    /// 서버에 비동기 접속을 함
    /// </summary>
    /// <returns>동기 작업이 성공적으로 완료되었는지 여부</returns>
    public bool AsyncConnectToServer()
    {
        // Uses GameServerIP and GameServerPort, which must be set before calling this.
        return AsyncConnectToServer(GameServerIP, GameServerPort);
    }

    /// <summary>
    /// 서버에 비동기 접속을 함
    /// </summary>
    /// <param name="strIP">DNS 이름 또는 Dotted Ipv4 주소 문자열 형식의 IP 주소</param>
    /// <param name="nPort">포트</param>
    /// <returns>동기 작업이 성공적으로 완료되었는지 여부</returns>
    public bool AsyncConnectToServer(string strIP, int nPort)
    {
        // The receive callback is set only when the connect call returns true; on failure the
        // previous callback is left as it was.
        bool bSuccess = m_kNetwork.ConnectToServer(strIP, nPort);

        if (bSuccess)
        {
            // 패킷이 릴레이에 cast 되어질 수 있기 때문에, 여기서 매번 오퍼레이터를 세팅해준다.
            m_kNetwork.RecvMsgOperator = NetMsgOperator;
        }

        return bSuccess;
    }

    /// <summary>
    /// Same steps as the two-argument AsyncConnectToServer.
    /// </summary>
    public bool ConnectToServer(string strIP, int nPort)
    {
        bool bSuccess = m_kNetwork.ConnectToServer(strIP, nPort);

        if (bSuccess)
        {
            // 패킷이 릴레이에 cast 되어질 수 있기 때문에, 여기서 매번 오퍼레이터를 세팅해준다.
            m_kNetwork.RecvMsgOperator = NetMsgOperator;
        }

        return bSuccess;
    }

    public bool IsConnected
    {
        get { return m_kNetwork.IsConnected; }
    }
    #endregion

    #region 메시지 처리

    /// <summary>
    /// 매 업데이트마다 현재 네트워크의 상태를 체크
    /// </summary>
    public void Update()
    {
        // State changes are checked before pumping, so a change made during this frame's network
        // update fires its delegate on the next Update.
        _CheckStatusChange();

        m_kNetwork.Update();
        m_kWebPacketManager.Update();

        // Runs after the pumps so the connection state checked there is current.
        TCPStillAliveProcess();
    }

    /// <summary>
    /// TCP 연결에서 StillAlive 패킷 송신
    /// </summary>
    public void TCPStillAliveProcess()
    {
        // No keep-alive is sent while disconnected.
        if (false == m_kNetwork.IsConnected)
            return;

        // Waits until the network's next keep-alive tick time is reached.
        if (DateTime.Now.Ticks < m_kNetwork.m_nStillAliveTicks)
            return;

        // Moves the next keep-alive time forward before sending, so one packet is sent per
        // interval.
        m_kNetwork.StillAliveTimestamp();
        // Keep-alive is a GameServer packet with sub command NONE and no payload objects.
        SendPacketForGameServer(DnProtocol.eSubCommand_GameServer.NONE);
    }

    /// <summary>
    /// 이벤트 핸들러에서 WorkerDelegate로 위임하기 위해 패킷정보를 변수에 저장해서 처리
    /// </summary>
    private void NetMsgOperator(byte[] bytReceive, int nStart, int nReadSize)
    {
        // The header is read at nStart, where this message begins in the receive buffer.
        PacketHeader kPacketHeader = new PacketHeader(bytReceive, nStart);

        // 대기 정보 감추기
        DnProtocolWaitInfo.HideWaitInfo(kPacketHeader.m_nMainCommand, kPacketHeader.m_nSubCommand);

        // 이벤트  핸들러로 다중캐스팅
        m_kPacketHelper.ReSet(bytReceive, nStart, kPacketHeader);

        for (int i = 0; i < m_lstNetMsgWorker.Count; ++i)
        {
            // Every worker gets the same helper instance.
            m_lstNetMsgWorker[i].NetMsgOperator.InvokeBoth(m_kPacketHelper);
            // Rewinds the helper after each worker so the next one reads from the first packet
            // again.
            m_kPacketHelper.MoveToFirstPacket();
        }
    }

    // Packet Char
    public void SendWebPacketChar(DnProtocol.eSubCommand_Char nSubCmd, params object[] objPackets)
    {
        // Each web wrapper casts its enum to the main and sub command bytes and uses the
        // SendWebPacket overload without a retry count.
        SendWebPacket((byte)DnProtocol.eMainCommand.Character, (byte)nSubCmd, objPackets);
    }

    // Packet Login
    public void SendWebPacketLogin(DnProtocol.eSubCommand_Login nSubCmd, params object[] objPackets)
    {
        SendWebPacket((byte)DnProtocol.eMainCommand.Login, (byte)nSubCmd, objPackets);
    }

    // Packet Item
    public void SendWebPacketItem(DnProtocol.eSubCommand_Item nSubCmd, params object[] objPackets)
    {
        SendWebPacket((byte)DnProtocol.eMainCommand.Item, (byte)nSubCmd, objPackets);
    }

    // Packet System
    public void SendWebPacketSystem(DnProtocol.eSubCommand_System nSubCmd, params object[] objPackets)
    {
        SendWebPacket((byte)DnProtocol.eMainCommand.System, (byte)nSubCmd, objPackets);
    }

    public void SendWebPacketVillage(DnProtocol.eSubCommand_Village nSubCmd, params object[] objPackets)
    {
        SendWebPacket((byte)DnProtocol.eMainCommand.Village, (byte)nSubCmd, objPackets);
    }

    //Packet Social
    public void SendWebPacketSocial(DnProtocol.eSubCommand_Social nSubCmd, params object[] objPackets)
    {
        SendWebPacket((byte)DnProtocol.eMainCommand.Social, (byte)nSubCmd, objPackets);
    }

    //Packet Search
    public void SendWebPacketSearch(DnProtocol.eSubCommand_Search nSubCmd, params object[] objPackets)
    {
        SendWebPacket((byte)DnProtocol.eMainCommand.Search, (byte)nSubCmd, objPackets);
    }

	// Packet Exchange
    public void SendWebPacketExchange(DnProtocol.eSubCommand_Exchange nSubCmd, params object[] objPackets)
    {
        SendWebPacket((byte)DnProtocol.eMainCommand.Exchange, (byte)nSubCmd, objPackets);
	}
	
	public void SendWebPacketCollection( DnProtocol.eSubCommand_Collection nSubCmd, params object[] objPackets )
	{
		SendWebPacket((byte)DnProtocol.eMainCommand.Collection, (byte)nSubCmd, objPackets);
	}

    public void SendWebPacketEvent(DnProtocol.eSubCommand_Event nSubCmd, params object[] objPackets)
    {
        SendWebPacket((byte)DnProtocol.eMainCommand.Event, (byte)nSubCmd, objPackets);
    }

    public void SendWebPacketTest(DnProtocol.eSubCommand_Test nSubCmd, params object[] objPackets)
    {
        SendWebPacket((byte)DnProtocol.eMainCommand.Test, (byte)nSubCmd, objPackets);
    }

    public void SendWebPacketDragonRoad(DnProtocol.eSubCommand_DragonRoad nSubCmd, params object[] objPackets)
    {
        SendWebPacket((byte)DnProtocol.eMainCommand.DragonRoad, (byte)nSubCmd, objPackets);
    }

    public void SendWebPacketSecurity(DnProtocol.eSubCommand_Security nSubCmd, params object[] objPackets)
    {
        SendWebPacket( (byte)DnProtocol.eMainCommand.Security, (byte)nSubCmd, objPackets);
    }

    // Packet Relay
    public void SendPacketForRelay(DnProtocol.eSubCommand_Packet_Relay nSubCmd, params object[] objPackets)
    {
        // The socket wrappers below build a plain packet through SendPacket; the main command is
        // fixed by each method.
        SendPacket((byte)DnProtocol.eMainCommand.Packet_Relay, (byte)nSubCmd, objPackets);
    }

    // Packet System
    public void SendPacketForSystem(DnProtocol.eSubCommand_System nSubCmd, params object[] objPackets)
    {
        SendPacket((byte)DnProtocol.eMainCommand.System, (byte)nSubCmd, objPackets);
    }

    // Packet GameServer
    public void SendPacketForGameServer(DnProtocol.eSubCommand_GameServer nSubCmd, params object[] objPackets)
    {
        SendPacket((byte)DnProtocol.eMainCommand.GameServer, (byte)nSubCmd, objPackets);
    }

    // Packet Login
    public void SendPacketForLogin(DnProtocol.eSubCommand_Login nSubCmd, params object[] objPackets)
    {
        SendPacket((byte)DnProtocol.eMainCommand.Login, (byte)nSubCmd, objPackets);
    }

    public void SendWebNetMessage(byte nMainCmd, byte nSubCmd, int nRetryCount, byte[] bytDatas)
    {
        // Sends bytes that are already serialized through the web channel, with an explicit retry
        // count.
        m_kWebPacketManager.SendNetMessage(nMainCmd, nSubCmd, nRetryCount, bytDatas);
    }

    /// <summary>
    /// Lets the caller set the retry count; the other overload leaves that to WebPacketManager.
    /// </summary>
    public void SendWebPacket(byte nMainCmd, byte nSubCmd, int nRetryCount, params object[] objPackets)
    {
        // 패킷 가공
        m_kWebPacketManager.SendPacket(nMainCmd, nSubCmd, nRetryCount, objPackets);
    }

    public void SendWebPacket(byte nMainCmd, byte nSubCmd, params object[] objPackets)
    {
        // 패킷 가공
        m_kWebPacketManager.SendPacket(nMainCmd, nSubCmd, objPackets);
    }

    /// <summary>
    /// category에 packet object를 가공해서 전송
    /// </summary>
    /// <param name="nMainCmd">파라미터 분류</param>
    /// <param name="nSubCmd">서브 커맨드</param>
    /// <param name="objPackets">순서대로 차례대로 정보가 담긴 오브젝트목록</param>
    public void SendPacket(byte nMainCmd, byte nSubCmd, params object[] objPackets)
    {
        // 패킷 가공
        byte[] bytSend = Singleton<PmPacketConverter>.Instance.PacketToBytes(objPackets);
        // The header size comes from CalcSize applied to the serialized body length.
        PacketHeader kHeader = new PacketHeader(PacketHeader.CalcSize(bytSend.Length),
                                                nMainCmd, nSubCmd);
        byte[] bytBuffer = Singleton<PmPacketConverter>.Instance.PacketToBytes(kHeader);

        // 32000 byte 초과하는 패킷에 대해서는 로그 출력
        if (DnProtocol.PACKET_MAXSIZE < kHeader.m_nSize)
        {
            Debug.LogError(string.Format("{0} bytes 초과 : 대분류 = {1} , 서브커맨드 = {2}",
                DnProtocol.PACKET_MAXSIZE, nMainCmd, nSubCmd));
            return;
        }

        // 대기 여부 표시
        DnProtocolWaitInfo.ShowWaitInfo(nMainCmd, nSubCmd);

        // 패킷 전송
        m_lstSendMessage.AddRange(bytBuffer);
        m_lstSendMessage.AddRange(bytSend);
        // Header and body go out as one contiguous array.
        m_kNetwork.SendPacket(m_lstSendMessage.ToArray(), 0, m_lstSendMessage.Count);
        // Clearing keeps the shared buffer empty for the next send.
        m_lstSendMessage.Clear();
    }

    /// <summary>
    /// 네트워크를 받아서 다른 네트워크로 전송해야 하는 경우 사용한다.
    /// 단순 전송 작업만 하면 되는 경우가 여기에 해당된다.
    /// </summary>
    /// <param name="kPacketHelper">보내려는 패킷 정보</param>
    public void RelayNetMessage(PacketHelper kPacketHelper)
    {
        // Size is derived from the received packet's own header size, not recomputed from its
        // bytes.
        short nPacketSize = PacketHeader.CalcSize(kPacketHelper.m_packetHeader.m_nSize);
        if (DnProtocol.PACKET_MAXSIZE < nPacketSize)
        {
            Debug.LogError(string.Format("{0} bytes 초과 : 대분류 = {1} , 서브커맨드 = {2}",
                DnProtocol.PACKET_MAXSIZE, kPacketHelper.m_packetHeader.m_nMainCommand, kPacketHelper.m_packetHeader.m_nSubCommand));
            return;
        }

        // The short size is turned into bytes with BitConverter, so its byte order follows the
        // machine.
        byte[] bytHeaderSize = BitConverter.GetBytes(nPacketSize);
        // Patches the shared relay header in place; the new size stays in it until the next relay
        // send.
        NetworkUtility.SafeBlockCopy(bytHeaderSize, m_bytNetMessageHeader, false);

        // 패킷 전송
        m_lstSendMessage.AddRange(m_bytNetMessageHeader);
        // The forwarded packet follows the relay header unchanged.
        m_lstSendMessage.AddRange(kPacketHelper.ToArray());
        m_kNetwork.SendPacket(m_lstSendMessage.ToArray(), 0, m_lstSendMessage.Count);
        m_lstSendMessage.Clear();
    }

    /// <summary>
    /// 네트워크를 받아서 다른 네트워크로 전송해야 하는 경우 사용한다.
    /// SendPacket과의 차이점은 앞부분에 릴레이 헤더를 추가한다는 점이다.
    /// </summary>
    /// <param name="nMainCmd">파라미터 분류</param>
    /// <param name="nSubCmd">서브 커맨드</param>
    /// <param name="objPackets">순서대로 차례대로 정보가 담긴 오브젝트목록</param>
    public void RelayNetMessage(byte nMainCmd, byte nSubCmd, params object[] objPackets)
    {
        // 패킷 가공
        byte[] bytSend = Singleton<PmPacketConverter>.Instance.PacketToBytes(objPackets);
        PacketHeader kHeader = new PacketHeader(PacketHeader.CalcSize(bytSend.Length),
                                                        nMainCmd, nSubCmd);
        // The inner header and body are built as in SendPacket.
        byte[] bytBuffer = Singleton<PmPacketConverter>.Instance.PacketToBytes(kHeader);

        // 릴레이 헤더 크기 업데이트
        short nPacketSize = PacketHeader.CalcSize(kHeader.m_nSize);
        // The check uses the outer size, so an inner packet just under the limit can still be
        // rejected here.
        if (DnProtocol.PACKET_MAXSIZE < nPacketSize)
        {
            Debug.LogError(string.Format("{0} bytes 초과 : 대분류 = {1} , 서브커맨드 = {2}",
                DnProtocol.PACKET_MAXSIZE, nMainCmd, nSubCmd));
            return;
        }

        byte[] bytHeaderSize = BitConverter.GetBytes(nPacketSize);
        NetworkUtility.SafeBlockCopy(bytHeaderSize, m_bytNetMessageHeader, false);

        // 패킷 전송
        m_lstSendMessage.AddRange(m_bytNetMessageHeader);
        m_lstSendMessage.AddRange(bytBuffer);
        m_lstSendMessage.AddRange(bytSend);
        m_kNetwork.SendPacket(m_lstSendMessage.ToArray(), 0, m_lstSendMessage.Count);
        m_lstSendMessage.Clear();
    }

    /// <summary>
    /// 서버와의 접속을 끊는다.
    /// </summary>
    public void Disconnect()
    {
        // Only shuts the connection down; Dispose also releases the network object.
        m_kNetwork.Shutdown();
    }
    #endregion 

    #region 네트워크 상태변경 브로드캐스팅
    /// <summary>
    /// 네트워크 상태변경에 따른 브로드캐스팅 해주는 Delegate 등록
    /// </summary>
    public void SetNetworkChangeStatusDelegate(NetworkDefine.eSessionState eStatus,
        NetworkStatusChangeDelegate kDelegate)
    {
        // Replaces any delegate already set for this state; only one callback per state is kept.
        m_kChangeDelegate[(int)eStatus] = kDelegate.Invoke;
    }

    /// <summary>
    /// 등록된 상태변경 Delegate를 모두 제거
    /// </summary>
    public void RemoveAllNetworkChangeStatusDelegate()
    {
        for (int i = 0; i < m_kChangeDelegate.Length; ++i)
        {
            // Clears every state slot.
            m_kChangeDelegate[i] = null;
        }
    }

    private void _CheckStatusChange()
    {
        // Fires only on a change; m_ePrevStatus starts at the enum's default (value 0), so that
        // state fires nothing on the first Update.
        if (m_ePrevStatus == CurrentSessionStatus)
            return;

        m_ePrevStatus = CurrentSessionStatus;
        // A state with no delegate set is still recorded as the previous state.
        if (null == m_kChangeDelegate[(int)m_ePrevStatus])
            return;

        m_kChangeDelegate[(int)m_ePrevStatus]();
    }
    private NetworkDefine.eSessionState m_ePrevStatus;
    #endregion

    #region Utility
    public byte CurrentPlatform()
    {
        // Returns 1 for iPhone and Android players and 0 for every other platform, including the
        // editor.
        switch (Application.platform)
        {
            case RuntimePlatform.IPhonePlayer:
            case RuntimePlatform.Android:
                return 1;
            default:
                return 0;
        }
    }
    #endregion

    #region 패킷 처리
    /// <summary>
    /// 네트워크 메시지가 서버를 거쳐서 릴레이 되는 경우 처리
    /// </summary>
    public static void OnDespatchPacketRelay(PacketHelper kPacketHelper)
    {
        // The RelayInfo is read first and tells which kind of object and which unique ID the
        // packet is meant for.
        RelayInfo kInfo = kPacketHelper.GetPacket<RelayInfo>();
        // An option not listed here falls through and the packet is dropped without a log.
        switch ((DnProtocol.eOption_PacketRelay)kInfo.m_nRelayOption)
        {
            case DnProtocol.eOption_PacketRelay.ACTOR:
                {
                    // If no object has that unique ID, only a log line is written and the packet
                    // is dropped.
                    DnActor pActor = CSmartList<DnActor>.FindFromUniqueID(kInfo.m_nUnique);
                    if (null == pActor)
                    {
                        Debug.Log(string.Format("[Actor] {0} : Can't Find The Unique", kInfo.m_nUnique));
                        return;
                    }
                    pActor.NetMsgOperator.Invoke(kPacketHelper);
                }
                break;
            case DnProtocol.eOption_PacketRelay.PROP:
                {
                    DnProp pProp = CSmartList<DnProp>.FindFromUniqueID(kInfo.m_nUnique);
                    if (null == pProp)
                    {
                        Debug.Log(string.Format("[Prop] {0} : Can't Find The Unique", kInfo.m_nUnique));
                        return;
                    }
                    pProp.NetMsgOperator.Invoke(kPacketHelper);
                }
                break;
            case DnProtocol.eOption_PacketRelay.STRUCTURE:
                {
                    // Structures are looked up by an int, so the unique is cast down from its
                    // stored type.
                    DnStructureBase pStructure = DnStructureBase.Find((int)kInfo.m_nUnique);
                    if (null == pStructure)
                    {
                        Debug.Log(string.Format("[Structure] {0} : Can't Find The Unique", kInfo.m_nUnique));
                        return;
                    }
                    pStructure.NetMsgOperator.Invoke(kPacketHelper);
                }
                break;
            case DnProtocol.eOption_PacketRelay.TRIGGER:
                {
                    // Trigger packets need no lookup; they go straight to the trigger task.
                    Task<TriggerTask>.Instance.NetMsgOperator.Invoke(kPacketHelper);
                }
                break;
            case DnProtocol.eOption_PacketRelay.TROOP:
                {
                    DnTroop pTroop = CSmartList<DnTroop>.FindFromUniqueID(kInfo.m_nUnique);
                    if (null == pTroop)
                    {
                        Debug.Log(string.Format("[Troop] {0} : Can't Find The Unique", kInfo.m_nUnique));
                        return;
                    }
                    pTroop.NetMsgOperator.Invoke(kPacketHelper);
                }
                break;
            case DnProtocol.eOption_PacketRelay.DUNGEON:
                {
                    // Until the dungeon is initialized its packets are dropped without a log.
                    if (Singleton<DnRandomDungeon>.Instance.IsInitializeDungeon)
                    {
                        Singleton<DnRandomDungeon>.Instance.NetMsgOperator.Invoke(kPacketHelper);
                    }
                }
                break;
        }
    }
    #endregion

    /// <summary>
    /// 게임서버로 로그인
    /// </summary>
    public void LoginGameServer()
    {
        // 패킷 만들기
        DnReqLoginGS_Login kPacket = new DnReqLoginGS_Login();
        // The session key set earlier through SessionKey goes out with the login.
        kPacket.m_bytSessionKey = SessionKey;
        kPacket.m_nAccountUnique = AccountUnique;
        // The nickname is written into the packet's existing character array.
        NetworkUtility.StringToChar(Task<PlayerTask>.Instance.NickName, kPacket.m_szNickName);
        kPacket.m_szCountryCode = NetworkUtility.StringToChar2(countryCode, 0);

        kPacket.m_nCharUnique = Task<PlayerTask>.Instance.CurrentCharacterUnique;

        if (Application.platform == RuntimePlatform.Android)
        {
            // Android sends "A"; every other platform, including the editor, sends "I".
            kPacket.m_szOsType = NetworkUtility.StringToChar2("A", 0);
        }
        else
        {
            kPacket.m_szOsType = NetworkUtility.StringToChar2("I", 0);
        }
        // If the current character's actor isn't found, experience and level stay 0.
        DnActor pActor = CSmartList<DnActor>.FindFromUniqueID(Task<PlayerTask>.Instance.CurrentCharacterUnique);
        kPacket.m_nExp = 0;
        kPacket.m_nLev = 0;
        if (pActor != null)
        {
            kPacket.m_nExp = pActor.State.Experience;
            kPacket.m_nLev = (short)pActor.State.Level;
        }
        kPacket.m_nGamePoint = Task<PlayerTask>.Instance.Inventory.Gold;
        // Any exception here is swallowed; for example, a non-numeric SDKHelper.userKey makes
        // Convert.ToInt64 throw, the ID stays 0 from the line before, and login still proceeds.
        try
        {
            kPacket.m_nFenvirioUserID = 0;
            if (Application.platform == RuntimePlatform.Android)
            {
                // An empty or null key leaves the ID at 0.
                if (SDKHelper.userKey != null && 0 < SDKHelper.userKey.Length)
                    kPacket.m_nFenvirioUserID = Convert.ToInt64(SDKHelper.userKey);
            }
            else
            {
                // Outside Android the account unique is used as this ID.
                kPacket.m_nFenvirioUserID = AccountUnique;
            }
        }
        catch (Exception)
        {
        }
        // 패킷 전송
        SendPacketForLogin(DnProtocol.eSubCommand_Login.GS_LOGIN, kPacket);
    }

    /// <summary>
    /// Client 종료시 객체 파괴 처리
    /// </summary>
    public void Dispose()
    {
        // Shutdown runs before Dispose so the connection is closed before its resources are
        // released.
        m_kNetwork.Shutdown();
        m_kNetwork.Dispose();
    }

    private void _StillAlive() { }
}
