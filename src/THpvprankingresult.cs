/*
 * Holds four int fields that start at 0; _RankingMin and _RankingMax are never compared here.
 */
using System;

[Serializable]
public class THpvprankingresult : ITableHeader {
	public int _RankingResultID = 0;
	public int _RankingMin = 0;
	public int _RankingMax = 0;
	public int _RankingResultCash = 0;
}
