/*
 * Holds eight int fields that start at 0; _RankingTargetTitle and _Description are ints, not text.
 */
using System;

[Serializable]
public class THranking : ITableHeader {
	public int _RankingType = 0;
	public int _RankingTargetRate = 0;
	public int _RankingTargetDifficulty = 0;
	public int _RankingTargetTitle = 0;
	public int _Description = 0;
	public int _RankingTargetType = 0;
	public int _RankingTargetTypeValue = 0;
	public int _RankingTargetDecision = 0;
}
