/*
 * Runs the skill card screen: a tab-filtered, scrollable list of the player's skill cards, three
 * deck slots for the selected tab, and the player's level, class, name, experience, HP and MP.
 * Open shows the Active tab. Tab handlers, equip changes and unequip calls rebuild the list with
 * RefreshList and then the slots with RefreshCardSlot. RefreshCardSlot reads mTabType, so the tab
 * must be set before the slots refresh. EquipCardSlot only marks slots with arrows, and the equip
 * request is sent when a marked SkillCard is clicked.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkillCardUI : MonoBehaviour
{
	public enum TabType
	{
		None,
		Active,
		Passive,
		Exploration
	};

	/// <summary>
	/// Three deck slots for the current tab, filled from consecutive deck slot indexes.
	/// </summary>
	public SkillCard[] cardSlot = new SkillCard[3];
	
	private GameObject mCardSlotObj;

	private UITable mTable;
	private UIDraggablePanel mDragPanel;

	private UICheckbox mbtnActive;
	private UICheckbox mbtnPassive;
	private UICheckbox mbtnExploration;

	private GameObject mbtnActiveNew;
	private GameObject mbtnPassiveNew;
	private GameObject mbtnExplorationNew;

	private UILabel mLevel;
	private UILabel mClass;
	private UILabel mSkillName;
	private UILabel mNickName;
	private UILabel mHP;
	private UILabel mMP;
	private UILabel mExp;
	private UISlider mExpBar;

	private TabType mTabType;

	int preHP = 0;
	int preMP = 0;

	public static SkillCardUI Instance = null;

	void Awake()
	{
		// Prefab cloned for each list entry in AddCardItem.
		mCardSlotObj = Singleton<EtResMng>.Instance.Load<GameObject>("UI/CardSlot");

		mbtnActive      = SundriesFunc.GetComponentInChildren<UICheckbox>(gameObject, "Tab_Active");
		mbtnPassive     = SundriesFunc.GetComponentInChildren<UICheckbox>(gameObject, "Tab_Passive");
		mbtnExploration = SundriesFunc.GetComponentInChildren<UICheckbox>(gameObject, "Tab_Exploration");

		mbtnActiveNew      = SundriesFunc.FindChildObject(mbtnActive.gameObject, "NewMark");
		mbtnPassiveNew     = SundriesFunc.FindChildObject(mbtnPassive.gameObject, "NewMark");
		mbtnExplorationNew = SundriesFunc.FindChildObject(mbtnExploration.gameObject, "NewMark");

		mLevel     = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "LvLabel");
		mClass     = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "ClassLabel");
		mSkillName = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "SkillNameLabel");
		mNickName  = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "NickNameLabel");
		mHP        = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "HpLabel");
		mMP        = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "MpLabel");
		mExp       = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "ExpLabel");
		mExpBar    = SundriesFunc.GetComponentInChildren<UISlider>(gameObject, "ExpBar");

		mTable = SundriesFunc.GetComponentInChildren<UITable>(gameObject, "UITable");
		mTable.sorted = true;
		// The draggable panel is taken from the table's parent; RefreshList resets its scroll
		// through it.
		mDragPanel = mTable.transform.parent.GetComponent<UIDraggablePanel>();

		Instance = this;
	}
	
	public void Open()
	{
		// A repeated Open while visible does nothing, keeping the current tab and scroll.
		if (DnGUITools.IsActive(gameObject))
		{
			return ;
		}

		DnGUITools.SetActive(gameObject, true);

		if (DnActor.s_LocalActor == null)
			return;

		mbtnActiveNew.SetActiveRecursively(false);
		mbtnPassiveNew.SetActiveRecursively(false);
		mbtnExplorationNew.SetActiveRecursively(false);

		SetInfo();

		// The first list passes false, so the scroll position is not reset on open.
		RefreshList(TabType.Active, false);
		mTabType = TabType.Active;

		RefreshCardSlot();
		CheckNewMark();

		// Zeroing these makes the next Update rewrite the HP and MP labels even if the maxima did
		// not change while the screen was hidden.
		preHP = 0;
		preMP = 0;
	}

	public void Close()
	{
		DnGUITools.SetActive(gameObject, false);
	}
	
	private void OnClose()
	{
		// Re-checking the Active tab on close means the next Open starts with the tab it selects.
		mbtnActive.isChecked = true;
		Close();
	}
	
	void SetInfo()
	{
		mLevel.text = "Lv." + DnActor.s_LocalActor.State.Level.ToString();
		mClass.text = DnActor.s_LocalActor.State.Name;
		mNickName.text = Task<PlayerTask>.Instance.NickName;

		float fExpRate = ((DnPlayerState)DnActor.s_LocalActor.State).GetExpRate();
		mExpBar.sliderValue = fExpRate;
		// A rate of 0.457 shows 45%, because the cast truncates rather than rounds.
		mExp.text = ((int)(fExpRate * 100)).ToString() + "%";
	}
	
	void Update()
	{
		// Labels are rewritten only when the maximum changes, and both sides of the text show the
		// maximum.
		if (preHP != DnActor.s_LocalActor.State.MaxHP)
		{
			preHP = DnActor.s_LocalActor.State.MaxHP;
			string hp = preHP.ToString();
			mHP.text = string.Format("{0}/{1}", hp, hp);
		}

		if (preMP != DnActor.s_LocalActor.State.MaxMP)
		{
			preMP = DnActor.s_LocalActor.State.MaxMP;
			string mp = preMP.ToString();
			mMP.text = string.Format("{0}/{1}", mp, mp);
		}
	}
	
	public void RefreshCardSlot()
	{
		// When mTabType is None, as before the first Open, the slots are left untouched.
		DnCard.eDECK_SLOT slotIndex = DnCard.eDECK_SLOT.MIN;
		switch (mTabType)
		{
			case TabType.Active:
				slotIndex = DnCard.eDECK_SLOT.MIN;
				break;
			case TabType.Passive:
				slotIndex = DnCard.eDECK_SLOT.PASSIVE_1;
				break;
			case TabType.Exploration:
				slotIndex = DnCard.eDECK_SLOT.ADVENTURE_1;
				break;
			default:
				return ;
		}

		for (int i=0; i<cardSlot.Length; ++i)
		{
			// Each slot is emptied first, so a deck position with no card shows the empty frame
			// rather than a stale card.
			cardSlot[i].SetEmptyCard(slotIndex);

			// Indexes run on from the tab's first deck slot: on the Passive tab the three slots
			// read PASSIVE_1 and the two indexes after it.
			DnCard card = ((DnPlayerActor)DnActor.s_LocalActor).GetSlotCard(slotIndex++);
            if (card == null)
                continue;

			cardSlot[i].SetInfo(SkillCard.CardType.Mid, card);
		}
	}
	
	/// <summary>
	/// Card type 1, 2 or 3 selects the Active, Passive or Exploration list. mTabType is not
	/// changed, so the slots refresh for the tab already selected. Any other type only refreshes
	/// the slots.
	/// </summary>
	public void RefreshList(DnCard card)
	{
		if (card.type == 1)
		{
			RefreshList(TabType.Active, true);
		}
		else if (card.type == 2)
		{
			RefreshList(TabType.Passive, true);
		}
		else if (card.type == 3)
		{
			RefreshList(TabType.Exploration, true);
		}
		
		RefreshCardSlot();
	}

	private void OnActivateActive()
	{
		// Returns unless this tab is checked, so only the checked tab rebuilds the list and slots.
		if (!mbtnActive.isChecked)
			return;
			
		RefreshList(TabType.Active, true);
		mTabType = TabType.Active;
		RefreshCardSlot();
	}

	private void OnActivatePassive()
	{
		if (!mbtnPassive.isChecked)
			return;
			
		RefreshList(TabType.Passive, true);
		mTabType = TabType.Passive;
		RefreshCardSlot();
	}
	
	private void OnActivateExploration()
	{
		if (!mbtnExploration.isChecked)
			return;
			
		RefreshList(TabType.Exploration, true);
		mTabType = TabType.Exploration;
		RefreshCardSlot();
	}

	private UICheckbox GetCheckBox(DnItem item)
	{
		// Unknown tab indexes fall back to the Active checkbox.
		TabType tabType = (TabType)DnItem.GetItemTabIndex(item);
		UICheckbox ck = null;
		switch (tabType)
		{
			case TabType.Active:
				ck = mbtnActive;
				break;
			case TabType.Passive:
				ck = mbtnPassive;
				break;
			case TabType.Exploration:
				ck = mbtnExploration;
				break;
			default:
				ck = mbtnActive;
				break;
		}
		
		return ck;
	}
	
	private void RefreshList(TabType tabType, bool dragPanelResetPos)
	{
		// Runs before the entries for the chosen tab are added.
		SundriesFunc.RefreshTablePanel(mTable, string.Empty, true);

		List<DnCard> cardList = Task<PlayerTask>.Instance.Inventory.GetSkillCardList();
		foreach(DnCard card in cardList)
		{
			// Types 1, 2 and 3 belong to the Active, Passive and Exploration tabs; TabType.None
			// filters nothing, so every card would be added.
			if(tabType == TabType.Active && card.type != 1)
				continue;
			
			if(tabType == TabType.Passive && card.type != 2)
				continue;
			
			if(tabType == TabType.Exploration && card.type != 3)
				continue;
				
			AddCardItem(card);
		}

		mTable.Reposition();
		// Tab switches pass true so the list scrolls back to its start.
		if (dragPanelResetPos)
			mDragPanel.ResetPosition();
	}
	
	private void AddCardItem(DnCard card)
	{
		if (card == null)
			return;

		GameObject obj = DnGUITools.AddChildItem(mTable.gameObject, mCardSlotObj);
		if (obj)
		{
			SkillCard cardSlot = SundriesFunc.GetComponent<SkillCard>(obj);
			if (cardSlot)
			{
				cardSlot.SetInfo(SkillCard.CardType.Small, card);
			}
		}
	}
	
	private void CheckNewMark()
	{
		
	}	
	
	/// <summary>
	/// <param Name="equipCard"> 새롭게 장착하려는 카드 </param>
	/// </summary>
	public void EquipCardSlot(DnCard equipCard)
	{
		if (equipCard == null)
			return;

		// Holds the last slot whose card shares the skill group; only that slot gets the arrow, so
		// the new card can only go where the same skill sits.
		int sameIndex = -1;
		for (int i=0; i<cardSlot.Length; ++i)
		{
			DnCard card = cardSlot[i].GetCard();
			if (card == null)
				continue;

			if (card.skillGroupID == equipCard.skillGroupID)
				sameIndex = i;
		}
		
		if (sameIndex != -1)
		{
			cardSlot[sameIndex].PlayEquipArrow();
		}
		else
		{
			// With no matching group, every slot whose IsEquip accepts the card gets the arrow;
			// IsEquip returns true for any card, so all three do.
			for (int i=0; i<cardSlot.Length; ++i)
			{
				if (cardSlot[i].IsEquip(equipCard))
				{
					cardSlot[i].PlayEquipArrow();
				}
			}
		}
	}
	
	public void UnEquipCardSlot(DnCard unequipCard)
	{
		if (unequipCard == null)
			return;

		for (int i=0; i<cardSlot.Length; ++i)
		{
			DnCard card = cardSlot[i].GetCard();			
			if(card == null)
				continue;

			// Matched by reference. The first match is removed from the actor's deck, and the list
			// and slots are rebuilt for that card's type.
			if (card == unequipCard)
			{
				((DnPlayerActor)DnActor.s_LocalActor).RemoveCardSlot(card);
				RefreshList(card);				
				break;
			}
		}
	}
	
	/// <summary>
	/// Same as the overload above but matched by uniqueID, for callers holding only the id.
	/// </summary>
	public void UnEquipCardSlot(long uniqueID)
	{
		for (int i=0; i<cardSlot.Length; ++i)
		{
			DnCard card = cardSlot[i].GetCard();			
			if(card == null)
				continue;

			if (card.uniqueID == uniqueID)
			{
				((DnPlayerActor)DnActor.s_LocalActor).RemoveCardSlot(card);
				RefreshList(card);				
				break;
			}
		}
	}
}
