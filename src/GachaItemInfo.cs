/// <summary>
/// What a place of the shop's gacha board shows: the item (or wealth) as the server names it and
/// its row of the item table (none for a wealth).
/// </summary>
public class GachaItemInfo
{
	public DnItemNet	mItemNet;
	public THitem		mTableItem;
}
