// Stand-in for a letter in an account's post box as the game server keeps it: its category
// (DnResSystemPostNewCount.MailCount.m_nCategory), when it came, whether it has been read and what it
// holds (the exchange sends the item bought and the gold of a sale so). The
// System/POST_NEW_COUNT reply and the unread count of the LOGIN reply are counted from these.
namespace GameServer
{
	public class PostMail
	{
		public byte		Category;
		public int		SendTime;		// DnDate seconds
		public bool		Read;
		// What the letter holds, as the post box shows it (its kind, what comes with it).
		public DnPost	Post = new DnPost();
		// What the letter holds: an item (null for none) and gold.
		public DnItemNet	Item;
		public long		Gold;
	}
}
