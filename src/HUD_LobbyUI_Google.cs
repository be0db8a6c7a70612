using UnityEngine;

/// <summary>
/// The lobby's buttons of the platform's game services (achievements, leaderboards), beside the
/// other lobby gauges; loaded through UIManager from the view UI/NewUI/HUD_LobbyUI_Google the
/// first time it is asked for. The sign-in is not to be had here, so its buttons show nothing.
/// </summary>
public class HUD_LobbyUI_Google : MonoBehaviour
{
	public static string _MY_NAME = "HUD_LobbyUI_Google";

	private static HUD_LobbyUI_Google m_Instance = null;

	public static bool _IS_INSTANCED
	{
		get { return m_Instance != null; }
	}

	public static HUD_LobbyUI_Google Instance
	{
		get
		{
			if( m_Instance == null )
				MonoSingleton<UIManager>.instance.Load( _MY_NAME );

			return m_Instance;
		}
	}

	void Awake()
	{
		m_Instance = this;
	}

	void OnDestroy()
	{
		m_Instance = null;
	}
}
