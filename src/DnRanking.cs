/// <summary>
/// The rankings' numbers that the searches share.
/// </summary>
public class DnRanking
{
	// What a search (DnReqSearchSearch.m_nSearchMode) looks for.
	public enum eSEARCH_MODE : byte
	{
		ITEM = 1,	// an item's ranking
	}
}
