/// <summary>
/// An item as the server sends it. ItemID 0 is no item: the gacha then uses Seed for the kind of
/// wealth and SerialID for its amount. Gems lists the gems set in the item's open sockets
/// (SocketCount), in socket order.
/// </summary>
public class DnItemNet
{
	public class GemInfo
	{
		public int		GemID;			// item id of the gem
		public byte		GemEnchant;
	}

	public long			SerialID;
	public int			ItemID;
	public short		Count;
	public int			Seed;
	public byte			Enchant;
	public byte			SocketCount;
	public GemInfo[]	Gems = new GemInfo[0];
	public int			EnchantExp;		// the enchant exp gathered from level 0 (DnItem.EnchantExp)
}
