using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using LitJson;

/// <summary>
/// The left part of the lobby's gauges: the player's team level, VIP grade and level, and the
/// alarm of unread text notices (TextNoticeUI reads the notices from m_dicTextNoticeInfo). Loaded through UIManager
/// from the view UI/NewUI/HUD_LobbyUI_Left the first time it is asked for; in the village the
/// "ui" table's row of that view shows it. The notices are the web server's list
/// (notice?type=text beside default.aspx, a JSON array of TextNoticeInfo), read each time the
/// lobby shows; its buttons open the notices (TextNoticeUI), the image notice (NoticeUI), the
/// team's information (TeamLvInfoPopUI) and the dragon road (DL_NextStageRewardViewUI).
/// </summary>
public class HUD_LobbyUI_Left : MonoBehaviour
{
	public static string _MY_NAME = "HUD_LobbyUI_Left";

	private static HUD_LobbyUI_Left m_Instance = null;

	/// <summary>
	/// Loading wakes it (Awake sets m_Instance).
	/// </summary>
	public static HUD_LobbyUI_Left Instance
	{
		get
		{
			if( m_Instance == null )
				MonoSingleton<UIManager>.instance.Load( _MY_NAME );

			return m_Instance;
		}
	}

	/// <summary>
	/// A text notice of the lobby, as TextNoticeUI lists it; the dates are in a form that
	/// DateTime.Parse reads, and the notice shows until strEndDate.
	/// </summary>
	public class TextNoticeInfo
	{
		public string strNumber = string.Empty;
		public string strTitle = string.Empty;
		public string strContents = string.Empty;
		public string strStartDate = string.Empty;
		public string strEndDate = string.Empty;
	}

	/// <summary>
	/// The text notices by number.
	/// </summary>
	public static Dictionary<long, TextNoticeInfo> m_dicTextNoticeInfo = new Dictionary<long, TextNoticeInfo>();

	public UILabel m_lblTeamLevel;
	public UILabel m_lblVIPGrade;
	public UILabel m_lblVIPLevel;

	/// <summary>
	/// The mark of unread notices; TextNoticeUI hides it once they are read.
	/// </summary>
	public GameObject m_NoticeAlarm;

	void Awake()
	{
		m_Instance = this;
	}

	void OnDestroy()
	{
		m_Instance = null;
	}

	void OnEnable()
	{
		PlayerTask kPlayer = Task<PlayerTask>.Instance;
		SetTeamLevel( kPlayer.TeamLevel );
		Update_VIPGradeLabel( DnVipSystem.GetVipResource( kPlayer.VIPGrade ) );
		SetVIPLevel( kPlayer.VIPGrade );
	}

	void Start()
	{
		StartCoroutine( LoadTextNotice() );
	}

	/// <summary>
	/// Reads the notices anew; the alarm shows while one of them runs.
	/// </summary>
	IEnumerator LoadTextNotice()
	{
		WWW kWWW = new WWW( "http://" + GameDefine.Server.game_web_url + "/notice?type=text" );
		yield return kWWW;

		if( !string.IsNullOrEmpty( kWWW.error ) )
		{
			Debug.LogWarning( "HUD_LobbyUI_Left : no notices (" + kWWW.error + ")" );
			yield break;
		}

		m_dicTextNoticeInfo.Clear();
		bool bAlarm = false;
		foreach( TextNoticeInfo kInfo in JsonMapper.ToObject<List<TextNoticeInfo>>( kWWW.text ) )
		{
			m_dicTextNoticeInfo[Convert.ToInt64( kInfo.strNumber )] = kInfo;
			bAlarm |= TextNoticeBaseRoot.IsValidNotice( kInfo );
		}

		if( m_NoticeAlarm != null )
			NGUITools.SetActive( m_NoticeAlarm, bAlarm );
	}

	void OnClickNotice()
	{
		if( TextNoticeUI.Instance != null )
			TextNoticeUI.Instance.Open();
	}

	// The image notice shows or hides.
	void OnClickImageNotice()
	{
		if( NoticeUI.Instance != null )
			NoticeUI.Instance.OpenUI( !NoticeUI.Instance.gameObject.activeSelf );
	}

	void OnClickTeamLevel()
	{
		MonoSingleton<UIManager>.instance.OpenUI( UIList.TeamLvInfoPopUI );
	}

	/// <summary>
	/// Shows the grade of the VIP table's row; "0" for a grade without a row.
	/// </summary>
	public void Update_VIPGradeLabel( THvip kVip )
	{
		m_lblVIPGrade.text = null == kVip ? "0" : kVip.TableID.ToString();
	}

	public void SetTeamLevel( int nTeamLevel )
	{
		if( m_lblTeamLevel != null )
			m_lblTeamLevel.text = nTeamLevel.ToString();
	}

	public void SetVIPLevel( int nLevel )
	{
		m_lblVIPLevel.text = Singleton<UIStringMng>.Instance.GetStringFormat( 5439, nLevel );
	}

	// The event button: the attendance calendar (EventUI) opens with the server's answer.
	void OnClickEvent()
	{
		Task<EventTask>.Instance.RequestAttendanceInfo();
	}

	// The dragon road's button: the view of the road's next stage, after the stage the login named
	// (DragonRoadTask); its next button starts that stage.
	void OnClickDragonRoad()
	{
		MonoSingleton<UIManager>.instance.OpenUI( UIList.DL_NextStageRewardViewUI );
	}
}
