using UnityEngine;

/// <summary>
/// The lobby's mission (achievement) list, a screen of UIMng: the prefab UI/MissionListUI of the
/// table "ui", loaded deactivated the first time it is asked for. It shows a period's missions as
/// the server made them (AchievementTask), a row each (UI/MissionListItem, named Mission_<TableID>):
/// the mission, how far it is (done once its reward is taken), its reward and the button that
/// takes it.
/// </summary>
public class MissionListUI : MonoBehaviour
{
	public static string _MY_NAME = "MissionListUI";

	private static MissionListUI m_Instance = null;

	public static bool _IS_INSTANCED
	{
		get { return m_Instance != null; }
	}

	/// <summary>
	/// Loading runs Awake, which sets m_Instance; null when the screen cannot be loaded.
	/// </summary>
	public static MissionListUI Instance
	{
		get
		{
			if( m_Instance == null && Singleton<UIMng>.Instance != null )
				Singleton<UIMng>.Instance.LoadDeactiveUI( _MY_NAME );

			return m_Instance;
		}
	}

	private DnAchievement.ePERIOD m_ePeriod = DnAchievement.ePERIOD.DAY;

	private UIGrid m_kGrid;
	private UIDraggablePanel m_kPanel;
	private GameObject m_goItem;

	void Awake()
	{
		m_Instance = this;
		m_kGrid = SundriesFunc.GetComponentInChildren<UIGrid>( gameObject, "MissionGrid" );
		m_kPanel = m_kGrid.transform.parent.GetComponent<UIDraggablePanel>();
		m_goItem = Singleton<EtResMng>.Instance.Load<GameObject>( "UI/MissionListItem" );
	}

	void OnEnable()
	{
		EtMessenger.AddListener( "Refresh Mission List", Refresh );
	}

	void OnDisable()
	{
		EtMessenger.RemoveListener( "Refresh Mission List", Refresh );
	}

	void OnDestroy()
	{
		m_Instance = null;
	}

	/// <summary>
	/// Opens the list on the missions of ePeriod (NONE keeps the period it showed last), or closes
	/// it.
	/// </summary>
	public void Open( bool bOpen, DnAchievement.ePERIOD ePeriod )
	{
		if( bOpen && ePeriod != DnAchievement.ePERIOD.NONE )
			m_ePeriod = ePeriod;

		gameObject.SetActive( bOpen );

		// The done missions are read anew each time the list opens.
		if( bOpen && Task<AchievementTask>.Instance != null )
		{
			Task<AchievementTask>.Instance.RequestReadAchievement();
			SundriesFunc.GetComponentInChildren<UICheckbox>( gameObject, m_ePeriod == DnAchievement.ePERIOD.DAY ? "Tab_Day" : "Tab_Infinity" ).isChecked = true;
			Show( m_ePeriod );
		}
	}

	public void Close()
	{
		Open( false, DnAchievement.ePERIOD.NONE );
	}

	private void OnClose()
	{
		Close();
	}

	private void OnActivateDay( bool bChecked )
	{
		if( bChecked )
			Show( DnAchievement.ePERIOD.DAY );
	}

	private void OnActivateInfinity( bool bChecked )
	{
		if( bChecked )
			Show( DnAchievement.ePERIOD.INFINITY );
	}

	// The period's missions as the task has them, and anew from the server.
	private void Show( DnAchievement.ePERIOD ePeriod )
	{
		m_ePeriod = ePeriod;
		Task<AchievementTask>.Instance.RequestMakeAchievement( ePeriod );
		Refresh();
	}

	private void Refresh()
	{
		DnGUITools.ClearChildren( m_kGrid.gameObject );
		foreach( DnAchievementNet kNet in Task<AchievementTask>.Instance.GetAchievementList( m_ePeriod ) )
		{
			THachievement kRow = kNet.RESOURCE;
			if( kRow == null )
				continue;

			GameObject go = DnGUITools.AddChildItem( m_kGrid.gameObject, m_goItem, "Mission_" + kNet.m_nTableID );
			SetLabel( go, "Name", Singleton<UIStringMng>.Instance.GetString( kRow._Name ) );
			SetLabel( go, "Progress", kNet.m_bReward ? Singleton<UIStringMng>.Instance.GetString( 7214 ) : string.Format( "{0}/{1}", kNet.m_nCount, kRow._TargetCount ) );
			SetLabel( go, "Reward", string.Format( "{0} x{1}", RewardName( kRow ), kRow._RewardValue ) );
			SundriesFunc.GetComponentInChildren<UIButtonMessage>( go, "Button_Reward" ).target = gameObject;
		}
		m_kGrid.Reposition();
		m_kPanel.ResetPosition();
	}

	private static void SetLabel( GameObject go, string szName, string szText )
	{
		SundriesFunc.GetComponentInChildren<UILabel>( go, szName ).text = szText;
	}

	private static string RewardName( THachievement kRow )
	{
		switch( (DnAchievement.eREWARD_TYPE)kRow._RewardType )
		{
		case DnAchievement.eREWARD_TYPE.GOLD:	return DnGameAttribute.WealthType2String( WealthType.Gold );
		case DnAchievement.eREWARD_TYPE.CASH:	return DnGameAttribute.WealthType2String( WealthType.Cash );
		case DnAchievement.eREWARD_TYPE.KEY:	return DnGameAttribute.WealthType2String( WealthType.Key );
		case DnAchievement.eREWARD_TYPE.STAR:	return DnGameAttribute.WealthType2String( WealthType.Star );
		case DnAchievement.eREWARD_TYPE.TEAM_LEVEL:	return DnGameAttribute.WealthType2String( WealthType.Exp );
		case DnAchievement.eREWARD_TYPE.ITEM:
			THitem kItem = Singleton<DnTableMng>.Instance.GetItem<THitem>( kRow._RewardItemID, false );
			return kItem != null ? Singleton<UIStringMng>.Instance.GetString( kItem._Name ) : string.Empty;
		}
		return string.Empty;
	}

	// A row's reward button: the row's name carries the mission's TableID.
	private void OnClickReward( GameObject goButton )
	{
		Task<AchievementTask>.Instance.RequestResultAchievementOne( m_ePeriod, SundriesFunc.GetNumber( goButton.transform.parent.name ) );
	}
}
