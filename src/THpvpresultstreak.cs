/*
 * Holds five int fields that start at 0; _ResultStreakMin and _ResultStreakMax are independent
 * values.
 */
using System;

[Serializable]
public class THpvpresultstreak : ITableHeader {
	public int _ResultStreakMin = 0;
	public int _ResultStreakMax = 0;
	public int _ResultStreakRankingPoint = 0;
	public int _ResultStreakGold = 0;
	public int _AutoMatchingRankingPoint = 0;
}
