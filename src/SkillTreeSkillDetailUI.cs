/*
 * Base dialog that shows one skill-tree skill. Open stores the SkillTreeItem, activates the
 * GameObject, then calls the virtual InitUI and ResizeUI, which subclasses override to fill in
 * level, cost and layout. Close runs the TermUI hook and deactivates the object. Awake must run
 * first, because every step after it uses the child widgets it looks up by name.
 * UpdateSkillOptionUI builds a label's option text from a temporary DnSkill made at the requested
 * level, then destroys that skill. m_bEnableOKButton is shared with subclasses: Open clears it,
 * and subclass InitUI decides when OK may be used.
 */
using UnityEngine;
using System;
using System.Text;
using DN;

public class SkillTreeSkillDetailUI : MonoBehaviour
{
	/// <summary>
	/// Assigned in Open before any check, so a null argument leaves this field null.
	/// </summary>
	protected SkillTreeItem mSkillTreeItem = null;		// 스킬트리 아이템.

	// scene.
	private UISprite mSkillIcon = null;					// 스킬아이콘.
	private UILabel mSkillType = null;					// 스킬타입.
	private UILabel mSkillName = null;					// 스킬이름.
	private UILabel mSkillDesc = null;					// 스킬설명.
	protected UILabel mSkillLevel = null;					// 스킬레벨.
	protected UILabel mSkillOption = null;					// 스킬활성화시 옵션.
	protected UIImageButton mSkillEquipButton = null;			// 장착 버튼.
	private GameObject mSkillEquip = null;					// 장착 현재 보이는 모습.

	// member valiables.
	private bool mOpend = false;							// UI가 OPEN되었는가?
	/// <summary>
	/// Cleared at the start of Open; subclasses set it to true once their InitUI has finished
	/// building the UI.
	/// </summary>
	protected bool	m_bEnableOKButton	= false;			// OK 버튼이 눌려도 되는지 체크.


	// member functions.

	protected virtual void Awake()
	{
		mSkillIcon = SundriesFunc.GetComponentInChildren<UISprite>(this.gameObject, "SkillIcon");
		mSkillType = SundriesFunc.GetComponentInChildren<UILabel>(this.gameObject, "SkillType");
		mSkillName = SundriesFunc.GetComponentInChildren<UILabel>(this.gameObject, "SkillName");
		mSkillDesc = SundriesFunc.GetComponentInChildren<UILabel>(this.gameObject, "SkillDesc");
		mSkillLevel = SundriesFunc.GetComponentInChildren<UILabel>(this.gameObject, "SkillLevel");
		mSkillOption = SundriesFunc.GetComponentInChildren<UILabel>(this.gameObject, "SkillOption");

		mSkillEquipButton = SundriesFunc.GetComponentInChildren<UIImageButton>(this.gameObject, "btn_action3");
		mSkillEquip = SundriesFunc.FindChildObject(this.gameObject, "SkillEquip");
	}

	public void Open(SkillTreeItem skillTreeItem)
	{
		// Cleared first so that every early return below leaves OK disabled.
		m_bEnableOKButton = false;

		mSkillTreeItem = skillTreeItem;
		if (mSkillTreeItem == null)
			return;

		THskill skillItem = mSkillTreeItem.GetSkillItem();
		if (skillItem == null)
			return;

		// When the panel is already active, it is not rebuilt, but mSkillTreeItem has already been
		// replaced above.
		if (DnGUITools.IsActive(gameObject) == true)
			return;

		DnGUITools.SetActive(gameObject, true);

		// The object is already active here, so without a local actor the panel shows its previous
		// content and mOpend stays false.
		if (DnActor.s_LocalActor == null)
		{
			return;
		}

		// ResizeUI runs after InitUI because it measures the label text that InitUI has just set.
		InitUI(skillItem);
		ResizeUI();

		mOpend = true;
	}

	public void Close()
	{
		TermUI();

		DnGUITools.SetActive(gameObject, false);
		mOpend = false;
	}

	protected virtual void InitUI(THskill skillItem)
	{
		// 아이콘.
		SundriesFunc.ChangeSpriteIcon(mSkillIcon, skillItem._IconName, 0f, true);

		// 스킬타입.
		mSkillType.text = DnGameAttribute.SkillType2String((DnSkill.Type)skillItem._Type);

		// 스킬이름.
		mSkillName.text = Singleton<UIStringMng>.Instance.GetString(skillItem._Name);

		// 스킬설명.
		mSkillDesc.text = Singleton<UIStringMng>.Instance.GetString(skillItem._Description);

		// MarkAsChanged makes the label rebuild so relativeSize matches the new text before it is
		// measured.
		mSkillName.MarkAsChanged();
		float skillNameWidth = mSkillName.relativeSize.x * mSkillName.transform.localScale.x;

		// 장착상태 표시.
		mSkillEquip.SetActive(SkillTreeItem.IsEquipedSkill(skillItem.TableID));

		// 액티브 스킬 장착.
		DnSkill slotSkill = DnActor.s_LocalActor.SkillUser.GetSlotSkill(1);
		// The button shows when slot 1 is empty or holds a different skill, and hides when slot 1
		// already holds this skill's TableID.
		if (mSkillEquipButton != null)
		{
			// 지금 보여지는 스킬과 장착한 스킬이 동일하면 버튼이 안보여야 한다.
			bool activeSkillEquip = (slotSkill == null || slotSkill.ID != skillItem.TableID) ? true : false;

			mSkillEquipButton.gameObject.SetActiveRecursively(activeSkillEquip);
		}
	}

	protected virtual void TermUI()
	{
	}

	protected virtual void ResizeUI()
	{
	}

	// button events.

	private void OnClose()
	{
		Close();
	}

	protected virtual void OnOK()
	{
	}

	// 스킬 장착.
	private void OnOK3()
	{
		Close();

		// 스킬 슬롯 UI 활성화.
		SkillTreeUI.Instance.ActivateSkillTreeController(true, mSkillTreeItem);
	}

	public bool IsOpend()
	{
		return mOpend;
	}

	public SkillTreeItem GetSkillTreeItem()
	{
		return mSkillTreeItem;
	}

	protected void UpdateSkillOptionUI(UILabel skillOption, THskill skillItem, int skillLevel)
	{
		DnSkill skillTemp = CreateSkillTemp(skillItem, skillLevel);
		if (skillTemp == null)
			return;

		skillOption.text = string.Empty;

		StringBuilder output = new StringBuilder();
		// Joins option lines with newlines and leaves no trailing newline, so the cooldown and MP
		// parts below add their own leading newline.
		for (int i = 0; i < skillTemp.optionDesc.Count; i++)
		{
			output.Append(skillTemp.optionDesc[i]);

			if (i < skillTemp.optionDesc.Count-1)
				output.Append("\n");
		}

		// The cooldown and MP lines are added only when their values are positive.
		if (skillTemp.mCoolingTime > 0f)
		{
			output.Append("\n");
			output.Append(Singleton<UIStringMng>.Instance.GetString(9224) + " " +
							string.Format(Singleton<UIStringMng>.Instance.GetString(5591), "[3DF7AC]" + skillTemp.mCoolingTime) +
							"[-]");
		}

		if (skillTemp.MP > 0)
		{
			output.Append("\n");
			output.Append(string.Format(Singleton<UIStringMng>.Instance.GetString(4573), "[3DF7AC]" + skillTemp.MP));
		}

		skillOption.text = output.ToString();

		DestroySkillTemp(skillTemp);
	}

	protected DnSkill CreateSkillTemp(THskill skillItem, int skillLevel)
	{
		// Level 0 gives null, so UpdateSkillOptionUI returns before clearing the label and leaves
		// its old text.
		if (skillLevel == 0)
			return null;

		return DnSkill.Create(skillItem.TableID, skillLevel, DnActor.s_LocalActor.UniqueID);
	}

	protected void DestroySkillTemp(DnSkill skillTemp)
	{
		if (skillTemp == null)
			return;
			
		// Unparented first because Destroy is deferred, so the object leaves the hierarchy at
		// once.
		skillTemp.gameObject.transform.parent = null;
		UnityEngine.Object.Destroy(skillTemp.gameObject);
	}
}
