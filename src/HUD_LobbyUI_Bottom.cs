using UnityEngine;

/// <summary>
/// The bottom part of the lobby's gauges: the "new" marks of the lobby's menus (friend
/// requests waiting, unread posts, missions done) and the friend button. The village's
/// UIMng.LoadUI makes it from its ui row (the view UI/NewUI/HUD_LobbyUI_Bottom); elsewhere it is
/// loaded through UIManager the first time it is asked for.
/// </summary>
public class HUD_LobbyUI_Bottom : MonoBehaviour
{
	public static string _MY_NAME = "HUD_LobbyUI_Bottom";

	private static HUD_LobbyUI_Bottom m_Instance = null;

	public static bool _IS_INSTANCED
	{
		get { return m_Instance != null; }
	}

	/// <summary>
	/// Loading wakes it (Awake sets m_Instance).
	/// </summary>
	public static HUD_LobbyUI_Bottom Instance
	{
		get
		{
			if( m_Instance == null )
				MonoSingleton<UIManager>.instance.Load( _MY_NAME );

			return m_Instance;
		}
	}

	public GameObject m_goFriendNewMark;
	public GameObject m_goPostNewMark;
	public GameObject m_goMissionNewMark;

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
		UpdateNewMark();
	}

	// The friend button: the friend screen (it updates the marks as it closes).
	void OnClickFriend()
	{
		FriendListUI.Instance.OpenUI( true );
	}

	/// <summary>
	/// Shows each button's mark while something new waits behind it.
	/// </summary>
	public void UpdateNewMark()
	{
		bool bFriend = Task<SocialTask>.Instance != null && Task<SocialTask>.Instance.GetTotalCount( SocialTask.SocialType.Follower ) > 0;
		bool bPost = Task<PostTask>.Instance != null && Task<PostTask>.Instance.newPostCount > 0;
		bool bMission = GameUIGuide.GetMissionFlag();

		if( m_goFriendNewMark != null )
			NGUITools.SetActive( m_goFriendNewMark, bFriend );
		if( m_goPostNewMark != null )
			NGUITools.SetActive( m_goPostNewMark, bPost );
		if( m_goMissionNewMark != null )
			NGUITools.SetActive( m_goMissionNewMark, bMission );
	}
}
