using UnityEngine;

/// <summary>
/// The lobby's mission (achievement) list, a screen of UIMng: the prefab UI/MissionListUI of the
/// table "ui", loaded deactivated the first time it is asked for.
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

	void Awake()
	{
		m_Instance = this;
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
			Task<AchievementTask>.Instance.RequestReadAchievement();
	}

	public void Close()
	{
		Open( false, DnAchievement.ePERIOD.NONE );
	}
}
