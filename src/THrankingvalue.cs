/*
 * Holds three ints that start at 0; the ranker-number bounds are independent values.
 */
using System;

[Serializable]
public class THrankingvalue : ITableHeader {
	public int _MinRankerNumber = 0;
	public int _MaxRankerNumber = 0;
	public int _RankingResultValueRate = 0;
}
