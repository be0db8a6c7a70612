/*
 * Holds four int fields, each starting at 0, with no behavior.
 */
using System;

[Serializable]
public class THpvpreward : ITableHeader {
	public int _RankingType = 0;
	public int _MinRanking = 0;
	public int _MaxRanking = 0;
	public int _RewardItem = 0;
}
