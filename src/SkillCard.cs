/*
 * Displays one skill card in one of three sizes: small entries in the inventory list, mid-size
 * deck slots and the large card in the detail panel. Awake finds the child widgets by name, then
 * SetEmptyCard or SetInfo decides which of them show. A deck slot keeps its deck index. Once
 * PlayEquipArrow marks the slot, a click sends the equip command with the card held by
 * SkillCardInfoUI; otherwise a click opens that panel for this card.
 */
using UnityEngine;

public class SkillCard : MonoBehaviour
{
	public enum CardType
	{
		None,
		Small,
		Mid,
		Large
	};

	protected DnCard mCard;

	protected UISprite cardImage;
	protected UISlicedSprite cardBack;
	protected UISlicedSprite cardEmpty;
	protected UISprite arrow;
	protected UILabel level;
	protected UISprite iconImage;

	/// <summary>
	/// Stars in display order; SetInfo lights the first grade of them.
	/// </summary>
	public UISprite[] gradeStar = new UISprite[6];
	
	private CardType mType = CardType.None;
	/// <summary>
	/// Stays MAX until SetEmptyCard assigns the deck slot this widget stands for.
	/// </summary>
	protected DnCard.eDECK_SLOT mSlotIndex = DnCard.eDECK_SLOT.MAX;

	public DnCard GetCard()
	{
		return mCard;
	}

	private void Awake()
	{
		cardImage = SundriesFunc.GetComponentInChildren<UISprite>(gameObject, "icon");
		cardBack  = SundriesFunc.GetComponentInChildren<UISlicedSprite>(gameObject, "Background");
		cardEmpty = SundriesFunc.GetComponentInChildren<UISlicedSprite>(gameObject, "Empty");
		arrow     = SundriesFunc.GetComponentInChildren<UISprite>(gameObject, "Arrow");
		level     = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "Level");
		iconImage = SundriesFunc.GetComponentInChildren<UISprite>(gameObject, "Skill_Icon");

		mType = CardType.None;
		mCard = null;
	}

	public bool IsEquip(DnCard equipCard)
	{
		return true;
	}

	/// <summary>
	/// Turns the widget into an empty Mid deck slot, hiding art, arrow, level and stars and showing
	/// the empty frame; RefreshCardSlot calls it before filling, so a slot with no card keeps this
	/// look.
	/// </summary>
	public void SetEmptyCard(DnCard.eDECK_SLOT slotIndex)
	{
		mSlotIndex = slotIndex;
		mType = CardType.Mid;
		mCard = null;

		DnGUITools.SetActive(cardImage.gameObject, false);
		DnGUITools.SetActive(cardBack.gameObject, false);

		if (arrow != null)
			DnGUITools.SetActive(arrow.gameObject, false);

		if (level != null)
			DnGUITools.SetActive(level.gameObject, false);

		if (cardEmpty != null)
			DnGUITools.SetActive(cardEmpty.gameObject, true);

		DnGUITools.SetActive(iconImage.gameObject, false);
		for (int i=0; i<gradeStar.Length; ++i)
			DnGUITools.SetActive(gradeStar[i].gameObject, false);
	}
	
	public void SetInfo(CardType type, DnCard card)
	{
		// A null card leaves the previous type, card and display untouched.
		if (card == null)
			return;

		mType = type;
		mCard = card;
		if ((int)type <= (int)CardType.Small)
		{
			SundriesFunc.ChangeSpriteIcon(cardImage, card.image1, 0);
		}
		else
		{
			SundriesFunc.ChangeSpriteIcon(cardImage, card.image1, 0);
		}
		
		if (level != null)
		{
			level.text = "Lv. " + mCard.level;
			DnGUITools.SetActive(level.gameObject, true);
		}

		DnGUITools.SetActive(cardImage.gameObject, true);
		DnGUITools.SetActive(cardBack.gameObject, true);

		if (iconImage != null)
		{
			DnGUITools.SetActive(iconImage.gameObject, true);
			iconImage.spriteName = card.skill_IconImg;
		}

		if (arrow != null)
			DnGUITools.SetActive(arrow.gameObject, false);
		
        // With grade 3, stars 0 to 2 show and 3 to 5 hide; a grade of 6 or more shows all six.
        for (int i=0; i<gradeStar.Length; ++i)
        {
		    if (i < mCard.grade)
			    DnGUITools.SetActive(gradeStar[i].gameObject, true);
		    else
			    DnGUITools.SetActive(gradeStar[i].gameObject, false);
        }
	}

	private void OnClickInfo()
	{
		// An active arrow takes priority: the click equips the card open in the info panel into
		// this slot instead of opening info.
		if (arrow != null && DnGUITools.IsActive(arrow.gameObject))
		{
			DnCard card = SkillCardInfoUI.Instance.GetCard();
			if(card == null)
				return;

			DnActor.s_LocalActor.CmdEquipCard(mSlotIndex, card);
			return;
		}

		if (mType == CardType.None || mCard == null)
			return;
		
		SkillCardInfoUI.Instance.Open(mCard);
	}

	public void PlayEquipArrow()
	{
		// Only Mid deck slots can show the arrow; list and detail cards ignore the call.
		if (mType == CardType.Mid)
			DnGUITools.SetActive(arrow.gameObject, true);
	}
}
