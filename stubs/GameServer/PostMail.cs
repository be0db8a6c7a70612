// Stand-in for a letter in an account's post box as the game server keeps it: its category
// (DnResSystemPostNewCount.MailCount.m_nCategory), when it came and whether it has been read. The
// System/POST_NEW_COUNT reply and the unread count of the LOGIN reply are counted from these.
// A letter also has its number in the box, its kind (DnPost.ePOST_TYPE), who sent it, its text and
// what it holds (DnPost.eINCLUDE_TYPE and the amount or the item), taken once (Taken); POST_READ
// tells it as a DnPost.
namespace GameServer
{
	public class PostMail
	{
		public byte		Category;
		public int		SendTime;		// DnDate seconds
		public bool		Read;

		public long			PostID;					// ServerState.SendMail numbers it
		public byte			PostType = (byte)DnPost.ePOST_TYPE.SYSTEM;
		public long			SenderAccountUnique;	// 0: not a player's
		public string		SenderNickName = string.Empty;
		public string		Message = string.Empty;
		public byte			IncludeType = (byte)DnPost.eINCLUDE_TYPE.NOT;
		public long			Gold;
		public int			Cash;
		public int			Exp;
		public short		Key;
		public short		Star;
		public DnItemNet	Item = new DnItemNet();
		public bool			Taken;
		public int			ReadTime;				// DnDate seconds, 0 while unread

		// The letter as POST_READ sends it.
		public DnPost ToPost()
		{
			DnPost kPost = new DnPost();
			kPost.m_nPostID = PostID;
			kPost.m_nPostType = PostType;
			kPost.m_nSenderAccountUnique = SenderAccountUnique;
			NetworkUtility.StringToChar( SenderNickName, kPost.m_szSenderNickName );
			kPost.m_szMessage = NetworkUtility.StringToChar2( Message, 0 );
			kPost.m_nSendTime = SendTime;
			kPost.m_nReadTime = Read ? System.Math.Max( ReadTime, SendTime ) : 0;
			kPost.m_nIncludeType = IncludeType;
			kPost.m_nGold = Gold;
			kPost.m_nCash = Cash;
			kPost.m_nEXP = Exp;
			kPost.m_nKey = Key;
			kPost.m_nStar = Star;
			kPost.m_kItemNet = Item;
			kPost.m_IsGet = Taken;
			return kPost;
		}
	}
}
