/// <summary>
/// The VIP grades of the vip table (TableID is the grade): the grade that a VIP point total
/// reaches and what the grade gives.
/// </summary>
public static class DnVipSystem
{
	public static THvip GetVipResource( int nGrade )
	{
		return Singleton<DnTableMng>.Instance.GetItem<THvip>( nGrade, false );
	}

	public static int GetMaxVipGrade()
	{
		int nMax = 0;
		EtTable table = Singleton<DnTableMng>.Instance.GetTable( "vip" );
		if( table == null )
			return nMax;
		foreach( ITableHeader row in table.GetItemList() )
		{
			if( row.TableID > nMax )
				nMax = row.TableID;
		}
		return nMax;
	}

	/// <summary>
	/// The highest grade whose points the total reaches (0 when none).
	/// </summary>
	public static void GetVipGrade( int nVipPoint, ref int nGrade )
	{
		nGrade = 0;
		EtTable table = Singleton<DnTableMng>.Instance.GetTable( "vip" );
		if( table == null )
			return;
		foreach( THvip row in table.GetItemList() )
		{
			if( row.TableID > nGrade && row._VipPoint <= nVipPoint )
				nGrade = row.TableID;
		}
	}

	public static int GetBonusGoldRate( int nVipPoint )
	{
		THvip row = GetVipResource( GetGrade( nVipPoint ) );
		return row == null ? 0 : row._BonusGoldRate;
	}

	public static int GetBonusExpRate( int nVipPoint )
	{
		THvip row = GetVipResource( GetGrade( nVipPoint ) );
		return row == null ? 0 : row._BonusExpRate;
	}

	/// <summary>
	/// The party cost exemptions of the grade the points reach: those of every grade up to it,
	/// added together.
	/// </summary>
	public static int GetPartyCostExemptionMaxCntSum( int nVipPoint )
	{
		int nSum = 0;
		int nGrade = GetGrade( nVipPoint );
		for( int i = 0; i <= nGrade; ++i )
		{
			THvip row = GetVipResource( i );
			if( row != null )
				nSum += row._PartyCostExemptionCnt;
		}
		return nSum;
	}

	private static int GetGrade( int nVipPoint )
	{
		int nGrade = 0;
		GetVipGrade( nVipPoint, ref nGrade );
		return nGrade;
	}
}
