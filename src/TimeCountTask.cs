using System.Collections.Generic;

/// <summary>
/// The task of the counters that refill with time (keys, tickets, clears): their current and
/// maximum counts by type, as the server sends them, and when the next point comes
/// (m_nUpdateSeconds, in DnDate seconds of the server's clock). Once that time has passed for a
/// counter that is not full, the task asks the server for the counter again (TIME_COUNT_UPDATE).
/// </summary>
public class TimeCountTask : Task<TimeCountTask>, IDnNetMsg, IDnNetMsgWorker
{
	// How often a counter that is due may be asked for again, in seconds.
	const float REQUEST_INTERVAL = 5f;

	public DnNetMsgOperator NetMsgOperator { get; private set; }

	private Dictionary<eTIME_COUNT, TimeCount> m_dicTimeCount = new Dictionary<eTIME_COUNT, TimeCount>();
	private HashSet<eTIME_COUNT> m_setRequestWait = new HashSet<eTIME_COUNT>();

	public TimeCountTask()
	{
		NetMsgOperator = new DnNetMsgOperator( this );
		Instance = this;
	}

	public override void Initialize()
	{
		m_dicTimeCount.Clear();
		m_setRequestWait.Clear();
	}

	public override void Process()
	{
		if( !Singleton<PmNetworkManager>.Instance.IsLoginWeb )
			return;

		float fDelta = UnityEngine.Time.deltaTime;
		foreach( TimeCount kCount in m_dicTimeCount.Values )
		{
			eTIME_COUNT eType = (eTIME_COUNT)kCount.m_nType;
			if( kCount.IsFullCount || kCount.m_nUpdateSeconds <= 0 || m_setRequestWait.Contains( eType ) )
				continue;
			if( !kCount.CheckProcessInterval( fDelta, REQUEST_INTERVAL ) )
				continue;
			if( GetRemainUpdteSeconds( eType ) > 0 )
				continue;

			m_setRequestWait.Add( eType );
			DnReqSystemTimeCountUpdate req = new DnReqSystemTimeCountUpdate();
			req.m_nType = kCount.m_nType;
			Singleton<PmNetworkManager>.Instance.SendWebPacketSystem( DnProtocol.eSubCommand_System.TIME_COUNT_UPDATE, req );
		}
	}

	public void AddTimeCount( TimeCount[] kTimeCounts )
	{
		for( int i = 0; i < kTimeCounts.Length; ++i )
			m_dicTimeCount[(eTIME_COUNT)kTimeCounts[i].m_nType] = kTimeCounts[i];
	}

	private TimeCount Get( eTIME_COUNT eType )
	{
		TimeCount kCount;
		if( !m_dicTimeCount.TryGetValue( eType, out kCount ) )
		{
			kCount = new TimeCount();
			kCount.m_nType = (byte)eType;
			m_dicTimeCount.Add( eType, kCount );
		}
		return kCount;
	}

	public short GetMaxCount( eTIME_COUNT eType )
	{
		return Get( eType ).m_nMaxCount;
	}

	public void SetMaxCount( eTIME_COUNT eType, short nMaxCount )
	{
		Get( eType ).m_nMaxCount = nMaxCount;
	}

	public short GetCurrentCount( eTIME_COUNT eType )
	{
		return Get( eType ).m_nCurrentCount;
	}

	public void SetCurrentCount( eTIME_COUNT eType, short nCurrentCount )
	{
		Get( eType ).m_nCurrentCount = nCurrentCount;
	}

	/// <summary>
	/// Adds to the current count (a reward of keys); it may pass the maximum.
	/// </summary>
	public void AddCurrentCount( eTIME_COUNT eType, short nAdd )
	{
		TimeCount kCount = Get( eType );
		kCount.m_nCurrentCount = (short)( kCount.m_nCurrentCount + nAdd );
	}

	/// <summary>
	/// The current count and, where nUpdateSeconds is not negative, the time of the next point.
	/// </summary>
	public void SetTimeCount( eTIME_COUNT eType, short nCurrentCount, int nUpdateSeconds = -1 )
	{
		Get( eType ).Set( nCurrentCount, nUpdateSeconds );
	}

	public bool IsFullCount( eTIME_COUNT eType )
	{
		return Get( eType ).IsFullCount;
	}

	/// <summary>
	/// Seconds until the next point of the counter; 0 or less once it is due.
	/// </summary>
	public int GetRemainUpdteSeconds( eTIME_COUNT eType )
	{
		return Get( eType ).m_nUpdateSeconds - Singleton<PmNetworkManager>.Instance.NowDiffSeconds();
	}

	[DnRPC_System( DnProtocol.eSubCommand_System.TIME_COUNT_UPDATE )]
	private void OnResTimeCountUpdate( DnResSystemTimeCountUpdate kResponse )
	{
		eTIME_COUNT eType = (eTIME_COUNT)kResponse.m_nType;
		m_setRequestWait.Remove( eType );
		if( kResponse.m_nResult != (int)DnProtocol.eResult.SUCCESS )
			return;

		Get( eType ).Set( kResponse.m_nCurrentCount, kResponse.m_nUpdateSeconds );
	}
}
