/*
 * Learn or upgrade dialog built on the buy dialog. InitUI picks one of two states: below the max
 * level it shows the next level, the required player level, the gold cost and a learn label; at
 * the max level it shows the current level with its options, a done label, and hides the gold
 * widgets. ResizeUI grows both background containers by how far the option text overflows its base
 * height. The instance is exposed through the same lazy UIMng getter used by the other dialogs.
 */
using UnityEngine;
using DN;

public class SkillTreeSkillGetUI : SkillTreeSkillBuyUI
{
	public static string _MY_NAME = "SkillTreeSkillGetUI";
	public static bool _IS_INSTANCED			{ get { return m_Instance != null; } }
	public static SkillTreeSkillGetUI Instance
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

	private static SkillTreeSkillGetUI m_Instance = null;

	private UILabel mButtonText = null; //OK버튼 라벨
	private UISprite mGoldIcon = null;

	protected override void Awake()
	{
		base.Awake();
		m_Instance = this;

		mButtonText = SundriesFunc.GetComponentInChildren<UILabel>(this.gameObject, "ButtonText");
		mGoldIcon = SundriesFunc.GetComponentInChildren<UISprite>(this.gameObject, "GoldIcon");
	}

	protected override void InitUI(THskill skillItem)
	{
		base.InitUI(skillItem);

		// Gold icon and cost are re-enabled here because the max-level branch disables them and
		// the same instance is reused.
		bool bMaxSkillLevel = mSkillTreeItem.IsMaxSkillLevel();
		if (bMaxSkillLevel == false)
		{
			mGoldIcon.enabled = true;
			mSkillNeedGold.enabled = true;

			int skillLevel = mSkillTreeItem.GetNextSkillLevel();
			SetSkillLevel(skillLevel);

			string needLevel = Singleton<UIStringMng>.Instance.GetString(7215);		// 필요 레벨 : {0}
			// The level limit string is passed to SetSkillLevelUI along with whether the next
			// level is blocked; the next line then sets the same formatted text directly.
			SkillTreeItem.SetSkillLevelUI(mSkillNeedLevel, string.Format(needLevel, mSkillTreeItem.FindSkillLevelLimit(skillLevel)), false, mSkillTreeItem.IsNextSkillLevelLimit());
			mSkillNeedLevel.text = string.Format(needLevel, mSkillTreeItem.FindSkillLevelLimit(skillLevel));

			mButtonText.text = Singleton<UIStringMng>.Instance.GetString(7212);		// 배우기
		}
		else
		{
			int skillLevel = mSkillTreeItem.GetCurrentSkillLevel();
			SetSkillLevel(skillLevel);

			mSkillNeedLevel.text = string.Empty;
			mButtonText.text = Singleton<UIStringMng>.Instance.GetString(7214);		// 완료

			// The base InitUI filled this label for the next level; at max level it is rewritten
			// for the current level.
			UpdateSkillOptionUI(mSkillOption, skillItem, skillLevel);

			mGoldIcon.enabled = false;
			mSkillNeedGold.enabled = false;
		}
	}

	/// <summary>
	/// Example: a base option height of 100 and a measured height of 140 give addSize 40, so both
	/// containers grow by 40.
	/// </summary>
	protected override void ResizeUI()
	{
		// 스킬설명, 스킬레벨, 스킬옵션등에 따라 IconBG가 커진다.
		int addSize = CalcSkillOptionAddSize();
		ResizeAnchorWidgetContainer(mAnchorWidgetContainer, mAnchorWidgetContainerBaseHeight, addSize);
		ResizeAnchorWidgetContainer(mAnchorWidgetContainer2, mAnchorWidgetContainerBaseHeight2, addSize);
	}

	void SetSkillLevel(int skillLevel)
	{
		mSkillLevel.text = "Lv." + skillLevel.ToString();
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
