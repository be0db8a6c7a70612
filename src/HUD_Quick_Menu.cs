using UnityEngine;

/// <summary>
/// The lobby's quick menu: the quick button (HUD_Quick_Menu_QuickButton) folds the menu's buttons
/// (HUD_Quick_Menu_Button, each named by its Type) out and in; a button opens its screen and folds
/// the menu. Each button's badge shows while something waits behind it, and the quick button's
/// while any does. A panel of UIMng made by LoadUI from its ui row; Instance is null where the
/// scene has none.
/// </summary>
public class HUD_Quick_Menu : MonoBehaviour
{
	public static string _MY_NAME = "HUD_Quick_Menu";

	private static HUD_Quick_Menu m_Instance = null;

	public static bool _IS_INSTANCED
	{
		get { return m_Instance != null; }
	}

	public static HUD_Quick_Menu Instance
	{
		get { return m_Instance; }
	}

	public HUD_Quick_Menu_QuickButton m_QuickButton;
	public GameObject m_goButtons;

	HUD_Quick_Menu_Button[] m_arrButton;
	bool m_bOpen = false;

	public bool IsOpen
	{
		get { return m_bOpen; }
	}

	void Awake()
	{
		m_Instance = this;

		m_arrButton = m_goButtons.GetComponentsInChildren<HUD_Quick_Menu_Button>( true );
		foreach( HUD_Quick_Menu_Button kButton in m_arrButton )
			kButton.Init( (HUD_Quick_Menu_Button.Type)System.Enum.Parse( typeof( HUD_Quick_Menu_Button.Type ), kButton.name ) );

		SetOpen( false );
	}

	void OnDestroy()
	{
		m_Instance = null;
	}

	void Update()
	{
		bool bNew = false;
		foreach( HUD_Quick_Menu_Button kButton in m_arrButton )
			bNew |= kButton.SetFocus();

		m_QuickButton.SetFocus( bNew );
	}

	/// <summary>
	/// Folds the menu in and closes the lobby screens that are open, all but kLobbyMenu (the one
	/// opening, or none).
	/// </summary>
	public void Close_OpenBtn( LobbyMenuUI kLobbyMenu )
	{
		foreach( LobbyMenuUI kMenu in FindObjectsOfType<LobbyMenuUI>() )
		{
			if( kMenu != kLobbyMenu && kMenu.gameObject.activeSelf )
				kMenu.Close();
		}

		SetOpen( false );
	}

	public void Open_OpenBtn()
	{
		SetOpen( true );
	}

	void OnClickQuickButton()
	{
		SetOpen( !m_bOpen );
	}

	void SetOpen( bool bOpen )
	{
		m_bOpen = bOpen;
		NGUITools.SetActive( m_goButtons, bOpen );
		m_QuickButton.Set( bOpen );
	}

	// A button of the menu: the screen of its type.
	void OnClickButton( GameObject goButton )
	{
		SetOpen( false );

		switch( goButton.GetComponent<HUD_Quick_Menu_Button>().type )
		{
		case HUD_Quick_Menu_Button.Type.Hero:
		case HUD_Quick_Menu_Button.Type.Bag:
			CharInfoUI.Instance.OpenWithCategory( CharInfoUI.CATEGORY_TYPE.CATEGORY_TYPE_All );
			break;
		case HUD_Quick_Menu_Button.Type.DailyMission:
			MissionListUI.Instance.Open( true, DnAchievement.ePERIOD.DAY );
			break;
		case HUD_Quick_Menu_Button.Type.MonsterCollection:
			MonsterCollectionUI.Instance.Open();
			break;
		case HUD_Quick_Menu_Button.Type.WorkShop:
			MonoSingleton<UIManager>.instance.OpenUI( UIList.Craft_MainUI );
			break;
		}
	}
}
