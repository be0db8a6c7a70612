/*
 * Popup confirming that an item was registered for sale. OpenUI shows the icon, a grade-coloured
 * title and a count. The sale button closes the popup and switches the exchange to its on-sale
 * tab.
 */
using UnityEngine;

public class ExchangeCompleteRegisterUI : MonoBehaviour
{
	public static ExchangeCompleteRegisterUI	Instance = null;		
	
    UILabel title;  
    UISprite icon;
	UISprite iconBack;
    UILabel count;
	UISprite countBack;
	
	//-----------------------------------------------------
		
	void Awake()
	{
		Instance = this;

        title = SundriesFunc.GetComponentInChildren< UILabel >( gameObject,"ItemName" );
		icon = SundriesFunc.GetComponentInChildren< UISprite >( gameObject, "Icon" );
		iconBack = SundriesFunc.GetComponentInChildren< UISprite >( gameObject, "IconBack" );
		count = SundriesFunc.GetComponentInChildren< UILabel >( gameObject, "Count" );	
		countBack = SundriesFunc.GetComponentInChildren< UISprite >( gameObject, "Count_Back" );
	}
	
	void Start()
	{
	
	}

	//-----------------------------------------------------[ UI OPEN & CLOSE ] 
	public void OpenUI( DnItem item, int sellCount)
	{	
		gameObject.SetActiveRecursively(true);					

		icon.atlas = DnGUITools.GetUIAtlas(item.m_szAtlasName);
		SundriesFunc.ChangeSpriteIcon(icon, item.m_IconName, 0f, true );
		title.text  = string.Format(Singleton< UIStringMng >.Instance.GetString( (int)UISTRING_KEY.DN_UI_STRING_REGISTER_COMPLETE_TITLE ),
			DnGameAttribute.ColorToString( DnGameAttribute.GetItemGradeColor(item.m_ItemGrade)), item.m_szItemName);

		// iconBack may be missing from the prefab, so its colour is set only when it was found.
		if ( iconBack != null )
			iconBack.color = DnGameAttribute.GetItemGradeColor(item.m_ItemGrade);

		// The test uses the item's own count, but the label shows sellCount. For example, a stack
		// of 10 with sellCount 3 shows "3", while a single item hides the count.
		if ( item.m_nCount > 1 ) {	
			count.enabled = true;
			countBack.enabled = true;
			count.text = sellCount.ToString();
		} else {	
			count.enabled = false;
			countBack.enabled = false;
		}
	}

	void OnClose()
	{
		gameObject.SetActiveRecursively(false);
	}

	void OnButtonSale()
	{
		OnClose();
		ExchangeUI.Instance.ChangeBuyTab( ExchangeUI.eSELECT_TAB.Tab_OnSale );
	}
}
