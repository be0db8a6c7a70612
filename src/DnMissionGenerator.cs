using System.Collections.Generic;

/// <summary>
/// The rewards of a dungeon's clear ranks, from the dungeonclearrankresult table: a row of a
/// dungeon (_DungeonStorey, the dungeonset ID) gives the reward of one rank (_RankCount, 1 to 3)
/// of one kind (_RankType): 1 for the reward of the clear rank itself, 2 for the special reward
/// that goes with it.
/// </summary>
public static class DnMissionGenerator
{
	public const int RANK_TYPE_CLEAR = 1;
	public const int RANK_TYPE_SPECIAL = 2;

	/// <summary>
	/// The reward of rank nRank of the dungeon: its kind and amount (the item in itemNet for an
	/// item), times nRate. bClearReward picks the clear rank's reward, else the special one. False
	/// when the dungeon gives no such reward.
	/// </summary>
	public static bool GetDungeonClearRankResult( int nDungeonTableID, bool bClearReward, int nRank, out DnMission.eResultType eResultType, out int nValue, DnItemNet itemNet, int nRate = 1 )
	{
		eResultType = DnMission.eResultType.NONE;
		nValue = 0;

		List<ITableHeader> list = Singleton<DnTableMng>.Instance.Value2ItemList<int>( "dungeonclearrankresult", "_DungeonStorey", nDungeonTableID, false );
		if( list == null )
			return false;

		int nRankType = bClearReward ? RANK_TYPE_CLEAR : RANK_TYPE_SPECIAL;
		foreach( ITableHeader header in list )
		{
			THdungeonclearrankresult row = header as THdungeonclearrankresult;
			if( row == null || row._RankType != nRankType || row._RankCount != nRank )
				continue;

			if( row._ResultCash > 0 )
			{
				eResultType = DnMission.eResultType.CASH;
				nValue = row._ResultCash * nRate;
			}
			else if( row._ResultGold > 0 )
			{
				eResultType = DnMission.eResultType.GOLD;
				nValue = row._ResultGold * nRate;
			}
			else if( row._Key > 0 )
			{
				eResultType = DnMission.eResultType.KEY;
				nValue = row._Key * nRate;
			}
			else if( row._ResultStar > 0 )
			{
				eResultType = DnMission.eResultType.STAR;
				nValue = row._ResultStar * nRate;
			}
			else if( row._ResultItemID > 0 )
			{
				eResultType = DnMission.eResultType.ITEM;
				nValue = row._ResultItemAmount * nRate;
				if( itemNet != null )
				{
					itemNet.ItemID = row._ResultItemID;
					itemNet.Count = (short)nValue;
				}
			}
			else
				continue;

			return true;
		}
		return false;
	}
}
