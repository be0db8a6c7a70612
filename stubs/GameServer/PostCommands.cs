// Stand-in for the game server's mail commands: a page of the account's post box (POST_READ), the
// newest first, of one category (0: all), with the count of all its posts. The stand-in keeps no
// time a letter was read: a read one reports its sending time. Needs a session.
using System.Collections.Generic;

namespace GameServer
{
	public class PostCommands
	{
		const int PAGE_SIZE = 10;

		[DnRPC_System( DnProtocol.eSubCommand_System.POST_READ )]
		private object OnPostRead( GameRequest kRequest )
		{
			DnReqSystemPostRead kRead = kRequest.Read<DnReqSystemPostRead>();
			DnResSystemPostRead kResponse = new DnResSystemPostRead();
			kResponse.m_nCategory = kRead.m_nCategory;
			if( kRequest.Session == null )
			{
				kResponse.m_nResult = ResultCode.NO_SESSION;
				return kResponse;
			}

			List<PostMail> listMails = kRequest.Session.Account.Mails;
			List<DnPost> listPosts = new List<DnPost>();
			for( int i = 0; i < listMails.Count; ++i )
			{
				if( kRead.m_nCategory != 0 && listMails[i].Category != kRead.m_nCategory )
					continue;

				DnPost kPost = new DnPost();
				kPost.m_nPostID = i + 1;
				kPost.m_nSendTime = listMails[i].SendTime;
				kPost.m_nReadTime = listMails[i].Read ? listMails[i].SendTime : 0;
				listPosts.Add( kPost );
			}
			listPosts.Sort( ( a, b ) => b.m_nSendTime.CompareTo( a.m_nSendTime ) );

			int nStart = System.Math.Max( 0, kRead.m_nRequestPage - 1 ) * PAGE_SIZE;
			if( nStart < listPosts.Count )
				kResponse.m_kPosts = listPosts.GetRange( nStart, System.Math.Min( PAGE_SIZE, listPosts.Count - nStart ) ).ToArray();
			kResponse.m_nTotalCount = listPosts.Count;
			kResponse.m_nResult = ResultCode.SUCCESS;
			return kResponse;
		}
	}
}
