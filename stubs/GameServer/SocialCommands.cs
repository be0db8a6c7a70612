// Stand-in for the game server's Social commands: the accounts that have asked to be the player's
// friend (FRIEND_REGISTRATION, by page), each with its current character and whether it is
// connected. Needs a session.
using System;
using System.Collections.Generic;

namespace GameServer
{
	public class SocialCommands
	{
		// SocialInfoNet.m_nState
		private const byte STATE_OFFLINE = 0;
		private const byte STATE_ONLINE = 1;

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

			// Recommended: accounts with a nickname that are neither the account itself nor already
			// linked to it.
			List<SocialInfoNet> listRecommend = new List<SocialInfoNet>();
			foreach( Account kOther in m_kState.Accounts )
			{
				if( listRecommend.Count >= nPageSize )
					break;
				if( kOther == kAccount || string.IsNullOrEmpty( kOther.NickName ) || kAccount.Followers.Contains( kOther.AccountUnique ) )
					continue;
				listRecommend.Add( MakeSocialInfo( kOther ) );
			}

			kResponse.m_nResult = ResultCode.SUCCESS;
			kResponse.m_nTotalCount = listFollowers.Count;
			kResponse.m_kRequestFriendList = listRequests.ToArray();
			kResponse.m_kRecommandFriendList = listRecommend.ToArray();
			return kResponse;
		}

		// An account as a friend list shows it: its team level, its current character, connected or not.
		public SocialInfoNet MakeSocialInfo( Account kAccount )
		{
			SocialInfoNet kInfo = new SocialInfoNet();
			kInfo.m_nAccountUnique = kAccount.AccountUnique;
			Session kSession = m_kState.FindSessionOf( kAccount );
			bool bOnline = m_kState.IsOnline( kAccount );
			kInfo.m_nState = bOnline ? STATE_ONLINE : STATE_OFFLINE;
			kInfo.m_nPartyTime = 0;
			kInfo.m_nConnectedTime = bOnline ? kSession.LoginTime : 0;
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
	}
}
