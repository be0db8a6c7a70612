// Stand-in for the game server's System commands: how many unread letters the account's post box
// holds, by category (POST_NEW_COUNT), and the account's dungeon records (DUNGEON_CLEAR_INFO).
using System.Collections.Generic;

namespace GameServer
{
	public class SystemCommands
	{
		/// <summary>
		/// The unread letters by category, in category order, categories without any left out. The
		/// reply has no result code: without a session it is the header alone.
		/// </summary>
		[DnRPC_System( DnProtocol.eSubCommand_System.POST_NEW_COUNT )]
		private object OnPostNewCount( GameRequest kRequest )
		{
			if( kRequest.Session == null )
				return null;

			SortedDictionary<byte, short> dicCounts = new SortedDictionary<byte, short>();
			foreach( PostMail kMail in kRequest.Session.Account.Mails )
			{
				if( kMail.Read )
					continue;

				short nCount;
				dicCounts.TryGetValue( kMail.Category, out nCount );
				dicCounts[kMail.Category] = (short)( nCount + 1 );
			}

			List<DnResSystemPostNewCount.MailCount> listCounts = new List<DnResSystemPostNewCount.MailCount>();
			foreach( KeyValuePair<byte, short> kPair in dicCounts )
			{
				DnResSystemPostNewCount.MailCount kCount = new DnResSystemPostNewCount.MailCount();
				kCount.m_nCategory = kPair.Key;
				kCount.m_nNewCount = kPair.Value;
				listCounts.Add( kCount );
			}

			DnResSystemPostNewCount kResponse = new DnResSystemPostNewCount();
			kResponse.m_kMailCounts = listCounts.ToArray();
			return kResponse;
		}

		// The dungeons the account has cleared, with their ranks, and the theme rewards it took.
		[DnRPC_System( DnProtocol.eSubCommand_System.DUNGEON_CLEAR_INFO )]
		private object OnDungeonClearInfo( GameRequest kRequest )
		{
			DnResSystemDungeonClearInfo kResponse = new DnResSystemDungeonClearInfo();
			if( kRequest.Session == null )
			{
				kResponse.m_nResult = ResultCode.NO_SESSION;
				return kResponse;
			}
			kResponse.m_nResult = ResultCode.SUCCESS;
			kResponse.m_kInfos = kRequest.Session.Account.DungeonClears.ToArray();
			kResponse.m_kRewardInfos = kRequest.Session.Account.ThemeRewards.ToArray();
			return kResponse;
		}
	}
}
