/*
 * Level-up dialog that shows the next level, through the inherited widgets, next to the current
 * level in a third set of widgets named with a 3 suffix. InitUI fills the next level and its level
 * limit through the base classes, then fills the current level and its options. ResizeUI measures
 * how far both option labels overflow and grows all three background containers by the larger
 * amount, so the two columns stay the same height.
 */
using UnityEngine;
using DN;

public class SkillTreeSkillLevelUI : SkillTreeSkillBuyUI
{
	public static string _MY_NAME = "SkillTreeSkillLevelUI";
	public static bool _IS_INSTANCED			{ get { return m_Instance != null; } }
	public static SkillTreeSkillLevelUI Instance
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

	private static SkillTreeSkillLevelUI m_Instance = null;

	private UILabel mSkillLevel3 = null;					// 현재 스킬레벨.
	private UILabel mSkillOption3 = null;					// 현재 스킬 옵션.
	private float mSkillOptionBaseHeight3 = 0f;

	private UISlicedSprite mAnchorWidgetContainer3 = null;	// 배경.
	private float mAnchorWidgetContainerBaseHeight3 = 0f;	// 배경 기본 높이.

	protected override void Awake()
	{
		base.Awake();
		m_Instance = this;

		mSkillLevel3 = SundriesFunc.GetComponentInChildren<UILabel>(this.gameObject, "SkillLevel3");

		mSkillOption3 = SundriesFunc.GetComponentInChildren<UILabel>(this.gameObject, "SkillOption3");
		mSkillOption3.MarkAsChanged();
		// The base height is measured in Awake from the prefab's starting text; later overflow is
		// counted against it.
		mSkillOptionBaseHeight3 = mSkillOption3.relativeSize.y * mSkillOption3.transform.localScale.y;

		InitAnchorWidgetContainer("AnchorWidgetContainer3", ref mAnchorWidgetContainer3, ref mAnchorWidgetContainerBaseHeight3);
	}

	/// <summary>
	/// Example: the next-level options overflow by 30 and the current-level options by 50, so all
	/// three containers grow by 50.
	/// </summary>
	protected override void ResizeUI()
	{
		// 스킬설명, 스킬레벨, 스킬옵션등에 따라 IconBG가 커진다.
		// 다음 레벨, 현재 레벨 사이즈를 비교해서 가장 큰 녀석을 채택해야 한다.
		int addSize = CalcSkillOptionAddSize();
		int addSize2 = CalcAddSize(mSkillOption3, mSkillOptionBaseHeight3);
		if (addSize2 > addSize)
			addSize = addSize2;

		ResizeAnchorWidgetContainer(mAnchorWidgetContainer, mAnchorWidgetContainerBaseHeight, addSize);
		ResizeAnchorWidgetContainer(mAnchorWidgetContainer2, mAnchorWidgetContainerBaseHeight2, addSize);
		ResizeAnchorWidgetContainer(mAnchorWidgetContainer3, mAnchorWidgetContainerBaseHeight3, addSize);
	}

	protected override void InitUI(THskill skillItem)
	{
		base.InitUI(skillItem);

		// 다음 스킬레벨.
		int skillLevel = mSkillTreeItem.GetNextSkillLevel();
		// The next level number is wrapped in an inline color tag so it stands out from the
		// current level.
		mSkillLevel.text = "Lv.[e7f820]" + skillLevel.ToString();

		// Shows the next level's limit text, with the last argument telling SetSkillLevelUI
		// whether that limit blocks the upgrade.
		SkillTreeItem.SetSkillLevelUI(mSkillNeedLevel, mSkillTreeItem.MakeNextSkillLevelLimitString(), false, mSkillTreeItem.IsNextSkillLevelLimit());

		// 현재 스킬레벨.
		int currentSkillLevel = mSkillTreeItem.GetCurrentSkillLevel();
		mSkillLevel3.text = "Lv." + currentSkillLevel.ToString();

		// 현재 스킬 레벨 옵션.
		UpdateSkillOptionUI(mSkillOption3, skillItem, currentSkillLevel);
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
