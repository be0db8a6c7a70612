/// <summary>
/// Item sets (the "itemset" table): the weapon, armour and accessories that make a set.
/// </summary>
public static class MAItemSet
{
	// How many pieces of the set the body wears: one for a weapon of the set, and one each for
	// the helmet, armour, gloves, ring and necklace of the set.
	public static int GetItemSetCount( MAPartsBody kBody, int nItemSetID )
	{
		THitemset kSet = Singleton<DnTableMng>.Instance.GetItem<THitemset>( nItemSetID, false );
		if( kBody == null || kSet == null )
			return 0;

		int nCount = 0;
		DnWeapon kWeapon = kBody.GetWeapon();
		if( kWeapon != null && kWeapon.m_nClassID != 0 && ( kWeapon.m_nClassID == kSet._WeaponType1 || kWeapon.m_nClassID == kSet._WeaponType2 || kWeapon.m_nClassID == kSet._WeaponType3 ) )
			++nCount;
		if( IsWorn( kBody.GetParts( DnItem.ItemSubType._Helmet ), kSet._Helmet ) )
			++nCount;
		if( IsWorn( kBody.GetParts( DnItem.ItemSubType._Armor ), kSet._Armor ) )
			++nCount;
		if( IsWorn( kBody.GetParts( DnItem.ItemSubType._Gloves ), kSet._Gloves ) )
			++nCount;
		if( IsWorn( kBody.GetAcc( DnItem.ItemSubType._Ring ), kSet._Ring ) )
			++nCount;
		if( IsWorn( kBody.GetAcc( DnItem.ItemSubType._Necklace ), kSet._Necklace ) )
			++nCount;
		return nCount;
	}

	private static bool IsWorn( DnItem kItem, int nItemID )
	{
		return nItemID != 0 && kItem != null && kItem.m_nClassID == nItemID;
	}
}
