// Stand-in for the game server's commands of a player's growth: the monster collection's rewards
// (Collection/MONSTER_REWARD). The rules come from the game's own tables, read from the client's
// Resources/Table files (GameTable). Each needs a session.
using System.Collections.Generic;

namespace GameServer
{
	public class GrowthCommands
	{
		private ServerState m_kState;

		public GrowthCommands( ServerState kState )
		{
			m_kState = kState;
		}

		/// <summary>
		/// The reward of a mastered level of the monster book: the level's gold, dragon stones and
		/// item. It is taken once, and only when the collection has reached the level's mastery;
		/// then the collection goes on to the monster's next level (its count from 0), whose buff
		/// is the one mastered (m_nMasteryBuffID). At the last level the reward stays taken.
		/// </summary>
		[DnRPC_Collection( DnProtocol.eSubCommand_Collection.MONSTER_REWARD )]
		private object OnMonsterReward( GameRequest kRequest, DnReqCollectionMonsterReward kPacket )
		{
			DnResCollectionMonsterReward kResponse = new DnResCollectionMonsterReward();
			if( kRequest.Session == null )
			{
				kResponse.m_nResult = ResultCode.NO_SESSION;
				return kResponse;
			}

			Account kAccount = kRequest.Session.Account;
			CollectionNet kCollection = kAccount.Collections.Find( c => c.m_nMonsterID == kPacket.m_nMonsterID );
			THmonsterbook kBook = GameTable.Get<THmonsterbook>( kPacket.m_nCollectionID );
			if( kCollection == null || kBook == null || kCollection.m_nCollectionID != kPacket.m_nCollectionID )
				kResponse.m_nResult = ResultCode.NOT_COLLECTED;
			else if( kCollection.m_bGetReward )
				kResponse.m_nResult = ResultCode.ALREADY_TAKEN;
			else if( kCollection.m_nCount < kBook._Mastery )
				kResponse.m_nResult = ResultCode.NOT_MASTERED;
			if( kResponse.m_nResult != 0 )
			{
				if( kCollection != null )
					kResponse.m_kCollectionNet.Set( kCollection );
				return kResponse;
			}

			kAccount.Gold += kBook._Gold;
			kAccount.GameCash += kBook._Cash;
			List<DnItemNet> listItems = new List<DnItemNet>();
			if( kBook._ItemID > 0 )
				listItems.Add( m_kState.AddItem( kAccount, kBook._ItemID, (short)System.Math.Max( 1, kBook._ItemAmount ) ) );

			THmonsterbook kNext = GameTable.Find<THmonsterbook>( b => b._MonsterID == kBook._MonsterID && b._Level == kBook._Level + 1 );
			kCollection.m_nMasteryBuffID = (short)kBook.TableID;
			if( kNext != null )
			{
				kCollection.m_nCollectionID = (short)kNext.TableID;
				kCollection.m_nCount = 0;
			}
			else
				kCollection.m_bGetReward = true;

			kResponse.m_nResult = ResultCode.SUCCESS;
			kResponse.m_nAddGold = kBook._Gold;
			kResponse.m_nAddCash = kBook._Cash;
			kResponse.m_nResultGold = kAccount.Gold;
			kResponse.m_nResultChargeCash = kAccount.ChargeCash;
			kResponse.m_nResultGameCash = kAccount.GameCash;
			kResponse.m_kResultItems = listItems.ToArray();
			kResponse.m_kCollectionNet.Set( kCollection );
			return kResponse;
		}
	}
}
