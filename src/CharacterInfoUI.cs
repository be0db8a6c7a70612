using UnityEngine;

/// <summary>
/// The character page of the village's character window (CharacterUI): the character's detail
/// (CharDetailInfo) of the character it opens on. A screen of UIMng (the prefab
/// UI/CharacterInfoUI of the table "ui"), loaded deactivated the first time it is asked for.
/// </summary>
public class CharacterInfoUI : MonoBehaviour
{
	public static string _MY_NAME = "CharacterInfoUI";

	private static CharacterInfoUI m_Instance = null;

	public static bool _IS_INSTANCED
	{
		get { return m_Instance != null; }
	}

	public static CharacterInfoUI Instance
	{
		get
		{
			if( m_Instance == null && Singleton<UIMng>.Instance != null )
				Singleton<UIMng>.Instance.LoadDeactiveUI( _MY_NAME );

			return m_Instance;
		}
	}

	public CharDetailInfo m_DetailInfo;

	DnActor m_kActor;
	long m_nCharID;

	void Awake()
	{
		m_Instance = this;
		if( m_DetailInfo == null )
			m_DetailInfo = SundriesFunc.GetComponentInChildren<CharDetailInfo>( gameObject, null, true );
	}

	void OnDestroy()
	{
		m_Instance = null;
	}

	/// <summary>
	/// Shows the page on the actor (the character nCharID of the player's, 0 for the actor as
	/// it is given).
	/// </summary>
	public void Open( DnActor kActor, long nCharID )
	{
		m_kActor = kActor;
		m_nCharID = nCharID;

		DnGUITools.SetActive( gameObject, true );
		if( m_DetailInfo != null )
			m_DetailInfo.SetActor( m_kActor );
	}

	public void Close()
	{
		m_kActor = null;
		m_nCharID = 0;
		DnGUITools.SetActive( gameObject, false );
	}
}
