using UnityEngine;

/// <summary>
/// The character page of the village's character window (CharacterUI): the character's detail
/// (CharDetailInfo) of the character it opens on. A panel of CharacterUI's view (UI/CharacterUI),
/// made with it; the ui row "CharacterInfoUI" is CharInfoUI's, so it loads nothing of its own.
/// </summary>
public class CharacterInfoUI : MonoBehaviour
{
	private static CharacterInfoUI m_Instance = null;

	public static bool _IS_INSTANCED
	{
		get { return m_Instance != null; }
	}

	public static CharacterInfoUI Instance
	{
		get { return m_Instance; }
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
