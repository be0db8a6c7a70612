/// <summary>
/// An item named by serial id, item id and count only, as a request names the items it uses.
/// </summary>
public class DnItemNetSimple
{
	public long		SerialID;
	public int		ItemID;
	public short	Count;

	public DnItemNetSimple()
	{
	}

	public DnItemNetSimple( long nSerialID, int nItemID, short nCount )
	{
		SerialID = nSerialID;
		ItemID = nItemID;
		Count = nCount;
	}
}
