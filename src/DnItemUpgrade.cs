using System.Collections.Generic;

/// <summary>
/// The upgrade of an item to the next grade, by the craft recipe table: a recipe that names the
/// item as the equipment before (_PrevEquipItem) makes its result from it.
/// </summary>
public static class DnItemUpgrade
{
	// The items that upgrading the item can give.
	public static List<int> GetItemUpgradeResultItem( int nItemID )
	{
		List<int> list = new List<int>();
		foreach( THcraftrecipe recipe in Singleton<DnTableMng>.Instance.Value2ItemList<int>( "craftrecipe", "_PrevEquipItem", nItemID, false, false ) ?? new List<ITableHeader>() )
		{
			if( recipe._Result_ItemID != 0 && !list.Contains( recipe._Result_ItemID ) )
				list.Add( recipe._Result_ItemID );
		}
		return list;
	}

	/// <summary>
	/// The gold of upgrading an item of the sub type from the grade: that of the first recipe for
	/// the sub type whose equipment before has the grade (0 when there is none).
	/// </summary>
	public static long GetCostGold( DnItem.ItemSubType eSubType, DnItem.ItemGrade eGrade )
	{
		foreach( THcraftrecipe recipe in Singleton<DnTableMng>.Instance.Value2ItemList<int>( "craftrecipe", "_ItemSubType", (int)eSubType, false, false ) ?? new List<ITableHeader>() )
		{
			if( recipe._PrevEquipItem == 0 )
				continue;
			THitem prev = Singleton<DnTableMng>.Instance.GetItem<THitem>( recipe._PrevEquipItem, false );
			if( prev != null && prev._ItemGrade == (int)eGrade )
				return recipe._NeedGold;
		}
		return 0;
	}
}
