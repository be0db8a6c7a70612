/*
 * Fills one reward cell from a reward type, item ID, amount and received flag. The switch picks
 * the atlas, sprite and display name, and the rest of Set writes them into whichever widgets are
 * assigned, skipping unassigned ones.
 */
using UnityEngine;

/// <summary>
/// One reward of the attendance reward popup: its icon (the item's, or the wealth's), its name,
/// the amount, and whether it was received already.
/// </summary>
public class Event_RewardPopUI_ItemInfo : MonoBehaviour
{
	public UISprite sprIcon;
	public UILabel lblName;
	public UILabel lblValue;
	public GameObject goGotten;

	public void Set( eAttendanceReward eType, int nItemID, long nValue, bool bGotten )
	{
		// Every case but ITEM keeps this default atlas; an item missing from the table, or a type
		// not listed, leaves the icon and name empty.
		string szAtlas = "RE_ItemIcon_02";
		string szIcon = string.Empty;
		string szName = string.Empty;

		switch( eType )
		{
		case eAttendanceReward.ITEM:
			{
				THitem kItem = Singleton<DnTableMng>.Instance.GetItem<THitem>( nItemID, false );
				if( kItem != null )
				{
					szAtlas = kItem._AtlasName;
					szIcon = kItem._IconName;
					szName = Singleton<UIStringMng>.Instance.GetString( kItem._Name );
				}
			}
			break;
		case eAttendanceReward.GOLD:	szIcon = "Gold_Icon";			szName = DnGameAttribute.WealthType2String( WealthType.Gold );	break;
		case eAttendanceReward.CASH:	szIcon = "DragonStone_Icon";	szName = DnGameAttribute.WealthType2String( WealthType.Cash );	break;
		case eAttendanceReward.KEY:		szIcon = "Key_Icon";			szName = DnGameAttribute.WealthType2String( WealthType.Key );	break;
		case eAttendanceReward.HEART:	szIcon = "Star_Icon";			szName = DnGameAttribute.WealthType2String( WealthType.Star );	break;
		case eAttendanceReward.TICKET:	szIcon = "PVP_Ticket";			szName = DnGameAttribute.WealthType2String( WealthType.Ticket );	break;
		}

		if( sprIcon != null )
		{
			// An empty icon name hides the sprite, so a reward with no icon shows nothing rather
			// than a stale or blank image.
			sprIcon.enabled = !string.IsNullOrEmpty( szIcon );
			UIAtlas kAtlas = DnGUITools.GetUIAtlas( szAtlas );
			// The atlas is replaced only when it is found; otherwise the sprite keeps its current
			// atlas.
			if( kAtlas != null )
				sprIcon.atlas = kAtlas;
			sprIcon.spriteName = szIcon;
		}
		if( lblName != null )
			lblName.text = szName;
		if( lblValue != null )
			lblValue.text = nValue > 0 ? string.Format( "x{0:#,0}", nValue ) : string.Empty;
		if( goGotten != null )
			goGotten.SetActive( bGotten );
	}
}
