using System.Collections.Generic;

/// <summary>
/// The enchant rules of items: the enchant table's rows, by item grade, enchant count and enchant
/// type. The one instance (Singleton) holds the cost of the next enchant of the item last set.
/// </summary>
public class DnEnchantItem
{
	private static Dictionary<long, THenchant> s_dicEnchant = new Dictionary<long, THenchant>();

	// The cost of enchanting the item last given to SetItem once more.
	public int NeedGold { get; private set; }
	public int NeedItemID { get; private set; }
	public int NeedItemCount { get; private set; }

	private static long Key( int nItemGrade, int nEnchantCount, int nEnchantType )
	{
		return ( (long)nItemGrade << 40 ) | ( (long)nEnchantType << 20 ) | (long)nEnchantCount;
	}

	public static void Initialize()
	{
		s_dicEnchant.Clear();
		EtTable table = Singleton<DnTableMng>.Instance.GetTable( "enchant" );
		if( table == null )
			return;
		foreach( THenchant row in table.GetItemList() )
			s_dicEnchant[Key( row._ItemGrade, row._EnchantCount, row._EnchantType )] = row;
	}

	/// <summary>
	/// The row that reaching enchant level nEnchantCount follows, or null when there is none (the
	/// level is past the top).
	/// </summary>
	public static THenchant GetEnchant( int nItemGrade, int nEnchantCount, int nEnchantType )
	{
		THenchant row;
		s_dicEnchant.TryGetValue( Key( nItemGrade, nEnchantCount, nEnchantType ), out row );
		return row;
	}

	/// <summary>
	/// The attack and defence an item of these base values has at enchant level nEnchantCount: the
	/// level's row adds its success values, in ten-thousandths of the base (value 1 to attack,
	/// value 2 to defence). Level 0 or a level without a row leaves the base values.
	/// </summary>
	public static void CalcSuccessValue( DnItem.ItemGrade eGrade, int nEnchantCount, int nBaseAttack, int nBaseDefence, int nEnchantType, ref int nAttack, ref int nDefence )
	{
		nAttack = nBaseAttack;
		nDefence = nBaseDefence;

		THenchant row = nEnchantCount > 0 ? GetEnchant( (int)eGrade, nEnchantCount, nEnchantType ) : null;
		if( row == null )
			return;

		nAttack = nBaseAttack + (int)( (long)nBaseAttack * row._EnchantSuccessValue1 / 10000 );
		nDefence = nBaseDefence + (int)( (long)nBaseDefence * row._EnchantSuccessValue2 / 10000 );
	}

	/// <summary>
	/// Works out what enchanting the item once more costs: the gold of the next level's row and
	/// one enchant stone (the blacksmith table's). An item at its top level costs nothing.
	/// </summary>
	public void SetItem( DnItem kItem )
	{
		NeedGold = 0;
		NeedItemID = 0;
		NeedItemCount = 0;
		if( kItem == null || kItem.IsEnchantMax() )
			return;

		THenchant row = GetEnchant( (int)kItem.m_ItemGrade, kItem.EnchantCount + 1, kItem.enchantType );
		if( row == null )
			return;

		NeedGold = row._NeedGold;

		EtTable table = Singleton<DnTableMng>.Instance.GetTable( "metallic" );
		if( table != null && table.GetItemCount() > 0 )
		{
			NeedItemID = table.Index2Item<THmetallic>( 0 )._EncantStone;
			NeedItemCount = 1;
		}
	}
}
