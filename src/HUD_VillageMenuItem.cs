/*
 * Sets up one village menu button from the uihidden table row whose _Type matches the button type.
 * It uses that row's icon for every button state and its localized name for the label.
 */
using System.Text;

using UnityEngine;

public class HUD_VillageMenuItem : MonoBehaviour 
{
	private UIImageButton mimgbtn;
	private UILabel mlblbtnText;

	void Awake()
	{
		mimgbtn = SundriesFunc.GetComponent<UIImageButton>(gameObject);
		mlblbtnText = SundriesFunc.GetComponent<UILabel>(gameObject);
	}
	
	void Start () 
	{
	}
	
	void Update () 
	{
	}

	public void SetDate(HUD_VillageMenuUI.VILLAGEBUTTON_TYPE eVillageBtnType )
	{
		// Looks up the row by _Type, the same integer the menu enum uses.
		THuihidden OneItem = Singleton<DnTableMng>.Instance.Value2Item<int>("uihidden", "_Type", (int)eVillageBtnType) as THuihidden;
		
		UISprite sprite = SundriesFunc.GetComponent<UISprite>(mimgbtn.gameObject);
		sprite.spriteName = OneItem._IconName;
		mimgbtn.normalSprite		= OneItem._IconName;
		mimgbtn.hoverSprite			= OneItem._IconName;
		mimgbtn.pressedSprite		= OneItem._IconName;

		mlblbtnText.text = Singleton<UIStringMng>.Instance.GetString(OneItem._Name);
	}
}
