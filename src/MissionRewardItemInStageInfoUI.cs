/*
 * Shows one mission reward inside a stage info panel: its icon, amount, mission label and a
 * cleared mark. Awake must run before Init, because Awake creates the itemNet that Init hands to
 * DnMissionGenerator and resets the fields Init sets. Init stores the mission keys and fetches the
 * reward type, amount and item data. DIsp then draws that state, and OnClick reuses the same
 * itemNet for item details.
 */
using UnityEngine;

public class MissionRewardItemInStageInfoUI : MonoBehaviour {

	public UISprite rewardSprite;
	public UISprite completeSprite;

	public UILabel resultNameLabel;
	public UILabel resultValueLabel;

	public UISprite ItemGradeEdgeSprite;
	public UISprite ItemGradeBGSprite;

	/// <summary>
	/// Created once in Awake and filled by Init's reward lookup; DIsp reads its ItemID and Count,
	/// and OnClick passes this same object on.
	/// </summary>
	DnItemNet itemNet;
	DnMission.eResultType eResultType;
	int resultValue;

	int dungeonSetTableID;
	int missionIndex;
	bool isClear;

	public void Awake()
	{
		itemNet = new DnItemNet();
		eResultType = DnMission.eResultType.NONE;
		resultValue = 0;

		dungeonSetTableID = 0;
		missionIndex = 0;
		isClear = false;

		completeSprite.enabled = false;
	}

	public void Init( int getDungeonSetTableID, int getMissionIndex, bool getIsClear )
	{
		dungeonSetTableID = getDungeonSetTableID;
		missionIndex = getMissionIndex;
		isClear = getIsClear;

		// The lookup writes the reward type and amount straight into the fields through its out
		// parameters.
		DnMissionGenerator.GetDungeonClearRankResult( dungeonSetTableID, true,
			missionIndex, out eResultType, out resultValue, itemNet,
			1 );
	}

	public void DipsOff()
	{
		gameObject.SetActive( false );
	}

	public void DIsp()
	{
		ItemBgActive(false);
		// Types not listed here, such as NONE, leave rewardSprite as it was, and the grade frame
		// stays hidden by the call above.
		switch ( eResultType )
		{
		case DnMission.eResultType.GOLD:
			SundriesFunc.ChangeSpriteIcon( rewardSprite, DnGameAttribute.GetWealthTypeIconName( WealthType.Gold ), 0f, true );
			break;

		case DnMission.eResultType.CASH:
			SundriesFunc.ChangeSpriteIcon( rewardSprite, DnGameAttribute.GetWealthTypeIconName( WealthType.Cash ), 0f, true );
			break;
		case DnMission.eResultType.ITEM:
			THitem THitem = Singleton<DnTableMng>.Instance.GetItem<THitem>( itemNet.ItemID, false );
			if ( THitem != null )
			{
				ItemBgActive(true);
				rewardSprite.atlas = DnGUITools.GetUIAtlas( THitem._AtlasName );

				SundriesFunc.ChangeSpriteIcon( rewardSprite, THitem._IconName, 0f, true );
				DnItem.ItemGrade itemGrade = (DnItem.ItemGrade)THitem._ItemGrade;
				ItemGradeEdgeSprite.spriteName = DnGameAttribute.GetItemGradeColorSprite( itemGrade );
				ItemGradeBGSprite.spriteName = DnGameAttribute.GetItemGradeBGColorSprite(itemGrade);
				// Item rewards show the item count instead of the amount from Init, but only when
				// the item table has an entry for the ID.
				resultValue = itemNet.Count;
			}
			break;

		case DnMission.eResultType.KEY:
			SundriesFunc.ChangeSpriteIcon( rewardSprite, DnGameAttribute.GetWealthTypeIconName( WealthType.Key ), 0f, true );
			break;

		case DnMission.eResultType.STAR:
			SundriesFunc.ChangeSpriteIcon( rewardSprite, DnGameAttribute.GetWealthTypeIconName( WealthType.Star ), 0f, true );
			break;
		}

		resultValueLabel.text = resultValue.ToString();
		resultNameLabel.text = Singleton<UIStringMng>.Instance.GetStringFormat( 9286, missionIndex );

		completeSprite.enabled = isClear;
	}

	void ItemBgActive(bool isActive)
	{
		ItemGradeEdgeSprite.enabled = isActive;
		ItemGradeBGSprite.enabled = isActive;
	}

	void OnClick()
	{
		// Only item rewards have a detail window, so clicks on any other reward type do nothing.
		if ( eResultType != DnMission.eResultType.ITEM )
			return;

		if (ItemInfoUI.Instance == null)
			return;

		ItemInfoUI.Instance.Open(itemNet);
	}
}
