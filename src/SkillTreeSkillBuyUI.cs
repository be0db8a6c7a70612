using UnityEngine;
using System.Collections.Generic;
using DN;

/// <summary>
/// Base class for panels that learn or upgrade a skill's next level. It checks gold, the required
/// item and the level limit before the skill is added.
/// </summary>
public class SkillTreeSkillBuyUI : SkillTreeSkillDetailUI
{
	private const string LIMIT_COLOR_TEXT	= "[FF0000]";		// 강화 가능 레벨 제한 색.

	// scene.

	protected UILabel mSkillNeedGold = null;					// 스킬 구입 필요 골드.
	protected float mSkillOptionBaseHeight = 0f;				// 스킬 효과 기본 높이.

	protected UILabel mSkillNeedLevel = null;					// 레벨 제한.
	protected UISlicedSprite mAnchorWidgetContainer = null;		// 스킬 정보 크기에 따라 조절되는 배경.
	protected float mAnchorWidgetContainerBaseHeight = 0f;		// 스킬 정보 배경 기본 높이.

	protected UISlicedSprite mAnchorWidgetContainer2 = null;		// 스킬 정보 크기에 따라 조절되는 배경 2.
	protected float mAnchorWidgetContainerBaseHeight2 = 0f;		// 스킬 정보 배경 기본 높이 2.

	protected UIImageButton mPurchaseByGoldButton = null;		// 골드로 구입 버튼.

	protected UILabel m_NeedItemCount = null;					// 아이템 수.
	protected ItemUI m_NeedItemUI = null;						// 아이템 UI.
	protected long m_NeedItemID = 0;							// 필요한 아이템ID.

	// db.

	private THskilllevel m_thSkillLevel = null;					// 필요한 스킬 레벨 정보(thskilllevel.csv).

	// member functions.

	protected override void Awake()
	{
		base.Awake();

		// 스킬설명 클리핑.
		mSkillOption.MarkAsChanged();
		// Captures the option label's laid-out height as built in the scene. CalcAddSize grows the
		// backgrounds only by how much the text exceeds this height.
		mSkillOptionBaseHeight = mSkillOption.relativeSize.y * mSkillOption.transform.localScale.y;

		mSkillNeedLevel = SundriesFunc.GetComponentInChildren<UILabel>(this.gameObject, "SkillNeedLevel");
		mSkillNeedGold = SundriesFunc.GetComponentInChildren<UILabel>(this.gameObject, "SkillNeedGold");
		mPurchaseByGoldButton = SundriesFunc.GetComponentInChildren<UIImageButton>(this.gameObject, "btn_action");

		// Both backgrounds keep their scene Y scale as a base. Resizing always adds to that base,
		// so repeated opens never accumulate growth.
		InitAnchorWidgetContainer("AnchorWidgetContainer", ref mAnchorWidgetContainer, ref mAnchorWidgetContainerBaseHeight);
		InitAnchorWidgetContainer("AnchorWidgetContainer2", ref mAnchorWidgetContainer2, ref mAnchorWidgetContainerBaseHeight2);

		m_NeedItemCount = SundriesFunc.GetComponentInChildren<UILabel>(this.gameObject, "ItemNeedCount");
		m_NeedItemUI = SundriesFunc.GetComponentInChildren<ItemUI>(this.gameObject, "ItemUI");
	}

	protected override void InitUI(THskill skillItem)
	{
		// 배우기 버튼을 잠근다.
		// 이유 : UI를 생성하는 작업은 딜레이가 있기 때문에.
		// InitUI() 함수가 호출되는 프레임에 배우기 버튼을 누르면 UI가 깨지는 버그가 있다.
		// 따라서 InitUI() 함수가 호출되는 프레임에는 배우기 버튼을 잠그고 곧바로 DB로 해당 테이블을 읽는 작업이 시작되고
		// 비동기 로딩이기 때문에 다음 여러 프레임 후에 InitUI() 함수가 호출되면서 배우기 버튼을 잠근 시점에는
		// UI가 생성돼 있을 것이기 때문에 정상적으로 UI가 생성되고 이후 프레임에는 배우기 버튼을 누를 수 있으므로 정상적으로 동작하게 된다.
		
		// OK,Cancel 버튼을 잠근다.
		m_bEnableOKButton = false;

		// 부모함수 호출.
		base.InitUI(skillItem);

		// 스킬레벨.
		int skillLevel = mSkillTreeItem.GetNextSkillLevel();
		mSkillLevel.text = "Lv." + skillLevel.ToString();

		// 스킬 구매금액.
		int needGold = mSkillTreeItem.FindNextSkillLevelNeedGold();
		string strNeedGold = string.Empty;
		// The red colour prefix is added only when gold is short. The number itself is appended in
		// every case.
		if (needGold > PlayerTask.Instance.Inventory.Gold)
			strNeedGold = LIMIT_COLOR_TEXT;
		strNeedGold += needGold.ToString();
		mSkillNeedGold.text = strNeedGold;

		// 스킬 다음 레벨 옵션.
		UpdateSkillOptionUI(mSkillOption, skillItem, skillLevel);

		// The button starts from the level-limit check. A missing required item below can still
		// switch it off, but nothing here switches it back on.
		mPurchaseByGoldButton.enabled = mSkillTreeItem.IsNextSkillLevelLimit() ? false : true;

		// get thskilllevel.
		int findLevel = mSkillTreeItem.GetNextSkillLevel();
		m_thSkillLevel = mSkillTreeItem.FindSkillLevelItem(findLevel);
		if (m_thSkillLevel == null)
		{
			// With no level row the method returns early and m_bEnableOKButton stays false. OnOK
			// then ignores presses for this skill.
			return;
		}

		// init skill item.
		m_NeedItemID = 0;
		if (m_NeedItemUI)
		{
			// create dn item.
			DnItem item = DnItem.Create(m_thSkillLevel._NeedItemID, 0, 1, 0, 0, 0, null);
			if (item)
			{
				// set item.
				List<DnItem> itemList = PlayerTask.Instance.Inventory.GetFindItemItemID(m_thSkillLevel._NeedItemID);
				if (itemList != null && itemList.Count > 0)
				{
					// The first owned stack's UniqueID is passed to CmdAddSkill. It stays 0 when
					// the player holds none.
					m_NeedItemID = itemList[0].UniqueID;
				}

				// The item object is parented under this panel so it lives in the UI hierarchy.
				item.transform.parent = transform;
				m_NeedItemUI.gameObject.SetActive(true);
				m_NeedItemUI.SetItem(item, true);

				if (m_NeedItemCount)
				{
					m_NeedItemCount.gameObject.SetActive(true);

					string strText = string.Format("{0}", m_thSkillLevel._NeedItemAmount);
					m_NeedItemCount.text = strText;
				}

				// check.
				int currentItemCount = PlayerTask.Instance.Inventory.GetItemCount(m_thSkillLevel._NeedItemID);
				// The label shows only the required amount. Red marks that the inventory count is
				// below it, for example 3 needed and 1 held.
				if (m_thSkillLevel._NeedItemAmount > currentItemCount)
				{
					if (m_NeedItemCount)
					{
						m_NeedItemCount.color = Color.red;
					}

					// disable button.
					mPurchaseByGoldButton.enabled = false;
				}
				else
				{
					if (m_NeedItemCount)
					{
						m_NeedItemCount.color = Color.white;
					}
				}
			}
			else
			{
				m_NeedItemUI.gameObject.SetActive(false);

				if (m_NeedItemCount)
				{
					m_NeedItemCount.gameObject.SetActive(false);
				}
			}
		}

		// OK,Cancel 버튼을 잠금 풀어준다.
		m_bEnableOKButton = true;
	}

	protected void OpenPurchaseUI()
	{
		if (mSkillTreeItem == null)
		{
			Debug.Log("SkillTreeSkillBuyUI OpenPurchaseUI : mSkillTreeItem is null");
			return;
		}

		Close();
	}

	protected override void ResizeUI()
	{
	}

	protected void InitAnchorWidgetContainer(string name, ref UISlicedSprite anchorWidgetContainer, ref float anchorWidgetContainerHeight)
	{
		anchorWidgetContainer = SundriesFunc.GetComponentInChildren<UISlicedSprite>(this.gameObject, name);
		anchorWidgetContainerHeight = anchorWidgetContainer.transform.localScale.y;
	}

	protected void ResizeAnchorWidgetContainer(UISlicedSprite anchorWidgetContainer, float baseHeight, int addSize)
	{
		Vector3 localScale = anchorWidgetContainer.transform.localScale;
		anchorWidgetContainer.transform.localScale = new Vector3(localScale.x, baseHeight + addSize, localScale.z);
	}

	protected int CalcSkillOptionAddSize()
	{
		return CalcAddSize(mSkillOption, mSkillOptionBaseHeight);
	}

	/// <summary>
	/// Returns the whole-unit amount by which a label's current height exceeds its base, never
	/// negative. For example, 57.8 against a base of 40 gives 17.
	/// </summary>
	protected int CalcAddSize(UILabel label, float baseHeight)
	{
		int addSize = 0;
		// MarkAsChanged makes relativeSize reflect the newly assigned text before it is measured.
		label.MarkAsChanged();
		float itemHeight = label.relativeSize.y * label.transform.localScale.y;
		if (itemHeight > baseHeight)
			addSize = (int)(itemHeight - baseHeight);
		return addSize;
	}

	/// <summary>
	/// The checks run in a fixed order: gold first, then the required item, then the level limit.
	/// Being short of gold opens the gold purchase prompt and closes this panel, while the other
	/// failures simply return.
	/// </summary>
	protected override void OnOK()
	{
		if (mSkillTreeItem == null)
			return;

		if (m_bEnableOKButton == false)
			return;

		// 골드체크.
		long needGold = mSkillTreeItem.FindNextSkillLevelNeedGold();
		if (PlayerTask.Instance.Inventory.Gold < needGold)
		{
			THcashbuy cashItem = new THcashbuy();
			// The shortfall prompt is filled with a purchase of type 2 priced at the full needed
			// gold, not the difference.
			cashItem._PurchaseType = 2;
			cashItem._PurchasePrice = needGold;

			CashStoreNotEnoughMessageBox messageBox = (CashStoreNotEnoughMessageBox)UIManager.instance.OpenUI(UIList.CashStoreNotEnoughMessageBox);
			messageBox.Set(cashItem);

			Close();
			return;
		}

		// 필요한 아이템이 있는지 체크
		int currentItemCount = PlayerTask.Instance.Inventory.GetItemCount(m_thSkillLevel._NeedItemID);
		if (m_thSkillLevel._NeedItemAmount > currentItemCount)
		{
			return;
		}

		// 레벨제한.
		if (mSkillTreeItem.IsNextSkillLevelLimit())
		{
			return;
		}

		// 배우기. ( LearnSkillTask::Do()에서 스킬 배우기를 처리한다. )
		THskill skillItem = mSkillTreeItem.GetSkillItem();
		DnActor.s_LocalActor.CmdAddSkill(skillItem.TableID, false, m_NeedItemID);
	}

	private void OnOK2()
	{
	}

}
