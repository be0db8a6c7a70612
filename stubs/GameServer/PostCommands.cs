// Stand-in for the game server's mail commands (System): a page of the account's post box
// (POST_READ), the newest first, of one category (0: all), with the count of all its posts; a page
// read marks its letters read. A letter to another account (POST_SEND: a player's letter, text
// only), taking what a letter holds into the wallet or the bag, once (POST_GET_ITEM), and
// deleting a letter (POST_DELETE). Each needs a session.
using System.Collections.Generic;

namespace GameServer
{
	public class PostCommands
	{
		const int PAGE_SIZE = 10;
		// The longest text a letter takes (DnReqSystemPostSend.SetMessage cuts there).
		const int MAX_MESSAGE = 512;

		// The stand-in's own results.
		public const int NO_POST		= -800;		// no letter of the box has that number
		public const int NO_RECEIVER	= -801;		// no other account with a nickname has that unique
		public const int EMPTY_MESSAGE	= -802;		// a letter without text
		public const int TAKEN			= -803;		// what the letter held was taken before, or it held nothing
		public const int BAG_FULL		= -804;		// the bag has no room for the letter's item

		private ServerState m_kState;

		public PostCommands( ServerState kState )
		{
			m_kState = kState;
		}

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

			Account kAccount = kRequest.Session.Account;
			m_kState.NumberMails( kAccount );
			List<PostMail> listMails = kAccount.Mails.FindAll( m => kRead.m_nCategory == 0 || m.Category == kRead.m_nCategory );
			listMails.Sort( ( a, b ) => b.SendTime != a.SendTime ? b.SendTime.CompareTo( a.SendTime ) : b.PostID.CompareTo( a.PostID ) );

			int nStart = System.Math.Max( 0, kRead.m_nRequestPage - 1 ) * PAGE_SIZE;
			List<DnPost> listPosts = new List<DnPost>();
			int nNow = ServerState.Now;
			for( int i = nStart; i < listMails.Count && i < nStart + PAGE_SIZE; ++i )
			{
				PostMail kMail = listMails[i];
				if( false == kMail.Read )
				{
					kMail.Read = true;
					kMail.ReadTime = nNow;
				}
				listPosts.Add( kMail.ToPost() );
			}
			kResponse.m_kPosts = listPosts.ToArray();
			kResponse.m_nTotalCount = listMails.Count;
			kResponse.m_nResult = ResultCode.SUCCESS;
			return kResponse;
		}

		// A player's letter: its text goes to the receiver's box, from the sender's account.
		[DnRPC_System( DnProtocol.eSubCommand_System.POST_SEND )]
		private object OnPostSend( GameRequest kRequest, DnReqSystemPostSend kPacket )
		{
			DnResSystemPostSend kResponse = new DnResSystemPostSend();
			if( kRequest.Session == null )
			{
				kResponse.m_nResult = ResultCode.NO_SESSION;
				return kResponse;
			}

			Account kSender = kRequest.Session.Account;
			Account kReceiver = m_kState.FindAccount( kPacket.m_nReceiverAccountUnique );
			string strMessage = NetworkUtility.CharToString( kPacket.m_szMessage );
			if( kReceiver == null || kReceiver == kSender || kReceiver.NickName.Length == 0 )
				kResponse.m_nResult = NO_RECEIVER;
			else if( strMessage.Trim().Length == 0 || strMessage.Length > MAX_MESSAGE )
				kResponse.m_nResult = EMPTY_MESSAGE;
			else
			{
				PostMail kMail = new PostMail();
				kMail.PostType = (byte)DnPost.ePOST_TYPE.NORMAL;
				kMail.Category = kMail.PostType;
				kMail.SenderAccountUnique = kSender.AccountUnique;
				kMail.SenderNickName = kSender.NickName;
				kMail.Message = strMessage;
				m_kState.SendMail( kReceiver, kMail );
				kResponse.m_nResult = ResultCode.SUCCESS;
			}
			return kResponse;
		}

		/// <summary>
		/// What the letter holds goes to the account (cash as game cash, experience to the current
		/// character, an item into the bag with a serial of its own); the reply tells what the
		/// account has of it now.
		/// </summary>
		[DnRPC_System( DnProtocol.eSubCommand_System.POST_GET_ITEM )]
		private object OnPostGetItem( GameRequest kRequest, DnReqSystemPostGetItem kPacket )
		{
			DnResSystemPostGetItem kResponse = new DnResSystemPostGetItem();
			kResponse.m_nPostID = kPacket.m_nPostID;
			if( kRequest.Session == null )
			{
				kResponse.m_nResult = ResultCode.NO_SESSION;
				return kResponse;
			}

			Account kAccount = kRequest.Session.Account;
			PostMail kMail = kAccount.Mails.Find( m => m.PostID == kPacket.m_nPostID && m.PostID != 0 );
			if( kMail == null )
			{
				kResponse.m_nResult = NO_POST;
				return kResponse;
			}
			if( kMail.Taken || kMail.IncludeType <= (byte)DnPost.eINCLUDE_TYPE.NOT || kMail.IncludeType >= (byte)DnPost.eINCLUDE_TYPE.MAX )
			{
				kResponse.m_nResult = TAKEN;
				return kResponse;
			}

			TimeCount kKey = kAccount.TimeCounts.Find( c => c.m_nType == (byte)eTIME_COUNT.KEY );
			Character kCharacter = kAccount.CurrentCharacter;
			switch( (DnPost.eINCLUDE_TYPE)kMail.IncludeType )
			{
			case DnPost.eINCLUDE_TYPE.CASH:
				kAccount.GameCash += kMail.Cash;
				break;
			case DnPost.eINCLUDE_TYPE.GOLD:
				kAccount.Gold += kMail.Gold;
				break;
			case DnPost.eINCLUDE_TYPE.EXP:
				if( kCharacter != null )
					kCharacter.Exp += kMail.Exp;
				break;
			case DnPost.eINCLUDE_TYPE.KEY:
				if( kKey != null )
					kKey.m_nCurrentCount += kMail.Key;
				break;
			case DnPost.eINCLUDE_TYPE.STAR:
				kAccount.Star += kMail.Star;
				break;
			case DnPost.eINCLUDE_TYPE.ITEM:
				if( kAccount.Inventory.Count >= kAccount.MaxBaseInventory )
				{
					kResponse.m_nResult = BAG_FULL;
					return kResponse;
				}
				DnItemNet kItem = m_kState.AddItem( kAccount, kMail.Item.ItemID, System.Math.Max( (short)1, kMail.Item.Count ) );
				kItem.Seed = kMail.Item.Seed;
				kItem.Enchant = kMail.Item.Enchant;
				kResponse.m_kItemNet = kItem;
				break;
			}
			kMail.Taken = true;

			kResponse.m_nResult = ResultCode.SUCCESS;
			kResponse.m_nResultChargeCash = kAccount.ChargeCash;
			kResponse.m_nResultGameCash = kAccount.GameCash;
			kResponse.m_nResultGold = kAccount.Gold;
			kResponse.m_nResultEXP = kCharacter != null ? kCharacter.Exp : 0;
			kResponse.m_nResultKey = kKey != null ? kKey.m_nCurrentCount : 0;
			kResponse.m_nResultStar = kAccount.Star;
			kResponse.m_HeroCollectionFocus = kAccount.HeroCollectionFocus.ToArray();
			return kResponse;
		}

		// The letter leaves the box, whatever it still holds (the client takes that first).
		[DnRPC_System( DnProtocol.eSubCommand_System.POST_DELETE )]
		private object OnPostDelete( GameRequest kRequest, DnReqSystemPostDelete kPacket )
		{
			DnResSystemPostDelete kResponse = new DnResSystemPostDelete();
			kResponse.m_nPostID = kPacket.m_nPostID;
			if( kRequest.Session == null )
			{
				kResponse.m_nResult = ResultCode.NO_SESSION;
				return kResponse;
			}

			int nRemoved = kRequest.Session.Account.Mails.RemoveAll( m => m.PostID == kPacket.m_nPostID && m.PostID != 0 );
			kResponse.m_nResult = nRemoved > 0 ? ResultCode.SUCCESS : NO_POST;
			return kResponse;
		}
	}
}
