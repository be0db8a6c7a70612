using UnityEngine;

/// <summary>
/// The settings screen: the sound volumes and the push notifications that GameSetting keeps
/// (PlayerPrefs), and the logout. Each change applies at once; closing the screen saves them. A
/// screen of UIMng (the prefab UI/SettingUI of the table "ui"), loaded deactivated the first time
/// it is asked for; the lobby menu's settings button opens it.
/// </summary>
public class SettingUI : MonoBehaviour
{
	public static string _MY_NAME = "SettingUI";

	private static SettingUI m_Instance = null;

	public static bool _IS_INSTANCED
	{
		get { return m_Instance != null; }
	}

	public static SettingUI Instance
	{
		get
		{
			if( m_Instance == null && Singleton<UIMng>.Instance != null )
				Singleton<UIMng>.Instance.LoadDeactiveUI( _MY_NAME );

			return m_Instance;
		}
	}

	public UISlider m_sldBGM;
	public UISlider m_sldEffect;
	public UICheckbox m_chkPush;

	void Awake()
	{
		m_Instance = this;
	}

	void OnDestroy()
	{
		m_Instance = null;
	}

	public void Open()
	{
		DnGUITools.SetActive( gameObject, true );

		GameSetting setting = Singleton<GameSetting>.Instance;
		if( m_sldBGM != null )
			m_sldBGM.sliderValue = setting.bgmVolume;
		if( m_sldEffect != null )
			m_sldEffect.sliderValue = setting.effectVolume;
		if( m_chkPush != null )
			m_chkPush.isChecked = setting.isGetPush;
	}

	/// <summary>
	/// The close button: the settings are saved and the screen hides.
	/// </summary>
	public void OnClose()
	{
		Singleton<GameSetting>.Instance.SaveSetting();
		DnGUITools.SetActive( gameObject, false );
	}

	/// <summary>
	/// The logout button: the session ends on the server and the game goes back to the login scene.
	/// </summary>
	void OnLogout()
	{
		OnClose();
		Singleton<PmNetworkManager>.Instance.SendWebPacketLogin( DnProtocol.eSubCommand_Login.LOGOUT );
		Task<LoginTask>.Instance.OnLogoutAndGoLoginscene();
	}

	// The volume sliders (UISlider's eventReceiver/functionName) and the push checkbox.
	void OnBGMVolume( float fValue )
	{
		Singleton<GameSetting>.Instance.bgmVolume = fValue;
		Singleton<GameSetting>.Instance.ApplySetting();
	}

	void OnEffectVolume( float fValue )
	{
		Singleton<GameSetting>.Instance.effectVolume = fValue;
		Singleton<GameSetting>.Instance.ApplySetting();
	}

	void OnPush( bool bChecked )
	{
		Singleton<GameSetting>.Instance.isGetPush = bChecked;
		Singleton<GameSetting>.Instance.ApplySetting();
	}
}
