// Stand-in for the game server's Social commands: the accounts that have asked to be the player's
// friend (FRIEND_REGISTRATION, by page), each with its current character and whether it is
// connected. Needs a session.
// Also the friends (FRIEND_LIST), asking an account to be a friend or taking its request (both
// lists then hold the other: FRIEND_ADD), turning a request down (FRIEND_REQUEST_REMOVE), ending a
// friendship (FRIEND_REMOVE, a few a day), the friends deleted (DELETE_FRIEND_LIST), a search by
// nickname (SEARCH_FRIEND), recommendations (FRIEND_RECOMMEND_LIST), an account's nickname
// (GET_NICKNAME), the profile picture (PROFILE_CHANGE), and the village's gold tree: its helpers
// (GOLD_TREE_INFO), a friend's help (GOLD_TREE_HELP: a slot of the tree, and a letter that tells
// the owner) and the owner's reaping once every slot has a helper (GOLD_TREE_TAKE: gold for the
// owner, and a letter with gold to each helper).
using System;
using System.Collections.Generic;

namespace GameServer
{
	public class SocialCommands
	{
		// SocialInfoNet.m_nState
		private const byte STATE_OFFLINE = 0;
		private const byte STATE_ONLINE = 1;

		// The stand-in's own results.
		public const int NO_ACCOUNT			= -900;		// no other account with a nickname has that unique
		public const int ALREADY_FRIEND		= -901;
		public const int FRIEND_FULL		= -902;		// the player's friend list is full
		public const int OTHER_FRIEND_FULL	= -903;		// the other account's friend list is full
		public const int NOT_FRIEND			= -904;
		public const int NO_DELETE_LEFT		= -905;		// the friends that may be deleted today are deleted
		public const int NOT_A_PICTURE		= -906;		// the profile picture is not a JPEG, or too large
		public const int HELPED_ALREADY		= -907;		// the helper has a slot of the tree already
		public const int TREE_FULL			= -908;		// every slot of the gold tree has a helper
		public const int TREE_NOT_FULL		= -909;		// the gold tree is reaped once every slot has a helper

		// The texts of the gold tree's letters (UIString ids), with the other account as {0}.
		public const int GOLD_TREE_HELP_TEXT	= 90001;
		public const int GOLD_TREE_SHARE_TEXT	= 90002;

		private ServerState m_kState;
		private ServerSettings m_kSettings;

		public SocialCommands( ServerState kState )
		{
			m_kState = kState;
			m_kSettings = kState.Settings;
		}

		// One page (m_nRequestPage, from 1) of the friend requests the account has (its followers),
		// how many there are in all, and the other accounts recommended as friends.
		[DnRPC_Social( DnProtocol.eSubCommand_Social.FRIEND_REGISTRATION )]
		private object OnFriendRegistration( GameRequest kRequest, DnReqSocialFollowerList kPacket )
		{
			DnResSocialFriendRegistrationList kResponse = new DnResSocialFriendRegistrationList();
			if( kRequest.Session == null )
			{
				kResponse.m_nResult = ResultCode.NO_SESSION;
				return kResponse;
			}

			Account kAccount = kRequest.Session.Account;
			List<Account> listFollowers = new List<Account>();
			foreach( long nAccountUnique in kAccount.Followers )
			{
				Account kFollower = m_kState.FindAccount( nAccountUnique );
				if( kFollower != null )
					listFollowers.Add( kFollower );
			}

			int nPageSize = Math.Max( 1, m_kSettings.FriendPageSize );
			int nStart = Math.Min( ( Math.Max( 1, kPacket.m_nRequestPage ) - 1 ) * nPageSize, listFollowers.Count );
			int nCount = Math.Min( nPageSize, listFollowers.Count - nStart );

			List<SocialInfoNet> listRequests = new List<SocialInfoNet>();
			foreach( Account kFollower in listFollowers.GetRange( nStart, nCount ) )
				listRequests.Add( MakeSocialInfo( kFollower ) );

			kResponse.m_nResult = ResultCode.SUCCESS;
			kResponse.m_nTotalCount = listFollowers.Count;
			kResponse.m_kRequestFriendList = listRequests.ToArray();
			kResponse.m_kRecommandFriendList = _Recommend( kAccount ).ToArray();
			return kResponse;
		}

		[DnRPC_Social( DnProtocol.eSubCommand_Social.FRIEND_LIST )]
		private object OnFriendList( GameRequest kRequest, DnReqSocialFriendList kPacket )
		{
			DnResSocialFriendList kResponse = new DnResSocialFriendList();
			if( kRequest.Session == null )
			{
				kResponse.m_nResult = ResultCode.NO_SESSION;
				return kResponse;
			}

			List<Account> listFriends = _Accounts( kRequest.Session.Account.Friends );
			kResponse.m_nResult = ResultCode.SUCCESS;
			kResponse.m_nTotalCount = listFriends.Count;
			kResponse.m_kInfoNet = _Page( listFriends, kPacket.m_nRequestPage );
			return kResponse;
		}

		/// <summary>
		/// An account that has asked the player first becomes a friend at once (on both lists);
		/// otherwise the player's request waits among the other's followers. The player's friend
		/// list must have room (and the other's, to become friends).
		/// </summary>
		[DnRPC_Social( DnProtocol.eSubCommand_Social.FRIEND_ADD )]
		private object OnFriendAdd( GameRequest kRequest, DnReqSocialFriendAdd kPacket )
		{
			DnResSocialFriendAdd kResponse = new DnResSocialFriendAdd();
			kResponse.m_nAddAccountUnique = kPacket.m_nAddAccountUnique;
			if( kRequest.Session == null )
			{
				kResponse.m_nResult = ResultCode.NO_SESSION;
				return kResponse;
			}

			Account kAccount = kRequest.Session.Account;
			Account kOther = m_kState.FindAccount( kPacket.m_nAddAccountUnique );
			if( kOther == null || kOther == kAccount || kOther.NickName.Length == 0 )
				kResponse.m_nResult = NO_ACCOUNT;
			else if( kAccount.Friends.Contains( kOther.AccountUnique ) )
				kResponse.m_nResult = ALREADY_FRIEND;
			else if( kAccount.Friends.Count >= kAccount.MaxFriend )
				kResponse.m_nResult = FRIEND_FULL;
			else if( kAccount.Followers.Contains( kOther.AccountUnique ) )
			{
				if( kOther.Friends.Count >= kOther.MaxFriend )
				{
					kResponse.m_nResult = OTHER_FRIEND_FULL;
					return kResponse;
				}
				kAccount.Followers.Remove( kOther.AccountUnique );
				kOther.Followers.Remove( kAccount.AccountUnique );
				kAccount.Friends.Add( kOther.AccountUnique );
				kOther.Friends.Add( kAccount.AccountUnique );
				kAccount.DeletedFriends.Remove( kOther.AccountUnique );
				kOther.DeletedFriends.Remove( kAccount.AccountUnique );
				kResponse.m_nFriendStste = (byte)SocialTask.eSocialState.Friend;
				kResponse.m_nResult = ResultCode.SUCCESS;
			}
			else
			{
				if( false == kOther.Followers.Contains( kAccount.AccountUnique ) )
					kOther.Followers.Add( kAccount.AccountUnique );
				kResponse.m_nFriendStste = (byte)SocialTask.eSocialState.Request;
				kResponse.m_nResult = ResultCode.SUCCESS;
			}
			if( kOther != null )
				NetworkUtility.StringToChar( kOther.NickName, kResponse.m_szNickName );
			return kResponse;
		}

		// The friendship ends on both lists and counts against the deletes of the day.
		[DnRPC_Social( DnProtocol.eSubCommand_Social.FRIEND_REMOVE )]
		private object OnFriendRemove( GameRequest kRequest, DnReqSocialFriendRemove kPacket )
		{
			DnResSocialFriendRemove kResponse = new DnResSocialFriendRemove();
			kResponse.m_nRemoveAccountUnique = kPacket.m_nRemoveAccountUnique;
			if( kRequest.Session == null )
			{
				kResponse.m_nResult = ResultCode.NO_SESSION;
				return kResponse;
			}

			Account kAccount = kRequest.Session.Account;
			int nNow = ServerState.Now;
			if( nNow >= kAccount.FriendDeleteTime )
			{
				kAccount.FriendDeleteCount = 0;
				kAccount.FriendDeleteTime = ServerState.NextDayStart( nNow );
			}

			Account kOther = m_kState.FindAccount( kPacket.m_nRemoveAccountUnique );
			if( kOther == null || false == kAccount.Friends.Contains( kOther.AccountUnique ) )
				kResponse.m_nResult = NOT_FRIEND;
			else if( kAccount.FriendDeleteCount >= GameModifire.MAX_FRIEND_DELETE_COUNT )
				kResponse.m_nResult = NO_DELETE_LEFT;
			else
			{
				kAccount.Friends.Remove( kOther.AccountUnique );
				kOther.Friends.Remove( kAccount.AccountUnique );
				if( false == kAccount.DeletedFriends.Contains( kOther.AccountUnique ) )
					kAccount.DeletedFriends.Add( kOther.AccountUnique );
				++kAccount.FriendDeleteCount;
				kResponse.m_nResult = ResultCode.SUCCESS;
			}
			kResponse.m_nFriendDeleteCount = kAccount.FriendDeleteCount;
			kResponse.m_nFriendDeleteTime = kAccount.FriendDeleteTime;
			return kResponse;
		}

		[DnRPC_Social( DnProtocol.eSubCommand_Social.FRIEND_REQUEST_REMOVE )]
		private object OnFriendRequestRemove( GameRequest kRequest, DnReqSocialFriendRequestRemove kPacket )
		{
			DnResSocialFriendRequestRemove kResponse = new DnResSocialFriendRequestRemove();
			kResponse.m_nFriendAccountID = kPacket.m_nFriendAccountID;
			if( kRequest.Session == null )
			{
				kResponse.m_nResult = ResultCode.NO_SESSION;
				return kResponse;
			}

			kResponse.m_nResult = kRequest.Session.Account.Followers.Remove( kPacket.m_nFriendAccountID ) ? ResultCode.SUCCESS : NO_ACCOUNT;
			return kResponse;
		}

		[DnRPC_Social( DnProtocol.eSubCommand_Social.DELETE_FRIEND_LIST )]
		private object OnDeleteFriendList( GameRequest kRequest, DnReqSocialDeleteFriendList kPacket )
		{
			DnResSocialDeleteFriendList kResponse = new DnResSocialDeleteFriendList();
			if( kRequest.Session == null )
			{
				kResponse.m_nResult = ResultCode.NO_SESSION;
				return kResponse;
			}

			List<Account> listDeleted = _Accounts( kRequest.Session.Account.DeletedFriends );
			kResponse.m_nResult = ResultCode.SUCCESS;
			kResponse.m_nTotalCount = listDeleted.Count;
			kResponse.m_kInfoNet = _Page( listDeleted, kPacket.m_nRequestPage );
			return kResponse;
		}

		// The account of that nickname (any case); none found is an empty list.
		[DnRPC_Social( DnProtocol.eSubCommand_Social.SEARCH_FRIEND )]
		private object OnSearchFriend( GameRequest kRequest, DnReqSocialSearchFriend kPacket )
		{
			DnResSocialSearchFriend kResponse = new DnResSocialSearchFriend();
			if( kRequest.Session == null )
			{
				kResponse.m_nResult = ResultCode.NO_SESSION;
				return kResponse;
			}

			List<Account> listFound = new List<Account>();
			Account kFound = m_kState.FindAccountByNickName( NetworkUtility.CharToString( kPacket.m_szSearchNickName ).Trim() );
			if( kFound != null )
				listFound.Add( kFound );
			kResponse.m_nResult = ResultCode.SUCCESS;
			kResponse.m_nTotalCount = listFound.Count;
			kResponse.m_kInfos = _Page( listFound, kPacket.m_nRequestPage );
			return kResponse;
		}

		[DnRPC_Social( DnProtocol.eSubCommand_Social.FRIEND_RECOMMEND_LIST )]
		private object OnFriendRecommendList( GameRequest kRequest )
		{
			DnResSocialFriendRecommendList kResponse = new DnResSocialFriendRecommendList();
			if( kRequest.Session == null )
			{
				kResponse.m_nResult = ResultCode.NO_SESSION;
				return kResponse;
			}

			kResponse.m_nResult = ResultCode.SUCCESS;
			kResponse.m_kInfos = _Recommend( kRequest.Session.Account ).ToArray();
			return kResponse;
		}

		[DnRPC_Social( DnProtocol.eSubCommand_Social.GET_NICKNAME )]
		private object OnGetNickName( GameRequest kRequest, DnReqSocialGetNickName kPacket )
		{
			DnResSocialGetNickName kResponse = new DnResSocialGetNickName();
			kResponse.m_nRequestAccountUnique = kPacket.m_nRequestAccountUnique;
			Account kOther = m_kState.FindAccount( kPacket.m_nRequestAccountUnique );
			if( kRequest.Session == null )
				kResponse.m_nResult = ResultCode.NO_SESSION;
			else if( kOther == null )
				kResponse.m_nResult = NO_ACCOUNT;
			else
			{
				NetworkUtility.StringToChar( kOther.NickName, kResponse.m_szNickName );
				kResponse.m_nResult = ResultCode.SUCCESS;
			}
			return kResponse;
		}

		// The picture is kept as it came: a JPEG (its start and end marks) of a bounded size.
		[DnRPC_Social( DnProtocol.eSubCommand_Social.PROFILE_CHANGE )]
		private object OnProfileChange( GameRequest kRequest, DnReqSocialProfileChange kPacket )
		{
			DnResSocialProfileChange kResponse = new DnResSocialProfileChange();
			byte[] bytPicture = kPacket.m_bytPicture;
			if( kRequest.Session == null )
				kResponse.m_nResult = ResultCode.NO_SESSION;
			else if( bytPicture.Length < 4 || bytPicture.Length > m_kSettings.MaxProfilePictureBytes
				|| bytPicture[0] != 0xFF || bytPicture[1] != 0xD8 || bytPicture[bytPicture.Length - 2] != 0xFF || bytPicture[bytPicture.Length - 1] != 0xD9 )
				kResponse.m_nResult = NOT_A_PICTURE;
			else
			{
				kRequest.Session.Account.ProfilePicture = bytPicture;
				kResponse.m_nResult = ResultCode.SUCCESS;
			}
			return kResponse;
		}

		// The helpers of the gold tree of an account's village (the player's own for 0).
		[DnRPC_Social( DnProtocol.eSubCommand_Social.GOLD_TREE_INFO )]
		private object OnGoldTreeInfo( GameRequest kRequest, DnReqSocialGoldTreeInfo kPacket )
		{
			DnResSocialGoldTreeInfo kResponse = new DnResSocialGoldTreeInfo();
			if( kRequest.Session == null )
			{
				kResponse.m_nResult = ResultCode.NO_SESSION;
				return kResponse;
			}

			Account kOwner = kPacket.m_nRequestAccountUnique == 0 ? kRequest.Session.Account : m_kState.FindAccount( kPacket.m_nRequestAccountUnique );
			if( kOwner == null )
			{
				kResponse.m_nResult = NO_ACCOUNT;
				return kResponse;
			}
			kResponse.m_nResult = ResultCode.SUCCESS;
			kResponse.m_nVillageLevel = _VillageLevel( kOwner );
			kResponse.m_nHelper = kOwner.GoldTreeHelpers.ToArray();
			return kResponse;
		}

		/// <summary>
		/// A friend takes a free slot of the village owner's gold tree, once until it is reaped; the
		/// owner gets a letter from the helper that tells of it. The reply names the helper as that
		/// letter's sender and tells the helper's wallet.
		/// </summary>
		[DnRPC_Social( DnProtocol.eSubCommand_Social.GOLD_TREE_HELP )]
		private object OnGoldTreeHelp( GameRequest kRequest, DnReqSocialGoldTreeHelp kPacket )
		{
			DnResSocialGoldTreeHelp kResponse = new DnResSocialGoldTreeHelp();
			if( kRequest.Session == null )
			{
				kResponse.m_nResult = ResultCode.NO_SESSION;
				return kResponse;
			}

			Account kHelper = kRequest.Session.Account;
			Account kOwner = m_kState.FindAccount( kPacket.m_nVillageAccountUnique );
			if( kOwner == null || false == kOwner.Friends.Contains( kHelper.AccountUnique ) )
				kResponse.m_nResult = NOT_FRIEND;
			else if( kOwner.GoldTreeHelpers.Contains( kHelper.AccountUnique ) )
				kResponse.m_nResult = HELPED_ALREADY;
			else if( kOwner.GoldTreeHelpers.Count >= m_kSettings.GoldTreeSlotCount )
				kResponse.m_nResult = TREE_FULL;
			else
			{
				kOwner.GoldTreeHelpers.Add( kHelper.AccountUnique );
				PostMail kMail = new PostMail();
				kMail.PostType = (byte)DnPost.ePOST_TYPE.NORMAL;
				kMail.Category = kMail.PostType;
				kMail.SenderAccountUnique = kHelper.AccountUnique;
				kMail.SenderNickName = kHelper.NickName;
				kMail.Message = XMLString.MakeBeginUIString( GOLD_TREE_HELP_TEXT ) + XMLString.MakeAccount( kHelper.AccountUnique, kHelper.NickName ) + XMLString.MakeEndUIString();
				m_kState.SendMail( kOwner, kMail );
				kResponse.m_nResult = ResultCode.SUCCESS;
				kResponse.m_nSenderAccountUnique = kHelper.AccountUnique;
			}
			kResponse.m_nResultGold = kHelper.Gold;
			kResponse.m_nResultCash = kHelper.GameCash;
			return kResponse;
		}

		/// <summary>
		/// The owner reaps a tree whose every slot has a helper: the owner's gold grows, each helper
		/// gets a letter from the owner with its share, and the tree starts empty again. The reply
		/// names the owner as those letters' sender.
		/// </summary>
		[DnRPC_Social( DnProtocol.eSubCommand_Social.GOLD_TREE_TAKE )]
		private object OnGoldTreeTake( GameRequest kRequest )
		{
			DnResSocialGoldTreeTake kResponse = new DnResSocialGoldTreeTake();
			if( kRequest.Session == null )
			{
				kResponse.m_nResult = ResultCode.NO_SESSION;
				return kResponse;
			}

			Account kOwner = kRequest.Session.Account;
			if( kOwner.GoldTreeHelpers.Count < m_kSettings.GoldTreeSlotCount )
				kResponse.m_nResult = TREE_NOT_FULL;
			else
			{
				kOwner.Gold += m_kSettings.GoldTreeOwnReward;
				foreach( Account kHelper in _Accounts( kOwner.GoldTreeHelpers ) )
				{
					PostMail kMail = new PostMail();
					kMail.PostType = (byte)DnPost.ePOST_TYPE.NORMAL;
					kMail.Category = kMail.PostType;
					kMail.SenderAccountUnique = kOwner.AccountUnique;
					kMail.SenderNickName = kOwner.NickName;
					kMail.Message = XMLString.MakeBeginUIString( GOLD_TREE_SHARE_TEXT ) + XMLString.MakeAccount( kOwner.AccountUnique, kOwner.NickName ) + XMLString.MakeEndUIString();
					kMail.IncludeType = (byte)DnPost.eINCLUDE_TYPE.GOLD;
					kMail.Gold = m_kSettings.GoldTreeOtherReward;
					m_kState.SendMail( kHelper, kMail );
				}
				kOwner.GoldTreeHelpers.Clear();
				kResponse.m_nResult = ResultCode.SUCCESS;
				kResponse.m_nSenderAccountUnique = kOwner.AccountUnique;
			}
			kResponse.m_nResultGold = kOwner.Gold;
			return kResponse;
		}

		// An account as a friend list shows it: its team level, its current character, connected or not.
		public SocialInfoNet MakeSocialInfo( Account kAccount )
		{
			SocialInfoNet kInfo = new SocialInfoNet();
			kInfo.m_nAccountUnique = kAccount.AccountUnique;
			bool bOnline = m_kState.IsOnline( kAccount );
			kInfo.m_nState = bOnline ? STATE_ONLINE : STATE_OFFLINE;
			kInfo.m_nPartyTime = 0;
			kInfo.m_nConnectedTime = kAccount.LastLoginTime;
			kInfo.m_nTeamLevel = kAccount.TeamLevel;
			NetworkUtility.StringToChar( kAccount.NickName, kInfo.m_szNickName );

			Character kCharacter = kAccount.CurrentCharacter;
			if( kCharacter != null )
			{
				kInfo.m_CharacterClass = kCharacter.ClassID;
				kInfo.m_nCharUnique = kCharacter.CharacterUnique;
				kInfo.m_CharLevel = (byte)Math.Min( (int)kCharacter.Level, byte.MaxValue );
				kInfo.m_nCharacterPoint = kCharacter.Level;
				NetworkUtility.StringToChar( kCharacter.NickName, kInfo.m_szCharNickName );
			}
			return kInfo;
		}

		// The accounts of those uniques that still exist, in that order.
		private List<Account> _Accounts( List<long> listUniques )
		{
			List<Account> list = new List<Account>();
			foreach( long nUnique in listUniques )
			{
				Account kOther = m_kState.FindAccount( nUnique );
				if( kOther != null )
					list.Add( kOther );
			}
			return list;
		}

		// One page (from 1) of the accounts as a list shows them.
		private SocialInfoNet[] _Page( List<Account> listAccounts, int nPage )
		{
			int nPageSize = Math.Max( 1, m_kSettings.FriendPageSize );
			int nStart = Math.Min( ( Math.Max( 1, nPage ) - 1 ) * nPageSize, listAccounts.Count );
			int nCount = Math.Min( nPageSize, listAccounts.Count - nStart );
			return listAccounts.GetRange( nStart, nCount ).ConvertAll( a => MakeSocialInfo( a ) ).ToArray();
		}

		// Recommended: accounts with a nickname that are neither the account itself nor already
		// linked to it (friends, their requests and the account's own).
		private List<SocialInfoNet> _Recommend( Account kAccount )
		{
			List<SocialInfoNet> listRecommend = new List<SocialInfoNet>();
			foreach( Account kOther in m_kState.Accounts )
			{
				if( listRecommend.Count >= Math.Max( 1, m_kSettings.FriendPageSize ) )
					break;
				if( kOther == kAccount || string.IsNullOrEmpty( kOther.NickName ) || kAccount.Followers.Contains( kOther.AccountUnique )
					|| kAccount.Friends.Contains( kOther.AccountUnique ) || kOther.Followers.Contains( kAccount.AccountUnique ) )
					continue;
				listRecommend.Add( MakeSocialInfo( kOther ) );
			}
			return listRecommend;
		}

		// The level of a village: the highest of its structures' (0 without any).
		private static byte _VillageLevel( Account kAccount )
		{
			byte nLevel = 0;
			foreach( DnResVillageStructureInfo.StructureNet kStructure in kAccount.Village.Structures )
				nLevel = Math.Max( nLevel, kStructure.m_nLevel );
			return nLevel;
		}
	}
}
