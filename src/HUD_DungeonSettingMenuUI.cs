using System;
using UnityEngine;

/// <summary>
/// The menu of the dungeon's corner: its timer shows how long the run has lasted, from the start
/// time that the server gave on entry, until the run ends and the timer stops.
/// </summary>
public class HUD_DungeonSettingMenuUI : MonoBehaviour
{
	public static string _MY_NAME = "HUD_DungeonSettingMenuUI";
	private static HUD_DungeonSettingMenuUI m_Instance = null;

	public static bool _IS_INSTANCED
	{
		get { return m_Instance != null; }
	}

	public static HUD_DungeonSettingMenuUI Instance
	{
		get { return m_Instance; }
	}

	// The label of the run's time, "mm:ss"; the child "TimerLabel" when the view sets none.
	public UILabel lblTimer;

	bool m_bEnableTimer = true;

	void Awake()
	{
		m_Instance = this;

		if( lblTimer == null )
			lblTimer = SundriesFunc.GetComponentInChildren<UILabel>( gameObject, "TimerLabel", true );
	}

	void OnDestroy()
	{
		if( m_Instance == this )
			m_Instance = null;
	}

	/// <summary>
	/// Runs or stops the timer; a stopped timer keeps the time it last showed.
	/// </summary>
	public void EnableDungeonTimer( bool bEnable )
	{
		m_bEnableTimer = bEnable;
	}

	void Update()
	{
		if( !m_bEnableTimer || lblTimer == null || Task<DungeonTask>.Instance == null )
			return;

		int nSeconds = Singleton<PmNetworkManager>.Instance.NowDiffSeconds() - Task<DungeonTask>.Instance.DungeonStartTime;
		if( nSeconds < 0 )
			nSeconds = 0;

		TimeSpan kSpan = new TimeSpan( 0, 0, nSeconds );
		lblTimer.text = string.Format( "{0:00}:{1:00}", kSpan.Hours * 60 + kSpan.Minutes, kSpan.Seconds );
	}
}
