using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The battle menu of the dungeon: its auto battle button turns the automatic battle of the
/// player's actor (AiBattleTask.autoBattle) on and off, the first time asking the server for the
/// skills that use themselves (AiBattleTask.RequestAutoCombat). The tutorial may take the button
/// away and may turn the auto battle on by force. Its skill button casts the skill of the player's
/// first skill slot, or tells that the mana is short (ControlUINoMp); its buff row shows an icon
/// (UI/BuffIcon) for each state effect on the player's actor while it lasts.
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
	// The row of the buff icons.
	public UIGrid gridBuff;

	private GameObject m_goBuffIcon;
	private List<BuffIcon> m_listBuffIcon = new List<BuffIcon>();

	void Awake()
	{
		m_Instance = this;

		if( btnAutoBattle == null )
			btnAutoBattle = SundriesFunc.GetComponentInChildren<UIImageButton>( gameObject, "AutoBattleButton", true );
		if( objAutoBattleOn == null )
			objAutoBattleOn = SundriesFunc.FindChildObject( gameObject, "AutoBattleOn" );
		m_goBuffIcon = Singleton<EtResMng>.Instance.Load<GameObject>( "UI/BuffIcon" );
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
		{
			Task<AiBattleTask>.Instance.autoBattle = bActive;
			if( bActive )
				Task<AiBattleTask>.Instance.RequestAutoCombat();
		}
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
		if( Task<AiBattleTask>.Instance.autoBattle )
			Task<AiBattleTask>.Instance.RequestAutoCombat();
		RefreshAutoBattle();
	}

	// The skill button's handler: the skill of the first skill slot.
	void OnClickSkill()
	{
		DnActor kActor = DnActor.s_LocalActor;
		DnSkillSlot kSlot = kActor != null ? kActor.SkillUser.GetSlot( (int)eSkillSlot.SLOT_SKILL1 ) : null;
		DnSkill kSkill = kSlot != null ? kSlot.GetSkill( true, 0f ) : null;
		if( kSkill == null || kActor.State.IsDie() )
			return;
		if( kSkill.MP > kActor.State.MP )
		{
			if( ControlUINoMp.Instance != null )
				ControlUINoMp.Instance.Show();
			return;
		}
		kSlot.Cast();
	}

	void RefreshAutoBattle()
	{
		if( objAutoBattleOn != null )
			objAutoBattleOn.SetActive( Task<AiBattleTask>.Instance != null && Task<AiBattleTask>.Instance.autoBattle );
	}

	// The buff row follows the state effects of the player's actor.
	void Update()
	{
		if( gridBuff == null || m_goBuffIcon == null )
			return;

		List<DnStateEffect> listEffect = DnActor.s_LocalActor != null ? DnActor.s_LocalActor.State.listStateEffect : new List<DnStateEffect>();
		bool bChanged = false;
		for( int i = m_listBuffIcon.Count - 1; i >= 0; --i )
		{
			if( listEffect.Contains( m_listBuffIcon[i].GetStateEffect() ) )
				continue;
			Destroy( m_listBuffIcon[i].gameObject );
			m_listBuffIcon.RemoveAt( i );
			bChanged = true;
		}
		foreach( DnStateEffect kEffect in listEffect )
		{
			if( m_listBuffIcon.Exists( icon => icon.GetStateEffect() == kEffect ) )
				continue;
			GameObject go = NGUITools.AddChild( gridBuff.gameObject, m_goBuffIcon );
			go.name = kEffect.iconName;
			BuffIcon kIcon = go.GetComponent<BuffIcon>();
			kIcon.SetStateEffect( kEffect );
			m_listBuffIcon.Add( kIcon );
			bChanged = true;
		}
		if( bChanged )
			gridBuff.Reposition();
	}
}
