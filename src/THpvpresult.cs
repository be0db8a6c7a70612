/*
 * Holds five int fields that start at 0; the two point-diff bounds are independent values.
 */
using System;

[Serializable]
public class THpvpresult : ITableHeader {
	public int _RankingPointMinDiff = 0;
	public int _RankingPointMaxDiff = 0;
	public int _RankingtPointResultWin = 0;
	public int _RankingtPointResultLoss = 0;
	public int _RankingtPointResultDraw = 0;
}
