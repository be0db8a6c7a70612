using System.Collections.Generic;

/// <summary>
/// The enchant rules of items: the enchant table's rows, by item grade, enchant count and enchant
/// type.
/// </summary>
public class DnEnchantItem
{
	private static Dictionary<long, THenchant> s_dicEnchant = new Dictionary<long, THenchant>();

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
}
