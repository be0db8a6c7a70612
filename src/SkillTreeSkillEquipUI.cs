/*
 * Detail dialog for a skill at its current level: it reuses the base layout and shows the current
 * level and that level's options. A static instance set in Awake is exposed through a lazy getter
 * that asks UIMng to load the UI deactivated when it does not exist yet.
 */
using UnityEngine;
using DN;

public class SkillTreeSkillEquipUI : SkillTreeSkillDetailUI
{
	public static string _MY_NAME = "SkillTreeSkillEquipUI";
	public static bool _IS_INSTANCED			{ get { return m_Instance != null; } }
	/// <summary>
	/// Returns m_Instance, which is assigned only in Awake, after requesting the load.
	/// </summary>
	public static SkillTreeSkillEquipUI Instance
	{
		get
		{
			if (m_Instance == null && Singleton<UIMng>.Instance != null)
			{
				Singleton<UIMng>.Instance.LoadDeactiveUI(_MY_NAME);
			}
			return m_Instance;
		}
	}

	private static SkillTreeSkillEquipUI m_Instance = null;

	protected override void Awake()
	{
		base.Awake();
		m_Instance = this;
	}

	protected override void InitUI(THskill skillItem)
	{
		base.InitUI(skillItem);

		// 스킬레벨.
		int skillLevel = mSkillTreeItem.GetCurrentSkillLevel();
		mSkillLevel.text = "Lv." + skillLevel.ToString();

		// 스킬 현재 레벨 옵션.
		UpdateSkillOptionUI(mSkillOption, skillItem, skillLevel);
	}

	protected void OnOK3()
	{
		Close();

		// 스킬 슬롯 UI 활성화.
		SkillTreeUI.Instance.ActivateSkillTreeController(true, mSkillTreeItem);
	}

	private void OnHelp()
	{
		if(Task<OperatorTask>.Instance == null)
		{
			return;
		}

		Task<OperatorTask>.Instance.OnUIHelp("SkillEquip" );
	}
}
