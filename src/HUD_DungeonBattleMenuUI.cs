using UnityEngine;

/// <summary>
/// The battle menu of the dungeon: its auto battle button turns the automatic battle of the
/// player's actor (AiBattleTask.autoBattle) on and off. The tutorial may take the button away and
/// may turn the auto battle on by force.
/// </summary>
public class HUD_DungeonBattleMenuUI : MonoBehaviour
{
	public static string _MY_NAME = "HUD_DungeonBattleMenuUI";
	private static HUD_DungeonBattleMenuUI m_Instance = null;

	public static bool _IS_INSTANCED
	{
		get { return m_Instance != null; }
	}

	public static HUD_DungeonBattleMenuUI Instance
	{
		get { return m_Instance; }
	}

	// The auto battle button (the child "AutoBattleButton" when the view sets none) and the mark
	// that shows while the auto battle is on (the child "AutoBattleOn").
	public UIImageButton btnAutoBattle;
	public GameObject objAutoBattleOn;

	void Awake()
	{
		m_Instance = this;

		if( btnAutoBattle == null )
			btnAutoBattle = SundriesFunc.GetComponentInChildren<UIImageButton>( gameObject, "AutoBattleButton", true );
		if( objAutoBattleOn == null )
			objAutoBattleOn = SundriesFunc.FindChildObject( gameObject, "AutoBattleOn" );
	}

	void OnDestroy()
	{
		if( m_Instance == this )
			m_Instance = null;
	}

	void Start()
	{
		RefreshAutoBattle();
	}

	/// <summary>
	/// Whether the player may press the auto battle button.
	/// </summary>
	public void EnableAutoBattleButton( bool bEnable )
	{
		if( btnAutoBattle != null )
		{
			btnAutoBattle.isEnabled = bEnable;
			btnAutoBattle.enabled = bEnable;
		}
	}

	/// <summary>
	/// Turns the auto battle on or off whatever the button shows.
	/// </summary>
	public void SetForceActiveAutoBattle( bool bActive )
	{
		if( Task<AiBattleTask>.Instance != null )
			Task<AiBattleTask>.Instance.autoBattle = bActive;
		RefreshAutoBattle();
	}

	// The auto battle button's handler.
	void OnClickAutoBattle()
	{
		if( Task<AiBattleTask>.Instance == null )
			return;
		if( btnAutoBattle != null && !btnAutoBattle.isEnabled )
			return;

		Task<AiBattleTask>.Instance.autoBattle = !Task<AiBattleTask>.Instance.autoBattle;
		RefreshAutoBattle();
	}

	void RefreshAutoBattle()
	{
		if( objAutoBattleOn != null )
			objAutoBattleOn.SetActive( Task<AiBattleTask>.Instance != null && Task<AiBattleTask>.Instance.autoBattle );
	}
}
