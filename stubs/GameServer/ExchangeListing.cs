// Stand-in for a product on the player exchange as the game server keeps it: what the search and
// the seller's list show of it (DnProduct) and the item it holds while it is on sale.
namespace GameServer
{
	public class ExchangeListing
	{
		public DnProduct	Product;
		public DnItemNet	Item;
	}
}
