/*
 * Holds eight int fields that start at 0, with daily and weekly values given as matching groups of
 * point, gold and cash.
 */
using System;

[Serializable]
public class THrankingresult : ITableHeader {
	public int _RankerNumber = 0;
	public int _RankingTargetDifficulty = 0;
	public int _DailyRankingPoint = 0;
	public int _DailyRankingResultGold = 0;
	public int _DailyRankingResultCash = 0;
	public int _WeeklyRankingPoint = 0;
	public int _WeeklyRankingResultGold = 0;
	public int _WeeklyRankingResultCash = 0;
}
