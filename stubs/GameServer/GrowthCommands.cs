// Stand-in for the game server's commands of a player's growth: the monster collection's rewards
// (Collection/MONSTER_REWARD), a character's skills and their slots (Char/ADD_SKILL, ATTACH_SKILL)
// and its skill card deck (Char/EQUIP_CARD).
// The rules come from the game's own tables, read from the client's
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
	
		// The character's skill as it is now: kept, or one of its class's first ones; null when it
		// has not learnt it.
		private static DnSkillNet SkillOf( Character kCharacter, int nSkillID )
		{
			DnSkillNet kNet = kCharacter.Skills.Find( s => s.m_nSkillID == nSkillID );
			if( kNet != null )
				return kNet;

			THbasicskill kBasic = GameTable.Find<THbasicskill>( b => b._ClassID == kCharacter.ClassID && b._SkillID == nSkillID );
			if( kBasic == null )
				return null;
			kNet = new DnSkillNet();
			kNet.m_nSkillID = nSkillID;
			kNet.m_nLevel = (short)System.Math.Max( 1, kBasic._SkillLevel );
			return kNet;
		}

		/// <summary>
		/// Learns a skill of the character's class, or raises it a level (m_bReset: back to level
		/// 1). The level must have its row, the character the level's level and the skill it needs;
		/// the level's gold and item (the stack named, m_nNeedItemSerialID) are paid.
		/// </summary>
		[DnRPC_Char( DnProtocol.eSubCommand_Char.ADD_SKILL )]
		private object OnAddSkill( GameRequest kRequest, DnReqCharAddSkill kPacket )
		{
			DnResCharAddSkill kResponse = new DnResCharAddSkill();
			kResponse.m_nCharacterUnique = kPacket.m_nCharacterUnique;
			if( kRequest.Session == null )
			{
				kResponse.m_nResult = ResultCode.NO_SESSION;
				return kResponse;
			}

			Account kAccount = kRequest.Session.Account;
			kResponse.m_nResultGold = kAccount.Gold;
			Character kCharacter = kAccount.FindCharacter( kPacket.m_nCharacterUnique );
			THskill kSkill = GameTable.Get<THskill>( kPacket.m_nSkillID );
			if( kCharacter == null || kSkill == null || kSkill._NeedJobClass != kCharacter.ClassID )
			{
				kResponse.m_nResult = ResultCode.NO_CHARACTER;
				return kResponse;
			}

			DnSkillNet kNet = SkillOf( kCharacter, kPacket.m_nSkillID );
			int nLevel = kNet == null || kPacket.m_bReset ? 1 : kNet.m_nLevel + 1;
			THskilllevel kLevel = GameTable.Find<THskilllevel>( l => l._SkillID == kPacket.m_nSkillID && l._SkillLevel == nLevel );
			DnSkillNet kNeed = kLevel != null && kLevel._NeedSkillID > 0 ? SkillOf( kCharacter, kLevel._NeedSkillID ) : null;
			if( kLevel == null || kCharacter.Level < kLevel._LevelLimit || ( kLevel._NeedSkillID > 0 && ( kNeed == null || kNeed.m_nLevel < kLevel._NeedSkillLevel ) ) )
			{
				kResponse.m_nResult = ResultCode.LEVEL_LIMIT;
				return kResponse;
			}

			DnItemNet kItem = kLevel._NeedItemID > 0 ? kAccount.Inventory.Find( i => i.SerialID == kPacket.m_nNeedItemSerialID && i.ItemID == kLevel._NeedItemID ) : null;
			if( kAccount.Gold < kLevel._NeedGold || ( kLevel._NeedItemID > 0 && ( kItem == null || kItem.Count < kLevel._NeedItemAmount ) ) )
			{
				kResponse.m_nResult = ResultCode.NOT_ENOUGH_GOLD;
				return kResponse;
			}

			kAccount.Gold -= kLevel._NeedGold;
			if( kItem != null )
			{
				kItem.Count -= (short)kLevel._NeedItemAmount;
				if( kItem.Count <= 0 )
					kAccount.Inventory.Remove( kItem );
				DnItemNetDelete kUsed = new DnItemNetDelete();
				kUsed.SerialID = kItem.SerialID;
				kUsed.Count = kItem.Count;
				kResponse.m_kUseItems = new DnItemNetDelete[] { kUsed };
			}
			if( !kCharacter.Skills.Contains( kNet ) )
			{
				kNet = new DnSkillNet();
				kNet.m_nSkillID = kPacket.m_nSkillID;
				kCharacter.Skills.Add( kNet );
			}
			kNet.m_nLevel = (short)nLevel;

			kResponse.m_nResult = ResultCode.SUCCESS;
			kResponse.m_nResultGold = kAccount.Gold;
			kResponse.m_kSkill = kNet;
			return kResponse;
		}

		/// <summary>
		/// Puts a skill the character has learnt in a slot that its level has opened
		/// (SkillTreeTask's limits); the skill that was there, and the slot the skill was in, are
		/// left empty of it.
		/// </summary>
		[DnRPC_Char( DnProtocol.eSubCommand_Char.ATTACH_SKILL )]
		private object OnAttachSkill( GameRequest kRequest, DnReqCharAttachSkill kPacket )
		{
			DnResCharAttachSkill kResponse = new DnResCharAttachSkill();
			kResponse.m_nCharacterUnique = kPacket.m_nCharacterUnique;
			kResponse.m_nSkillID = kPacket.m_nSkillID;
			kResponse.m_nSlotIndex = kPacket.m_nSlotIndex;
			if( kRequest.Session == null )
			{
				kResponse.m_nResult = ResultCode.NO_SESSION;
				return kResponse;
			}

			Character kCharacter = kRequest.Session.Account.FindCharacter( kPacket.m_nCharacterUnique );
			DnSkillNet kNet = kCharacter != null ? SkillOf( kCharacter, kPacket.m_nSkillID ) : null;
			if( kNet == null )
			{
				kResponse.m_nResult = ResultCode.NOT_COLLECTED;
				return kResponse;
			}
			if( kPacket.m_nSlotIndex >= MASkillUser.SLOT_COUNT || kCharacter.Level < SkillTreeTask.GetLevelLimit( kPacket.m_nSlotIndex ) )
			{
				kResponse.m_nResult = ResultCode.SLOT_LOCKED;
				return kResponse;
			}

			foreach( DnSkillNet kOther in kCharacter.Skills )
			{
				if( kOther.m_nSlotIndex == kPacket.m_nSlotIndex )
					kOther.m_nSlotIndex = -1;
			}
			if( !kCharacter.Skills.Contains( kNet ) )
				kCharacter.Skills.Add( kNet );
			kNet.m_nSlotIndex = (sbyte)kPacket.m_nSlotIndex;

			kResponse.m_nResult = ResultCode.SUCCESS;
			return kResponse;
		}
	
		/// <summary>
		/// Puts a skill card of the inventory in a slot of the character's deck, or takes it out
		/// (m_nSlot -1). A slot takes cards of its kind (three slots each: active, passive,
		/// exploration), of the character's class or of none, whose skill level the character has;
		/// the card leaves the slot it was in, and a card of the same skill group leaves the deck.
		/// </summary>
		[DnRPC_Char( DnProtocol.eSubCommand_Char.EQUIP_CARD )]
		private object OnEquipCard( GameRequest kRequest, DnReqCharEquipCard kPacket )
		{
			DnResCharEquipCard kResponse = new DnResCharEquipCard();
			kResponse.m_nCharacterUnique = kPacket.m_nCharacterUnique;
			kResponse.m_nCardUniqueID = kPacket.m_nCardUniqueID;
			kResponse.m_nSlot = kPacket.m_nSlot;
			if( kRequest.Session == null )
			{
				kResponse.m_nResult = ResultCode.NO_SESSION;
				return kResponse;
			}

			Account kAccount = kRequest.Session.Account;
			Character kCharacter = kAccount.FindCharacter( kPacket.m_nCharacterUnique );
			DnItemNet kItem = kAccount.Inventory.Find( i => i.SerialID == kPacket.m_nCardUniqueID );
			THskillcard kCard = kItem != null ? GameTable.Get<THskillcard>( kItem.ItemID ) : null;
			THskill kSkill = kCard != null ? GameTable.Get<THskill>( kCard._SkillID ) : null;
			if( kCharacter == null || kSkill == null )
			{
				kResponse.m_nResult = ResultCode.NOT_COLLECTED;
				return kResponse;
			}
			kResponse.m_nDeck = (long[])kCharacter.CardDeck.Clone();

			int nSlot = kPacket.m_nSlot;
			if( nSlot >= kCharacter.CardDeck.Length || ( nSlot >= 0 && kCard._Type != nSlot / 3 + 1 ) )
			{
				kResponse.m_nResult = ResultCode.SLOT_LOCKED;
				return kResponse;
			}
			int nCardLevel = System.Math.Max( 1, (int)kItem.Enchant );
			THskilllevel kLevel = GameTable.Find<THskilllevel>( l => l._SkillID == kSkill.TableID && l._SkillLevel == nCardLevel );
			if( nSlot >= 0 && ( ( kSkill._NeedJobClass != 0 && kSkill._NeedJobClass != kCharacter.ClassID ) || ( kLevel != null && kLevel._LevelLimit > kCharacter.Level ) ) )
			{
				kResponse.m_nResult = ResultCode.LEVEL_LIMIT;
				return kResponse;
			}

			for( int i = 0; i < kCharacter.CardDeck.Length; ++i )
			{
				DnItemNet kOther = kAccount.Inventory.Find( it => it.SerialID == kCharacter.CardDeck[i] );
				THskillcard kOtherCard = kOther != null ? GameTable.Get<THskillcard>( kOther.ItemID ) : null;
				THskill kOtherSkill = kOtherCard != null ? GameTable.Get<THskill>( kOtherCard._SkillID ) : null;
				if( kCharacter.CardDeck[i] == kItem.SerialID || ( nSlot >= 0 && kOtherSkill != null && kOtherSkill._SkillGroupID == kSkill._SkillGroupID ) )
					kCharacter.CardDeck[i] = 0;
			}
			if( nSlot >= 0 )
				kCharacter.CardDeck[nSlot] = kItem.SerialID;

			kResponse.m_nResult = ResultCode.SUCCESS;
			kResponse.m_nDeck = (long[])kCharacter.CardDeck.Clone();
			return kResponse;
		}
	}
}
