/*
 * Shows one row of the star guide: the star count the row needs, its localized description, and an
 * optional shortcut button. The row is "clear" when the player's total cleared-rank count reaches
 * the row's _StageStar. Init must run after Awake, because Awake caches the widgets and
 * StarGuideUI.Instance. Init stores the table row, works out isClear, then draws the row.
 * StarGuideUI reads isClear to count cleared rows, and it both decides whether the button exists
 * and handles the button's action.
 */
using UnityEngine;

public class StarGuideListItem : MonoBehaviour
{
	private UISprite checkSprite;
	private UISprite starSprite;
	private UILabel titleLabel;
	private UILabel starCountLabel;
	
	private BoxCollider btnCol;
	private UIImageButton imgBtn;
	private GameObject btnObj;
	
	private StarGuideUI starGuideUI;
	private THgrowup growup;
	
	private bool isNewStarCountItem;
	
	public bool isClear { get; private set; }
	
	/// <summary>
	/// Cleared rows show their star count in yellow. Rows not yet cleared show both labels in red.
	/// </summary>
	Color yellow = (Color)new Color32(248, 245, 8, 255);
	Color red = (Color)new Color32(237, 34, 7, 255);
	
	private void Awake()
	{
		checkSprite = SundriesFunc.GetComponentInChildren<UISprite>(gameObject, "CheckIcon", false);
		starSprite = SundriesFunc.GetComponentInChildren<UISprite>(gameObject, "StarIcon", false);
		titleLabel = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "TitleLabel", false);
		starCountLabel = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "StarCountLabel", false);
		
		btnObj = SundriesFunc.FindChildObject(gameObject, "Btn_ShortCut");
		imgBtn = SundriesFunc.GetComponent<UIImageButton>(btnObj);
		btnCol = SundriesFunc.GetComponent<BoxCollider>(btnObj);
		
		starGuideUI = StarGuideUI.Instance;
	}
	
	public void Init(THgrowup growup, bool isNewStarCountItem, int index)
	{
		this.growup = growup;
		this.isNewStarCountItem = isNewStarCountItem;
		
		// The 1-based index is appended so each row's button has a distinct name. Row 3's button
		// becomes "Btn_ShortCut_3".
		btnObj.name += string.Format("_{0}", index);
		
		SetIsClear();
		Disp();
	}
	
	private void Disp()
	{
		if(isClear)
		{
			starCountLabel.color = yellow;
			titleLabel.color = Color.white;
		}
		else
		{
			starCountLabel.color = red;
			titleLabel.color = red;
		}
		
		// The star icon and count appear only on the first row of each star tier. StarGuideUI sets
		// that flag, so later rows with the same requirement show only their title.
		starSprite.enabled = isNewStarCountItem;
		starCountLabel.enabled = isNewStarCountItem;
		
		if(isNewStarCountItem == true)
			starCountLabel.text = string.Format("{0}", growup._StageStar);
		
		// The row's _Value is appended after the description only when it is nonzero. A value of 0
		// leaves a trailing space and no number.
		titleLabel.text = string.Format("{0} {1}", Singleton<UIStringMng>.Instance.GetString(growup._Description), (growup._Value != 0 ? growup._Value.ToString() : string.Empty));
		SetShortCutButton();
	}
	
	private void SetShortCutButton()
	{
		// growup._Type is cast straight to ShortcutType, so table values are expected to match the
		// enum numbers.
		bool isShortCut = starGuideUI.IsHaveShortCut((StarGuideUI.ShortcutType)growup._Type);
		
		btnObj.SetActive(isShortCut);
		
		if(isShortCut == false)
			return;
		
		if(isClear)
		{
			imgBtn.normalSprite = "StarPoint_GoBT_N";
			imgBtn.hoverSprite = "StarPoint_GoBT_N";
		}
		else 
		{
			imgBtn.normalSprite = "StarPoint_GoBT_D";
			imgBtn.hoverSprite = "StarPoint_GoBT_D";
		}
		
		// Rows that are not cleared show the disabled sprite and lose their collider, so their
		// shortcut cannot be pressed.
		btnCol.enabled = isClear;
	}
	
	private void SetIsClear()
	{
		int totalClearRankCount = Task<DungeonTask>.Instance.GetTotalClearRankCount(false);
		
		// Example: with 30 cleared ranks, a row needing 25 stars is clear and a row needing 40 is
		// not.
		isClear = totalClearRankCount >= growup._StageStar ? true : false;
	}
	
	#region ShortCut
	
	private void OnShortCut()
	{
		starGuideUI.GoShortCut((StarGuideUI.ShortcutType)growup._Type);
	}
	
	#endregion
}
