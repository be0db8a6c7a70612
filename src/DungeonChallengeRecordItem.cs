/*
 * Fills one dungeon drop row. Awake finds the icon sprite and the name and level labels by child
 * name, so it must run before SetDropItemInfo. SetDropItemInfo reads the drop table row for the
 * given id and maps its item type and subtype to a sprite name and a display text using the static
 * helpers.
 */
using UnityEngine;
using DrawAPI;


public class DungeonChallengeRecordItem : MonoBehaviour
{
	private UISprite		msprItemIcon;
	private UILabel			mlblItemName;
	private UILabel			mlblItemLevel;
	
	private void Awake()
	{
		msprItemIcon = SundriesFunc.GetComponentInChildren<UISprite>( this.gameObject , "Item_slot icon 1" );
		mlblItemName = SundriesFunc.GetComponentInChildren<UILabel>( this.gameObject , "Text_Name" );
		mlblItemLevel = SundriesFunc.GetComponentInChildren<UILabel>( this.gameObject , "Text_Level" );
	}
	
	public void SetDropItemInfo( int nDungeonItemDropID )
	{
		THdungeonitemdrop tbl_dungeon_item_drop = Singleton<DnTableMng>.Instance.GetItem<THdungeonitemdrop>( nDungeonItemDropID , false );
		
		msprItemIcon.spriteName = GetItemSkinString((DnItem.ItemType)(byte)tbl_dungeon_item_drop._ItemType, (DnItem.ItemSubType)tbl_dungeon_item_drop._ItemSubType);
		mlblItemName.text = GetItemTypeString((DnItem.ItemType)(byte)tbl_dungeon_item_drop._ItemType, (DnItem.ItemSubType)tbl_dungeon_item_drop._ItemSubType);
		// The midpoint is truncated to an int: levels 10 and 15 give 12.5, shown as "Lv.12".
		mlblItemLevel.text = string.Format("Lv.{0}", (int)((tbl_dungeon_item_drop._MaxLv + tbl_dungeon_item_drop._MinLV) * 0.5f));
    }

    public static string GetItemSkinString(DnItem.ItemType eItemType, DnItem.ItemSubType eItemSubType)
    {
        switch (eItemType)
        {
            case DnItem.ItemType._Weapon:
                return "tap_menu_icon_weapon_nm";
            // For parts, only the helmet and armor subtypes get a sprite. Other subtypes break out
            // of the switch and get an empty string, as do unlisted item types.
            case DnItem.ItemType._Parts:
                switch (eItemSubType)
                {
                    case DnItem.ItemSubType._Helmet:
                        return "tap_menu_icon_helmet_nm";

                    case DnItem.ItemSubType._Armor:
                        return "tap_menu_icon_armor_nm";
                }
                break;
            case DnItem.ItemType._Accessory:
                return "tap_menu_icon_acc_nm";
        }

        return string.Empty;
    }

    public static string GetItemTypeString(DnItem.ItemType eItemType, DnItem.ItemSubType eItemSubType )
    {
        // Weapons and accessories are named by their item type, parts by their subtype, and any
        // other type gets an empty string.
        switch( eItemType )
		{
		case DnItem.ItemType._Weapon:
		case DnItem.ItemType._Accessory:
			return DnGameAttribute.ItemType2String( eItemType );

		case DnItem.ItemType._Parts:
			return DnGameAttribute.ItemSubType2String( eItemSubType );
		}
    
        return string.Empty;
    }
}
