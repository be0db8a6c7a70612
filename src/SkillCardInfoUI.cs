/*
 * Shows the detail panel for one skill card and turns its Equip button into an equip or unequip
 * request. Open fills the large preview card and labels and refreshes SkillCardUI's deck slots.
 * The card stays in mCard after Close, so a deck slot can still read it through GetCard when the
 * player picks a target slot. Equipping checks level and class here, then hands the card to
 * SkillCardUI.EquipCardSlot to mark target slots, while unequip and sell go straight to the local
 * actor.
 */
using System;
using UnityEngine;

public class SkillCardInfoUI : MonoBehaviour
{
	protected DnCard mCard;

	public SkillCard mSkillCard;

	private UIImageButton mbtnEquip;
	private UIImageButton mbtnEnchant;
	private UIImageButton mbtnCombine;
	private UIImageButton mbtnSell;

	private UILabel mCardTitle;
	private UILabel mCardLevel;
	private UILabel mCardName;

	private UILabel mInfoTitle;
	private UILabel mInfoLevel;
	private UILabel mInfoClass;
	private UILabel mInfoType;
	private UILabel mInfoDesc1;
	private UILabel mInfoDesc2;

	/// <summary>
	/// Set in Awake; SkillCard and SkillCardUI reach the panel through it.
	/// </summary>
	public static SkillCardInfoUI Instance = null;
	
	void Awake()
	{
		mCardTitle = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "Label_CardTitle");
		mCardLevel = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "Label_CardLevel");
		mCardName  = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "Label_CardName");

		mInfoTitle = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "Label_InfoTitle");
		mInfoLevel = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "Label_InfoLevel");
		mInfoClass = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "Label_InfoClass");
		mInfoType  = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "Label_InfoType");
		mInfoDesc1 = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "Label_InfoDesc1");
		mInfoDesc2 = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "Label_InfoDesc2");

		mbtnEquip   = SundriesFunc.GetComponentInChildren<UIImageButton>(gameObject, "Button_Equip");
		mbtnEnchant = SundriesFunc.GetComponentInChildren<UIImageButton>(gameObject, "Button_Enchant");
		mbtnCombine = SundriesFunc.GetComponentInChildren<UIImageButton>(gameObject, "Button_Combine");
		mbtnSell    = SundriesFunc.GetComponentInChildren<UIImageButton>(gameObject, "Button_Sell");

		Instance = this;
	}

	public DnCard GetCard() { return mCard; }
	public void Open(DnCard card)
	{
		if (card == null)
			return;
		// A second Open while the panel is visible is ignored, so the shown card does not change.
		if (DnGUITools.IsActive(gameObject))
			return ;

		DnGUITools.SetActive(gameObject, true);

		if(DnActor.s_LocalActor == null)
			return;

		// Redrawing the deck slots also hides any equip arrows left from an earlier equip attempt.
		SkillCardUI.Instance.RefreshCardSlot();

		mCard = card;
		mSkillCard.SetInfo(SkillCard.CardType.Large, mCard);

		SetInfo();
        // Enchant, combine and sell are disabled each time the panel opens.
        mbtnEnchant.enabled = false;
        mbtnCombine.enabled = false;
        mbtnSell.enabled    = false;
	}

	void SetInfo()
	{
		if (mCard == null)
			return;

		UILabel lbl = mbtnEquip.GetComponentInChildren<UILabel>();
		if (lbl)
		{
			// The caption follows bEquip, offering removal for an equipped card and equipping
			// otherwise.
			lbl.text = mCard.bEquip ? "해제" : "장착";
		}

		mCardTitle.text     = mCard.skillName;
		mCardName.text      = mCard.cardName;
		mCardLevel.text     = "Lv. " + mCard.level;

		mInfoTitle.text     = mCard.skillName;
		mInfoLevel.text     = "Lv. " + mCard.skillLevelLimit;
		mInfoClass.text     = DnGameAttribute.ActorType2String((DnActorState.ActorType)mCard.classId);
		mInfoType.text      = DnGameAttribute.SkillType2String((DnSkill.Type)mCard.skillType);
		mInfoDesc1.text     = mCard.skillDesc;
		mInfoDesc2.text     = mCard.skillOptionDesc;
	}

	public void Close()
	{
		DnGUITools.SetActive(gameObject, false);
	}
	
	private void OnClose()
	{
		Close();
	}

	private void OnEquipItem()
	{
		if (mCard.bEquip)
		{
			DnActor.s_LocalActor.CmdUnEquipCard(mCard);
			Close();
		}
		else
		{
			bool bEnableEquip = true;
			// A card with skillLevelLimit 10, for example, is refused for a level 8 actor.
			if(mCard.skillLevelLimit > DnActor.s_LocalActor.State.Level)
				bEnableEquip = false;

			// A classId of 0 allows any class; any other value must equal the local actor's type.
			if(mCard.classId != 0 && mCard.classId != (int)(DnActor.s_LocalActor.State.actorType))
				bEnableEquip = false;
			
			// On success the panel closes and the deck slot arrows wait for the player's choice;
			// on failure a string table message is shown and the panel stays open.
			if(bEnableEquip == true)
			{
				SkillCardUI.Instance.EquipCardSlot(mCard);
				Close();
			}
			else
			{
				MessageBoxUI.Show(Singleton<UIStringMng>.Instance.GetString(12099));
				return;
			}
		}
		
	}

	private void OnEnchantItem()
	{
		Debug.Log("Enchant!!!!!!!!!!!");
	}

	private void OnCombineItem()
	{
		Debug.Log("Combine!!!!!!!!!!!");
	}

	private void OnSellItem()
	{
		// Only the card's uniqueID is sent.
		DnActor.s_LocalActor.CmdSellCard(mCard.uniqueID);
	}
}
