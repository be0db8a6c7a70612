using System;

/// <summary>
/// The task of the events: the daily attendance calendar as the server sends it (attInfo: the
/// reward of each day, and the days checked so far, one check a day in order). Asking for it
/// (the lobby's event button) checks today, once a day, and shows the calendar (EventUI), with
/// today's reward when the check is new.
/// </summary>
public class EventTask : Task<EventTask>, IDnNetMsg, IDnNetMsgWorker
{
	public DnNetMsgOperator NetMsgOperator { get; private set; }

	public DnResAttendanceInfo attInfo = null;

	public EventTask()
	{
		NetMsgOperator = new DnNetMsgOperator( this );
		Instance = this;
	}

	public override void Initialize()
	{
		attInfo = null;
	}

	/// <summary>
	/// Whether the check was made today (the server's day).
	/// </summary>
	public bool isCurCheckInfo( DnAttendanceCheckInfo checkInfo )
	{
		if( checkInfo == null )
			return false;

		DateTime kNow = Singleton<PmNetworkManager>.Instance.NowTime();
		return DnDate.GetDateTime( checkInfo.m_nAttendanceCheckDate ).Date == kNow.Date;
	}

	/// <summary>
	/// Today's check and the reward of its day; false when today is not checked.
	/// </summary>
	public bool GetAttendanceTodayInfo( out DnAttendanceCheckInfo checkInfo, out DnAttendanceRewardInfo rewardInfo )
	{
		checkInfo = null;
		rewardInfo = null;
		if( attInfo == null )
			return false;

		for( int i = 0; i < attInfo.m_kAttendanceCheckInfo.Length; ++i )
		{
			if( !isCurCheckInfo( attInfo.m_kAttendanceCheckInfo[i] ) )
				continue;

			// Checks and rewards go together by position: check i is of day i.
			if( i >= attInfo.m_kAttendanceRewardInfo.Length )
				return false;

			checkInfo = attInfo.m_kAttendanceCheckInfo[i];
			rewardInfo = attInfo.m_kAttendanceRewardInfo[i];
			return true;
		}
		return false;
	}

	private int LastCheckDate()
	{
		if( attInfo == null || attInfo.m_kAttendanceCheckInfo.Length == 0 )
			return 0;
		return attInfo.m_kAttendanceCheckInfo[attInfo.m_kAttendanceCheckInfo.Length - 1].m_nAttendanceCheckDate;
	}

	public void RequestAttendanceInfo()
	{
		Singleton<PmNetworkManager>.Instance.SendWebPacketEvent( DnProtocol.eSubCommand_Event.ATTENDANCE_INFO );
	}

	[DnRPC_Event( DnProtocol.eSubCommand_Event.ATTENDANCE_INFO )]
	private void OnResAttendanceInfo( DnResAttendanceInfo kResponse )
	{
		if( kResponse.m_nResult != (int)DnProtocol.eResult.SUCCESS )
			return;

		// A check that this client has not seen yet (today's, taken now) shows its reward too.
		int nLastCheck = LastCheckDate();
		attInfo = kResponse;
		bool bFirstCheck = LastCheckDate() != nLastCheck;

		EventUI kEventUI = MonoSingleton<UIManager>.instance.OpenUI( UIList.EventUI ) as EventUI;
		if( kEventUI != null )
			kEventUI.Show( EventUI.eEvent.Attendance, bFirstCheck );
	}
}
