/// <summary>
/// Serializable ITableHeader row holding a single int, _RankingRange.
/// </summary>
[System.Serializable]
public class THaltarrankreference : ITableHeader
{
	public int _RankingRange;
}
