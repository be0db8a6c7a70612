using UnityEngine;

/// <summary>
/// The left part of the lobby's gauges: the player's VIP grade and level. Loaded through UIManager
/// from the view UI/NewUI/HUD_LobbyUI_Left the first time it is asked for.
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

	public UILabel m_lblVIPGrade;
	public UILabel m_lblVIPLevel;

	void Awake()
	{
		m_Instance = this;
	}

	void OnDestroy()
	{
		m_Instance = null;
	}

	/// <summary>
	/// Shows the grade of the VIP table's row; "0" for a grade without a row.
	/// </summary>
	public void Update_VIPGradeLabel( THvip kVip )
	{
		m_lblVIPGrade.text = null == kVip ? "0" : kVip.TableID.ToString();
	}

	public void SetVIPLevel( int nLevel )
	{
		m_lblVIPLevel.text = Singleton<UIStringMng>.Instance.GetStringFormat( 5439, nLevel );
	}
}
