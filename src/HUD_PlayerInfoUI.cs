using UnityEngine;

/// <summary>
/// The dungeon's gauge of the player's character, with the slot of the friend that came along
/// (m_FriendSkillSlot: the friend's character that the slot calls in). A screen of UIMng (the
/// prefab UI/HUD_PlayerInfoUI of the table "ui"), loaded deactivated the first time it is asked
/// for.
/// </summary>
public class HUD_PlayerInfoUI : MonoBehaviour
{
	/// <summary>
	/// The slot of the friend who came along: it holds the friend's character while it is called
	/// in, and DestroyActor sends it away.
	/// </summary>
	public class FriendSkillSlot : MonoBehaviour
	{
		public DnActor m_kActor;

		public void DestroyActor()
		{
			if( m_kActor != null )
				Destroy( m_kActor.gameObject );
			m_kActor = null;
		}
	}

	public static string _MY_NAME = "HUD_PlayerInfoUI";

	private static HUD_PlayerInfoUI m_Instance = null;

	public static bool _IS_INSTANCED
	{
		get { return m_Instance != null; }
	}

	public static HUD_PlayerInfoUI Instance
	{
		get
		{
			if( m_Instance == null && Singleton<UIMng>.Instance != null )
				Singleton<UIMng>.Instance.LoadDeactiveUI( _MY_NAME );

			return m_Instance;
		}
	}

	public FriendSkillSlot m_FriendSkillSlot;

	void Awake()
	{
		m_Instance = this;
		if( m_FriendSkillSlot == null )
			m_FriendSkillSlot = SundriesFunc.GetComponentInChildren<FriendSkillSlot>( gameObject, null, true );
		if( m_FriendSkillSlot == null )
		{
			GameObject go = NGUITools.AddChild( gameObject );
			go.name = "FriendSkillSlot";
			m_FriendSkillSlot = go.AddComponent<FriendSkillSlot>();
		}
	}

	void OnDestroy()
	{
		m_Instance = null;
	}
}
