/*
 * Popup shown when an exchange purchase or listing cancellation completes. OpenUI fills the icon,
 * a grade-coloured title, a description and a stack count from the item, picking buy or cancel
 * strings by the flag. Buying shows the mail button and returns OK to its original x; cancelling
 * hides mail and centres OK at x 0. OnMail closes this popup and the exchange, then opens the farm
 * UI on the post box structure's function tab.
 */
using UnityEngine;

public class ExchangeCompleteBuyCancelUI : MonoBehaviour
{
	public static ExchangeCompleteBuyCancelUI	Instance = null;		
	
    UILabel		title;  
    UISprite	icon;
	UISprite	iconBack;
    UILabel		count;
	UISprite	countBack;
	UILabel		desc;

	bool		buyItem = false;

	UIImageButton	btnOK;
	UIImageButton	btnMail;
	float			origOKPos;
	
	//-----------------------------------------------------
		
	void Awake()
	{
		Instance = this;

        title = SundriesFunc.GetComponentInChildren< UILabel >( gameObject,"ItemName" );
		icon = SundriesFunc.GetComponentInChildren< UISprite >( gameObject, "Icon" );
		iconBack = SundriesFunc.GetComponentInChildren< UISprite >( gameObject, "IconBack" );
		count = SundriesFunc.GetComponentInChildren< UILabel >( gameObject, "Count" );
		countBack = SundriesFunc.GetComponentInChildren< UISprite >( gameObject, "Count_Back" );
		desc  = SundriesFunc.GetComponentInChildren< UILabel >( gameObject, "LabelDesc" );	
		btnOK = SundriesFunc.GetComponentInChildren< UIImageButton >( gameObject, "Button_OK" );	
		btnMail = SundriesFunc.GetComponentInChildren< UIImageButton >( gameObject, "Button_OnMail" );	

		// The OK button's original x is read once here, so OpenUI can move it back after a cancel
		// popup centred it.
		origOKPos = btnOK.transform.localPosition.x;
	}
	
	void Start()
	{
	
	}

	//-----------------------------------------------------[ UI OPEN & CLOSE ] 
	public void OpenUI(DnItem item, bool buy = true)
	{
		buyItem = buy;
		gameObject.SetActiveRecursively(true);					

		icon.atlas = DnGUITools.GetUIAtlas(item.m_szAtlasName);
		SundriesFunc.ChangeSpriteIcon(icon, item.m_IconName, 0f, true);		
		// The title format receives the grade colour string first and the item name second.
		title.text  = string.Format(Singleton< UIStringMng >.Instance.GetString( (buyItem) ? (int)UISTRING_KEY.DN_UI_STRING_BUY_COMPLETE_TITLE : (int)UISTRING_KEY.DN_UI_STRING_CANCEL_COMPLETE_TITLE ), DnGameAttribute.ColorToString( DnGameAttribute.GetItemGradeColor(item.m_ItemGrade)), item.m_szItemName);
		desc.text = Singleton< UIStringMng >.Instance.GetString( (buyItem) ? (int)UISTRING_KEY.DN_UI_STRING_BUY_COMPLETE_DESC :  (int)UISTRING_KEY.DN_UI_STRING_CANCEL_COMPLETE_DESC );

		if ( iconBack != null )
			iconBack.color = DnGameAttribute.GetItemGradeColor(item.m_ItemGrade);

		// The count is shown only for stacks above one; a count of 1 or 0 hides both the label and
		// its background.
		if ( item.m_nCount > 1 ) 
		{	
			count.enabled = true;
			countBack.enabled = true;
			count.text = item.m_nCount.ToString();
		} 
		else 
		{	
			count.enabled = false;
			countBack.enabled = false;
		}

		if( buy == true )
		{
			btnMail.gameObject.SetActiveRecursively(true);
			Vector3 npos = btnOK.transform.localPosition;			
			npos.x = origOKPos;
			btnOK.transform.localPosition =  npos;
		}
		else
		{
			btnMail.gameObject.SetActiveRecursively(false);
			Vector3 npos = btnOK.transform.localPosition;			
			npos.x = 0.0f;
			btnOK.transform.localPosition =  npos;
		}
	}

	void OnClose()
	{
		gameObject.SetActiveRecursively(false);
	}

	//-----------------------------------------------------
	void OnMail()
	{
		OnClose();
	
		ExchangeUI.Instance.Close();

		// Looks up the post box house structure to open the farm UI on it.
		DnStructureBase structBase = DnStructureBase.Find(DnStructureBase.StructureType.House, DnStructureBase.HouseType.PostBox, -1);
		
		FarmBaseUI.Instance.OpenUI(structBase, DnStructureBase.TabGroupType.Function);		
	}
}
