/// <summary>
/// What the stage stars open, from the growup table: a row of a kind (_Type, GrowupType) gives the
/// value (_Value: a number of party slots, of friends) that _StageStar stars open.
/// </summary>
public static class GrowUp
{
	/// <summary>
	/// The greatest value of the kind that nRank stars open; 0 when they open none.
	/// </summary>
	public static int GetMaxValueFromRank( GrowupType eType, int nRank )
	{
		int nValue = 0;
		foreach( THgrowup row in GetRows( eType ) )
		{
			if( row._StageStar <= nRank && row._Value > nValue )
				nValue = row._Value;
		}
		return nValue;
	}

	/// <summary>
	/// The stars that open the value nValue of the kind (the fewest, when rows share the value); 0
	/// when no row gives it.
	/// </summary>
	public static int GetRankByValue( GrowupType eType, int nValue )
	{
		int nRank = -1;
		foreach( THgrowup row in GetRows( eType ) )
		{
			if( row._Value == nValue && ( nRank < 0 || row._StageStar < nRank ) )
				nRank = row._StageStar;
		}
		return nRank < 0 ? 0 : nRank;
	}

	static System.Collections.Generic.List<THgrowup> GetRows( GrowupType eType )
	{
		System.Collections.Generic.List<THgrowup> list = new System.Collections.Generic.List<THgrowup>();
		foreach( ITableHeader header in Singleton<DnTableMng>.Instance.Value2ItemList<int>( "growup", "_Type", (int)eType, false, false ) ?? new System.Collections.Generic.List<ITableHeader>() )
		{
			THgrowup row = header as THgrowup;
			if( row != null )
				list.Add( row );
		}
		return list;
	}
}
