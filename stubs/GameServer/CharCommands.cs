// Stand-in for the game server's Character commands: a character's information (CHAR_INFO, any
// account's), the current character (CHANGE_CURRENT_CHAR), a new character (SECOND_CREATE_CHAR),
// deleting one (DELETE), and the altar of the dragon's progress (ALTAR_INFO). Each needs a session.
namespace GameServer
{
	public class CharCommands
	{
		private ServerState m_kState;
		private ServerSettings m_kSettings;

		public CharCommands( ServerState kState )
		{
			m_kState = kState;
			m_kSettings = kState.Settings;
		}

		/// <summary>
		/// The reply is the character itself (DnActorBaseNet), which has no result code: a request
		/// without a session, or for a character that does not exist or is not the named account's
		/// (m_nAccountUnique 0 names none), gets the header alone. Character 0 of a named account
		/// (a ranking's row) is its character that the rankings show.
		/// </summary>
		[DnRPC_Char( DnProtocol.eSubCommand_Char.CHAR_INFO )]
		private object OnCharInfo( GameRequest kRequest, DnReqCharInfo kPacket )
		{
			if( kRequest.Session == null )
				return null;

			Account kOwner = kPacket.m_nCharacterUnique == 0 ? m_kState.FindAccount( kPacket.m_nAccountUnique ) : null;
			Character kCharacter = kOwner != null ? PvpCommands.RankedCharacter( kOwner ) : m_kState.FindCharacter( kPacket.m_nCharacterUnique, out kOwner );
			if( kCharacter == null )
				return null;
			if( kPacket.m_nAccountUnique != 0 && kPacket.m_nAccountUnique != kOwner.AccountUnique )
				return null;

			return MakeActorBaseNet( kOwner, kCharacter );
		}

		[DnRPC_Char( DnProtocol.eSubCommand_Char.CHANGE_CURRENT_CHAR )]
		private object OnChangeCurrentChar( GameRequest kRequest, DnReqCharChangeCurrentChar kPacket )
		{
			DnResCharChangeCurrentChar kResponse = new DnResCharChangeCurrentChar();
			if( kRequest.Session == null )
			{
				kResponse.m_nResult = ResultCode.NO_SESSION;
				return kResponse;
			}

			Account kAccount = kRequest.Session.Account;
			if( kAccount.FindCharacter( kPacket.m_nChangeCharacterUnique ) == null )
			{
				kResponse.m_nResult = ResultCode.NO_CHARACTER;
				kResponse.m_nCharacterUnique = kAccount.CurrentCharacterUnique;
				return kResponse;
			}

			kAccount.CurrentCharacterUnique = kPacket.m_nChangeCharacterUnique;
			kResponse.m_nResult = ResultCode.SUCCESS;
			kResponse.m_nCharacterUnique = kAccount.CurrentCharacterUnique;
			return kResponse;
		}

		/// <summary>
		/// A new character of a class that can be created, in the first free slot; it becomes the
		/// current one. With m_bNeedHighestLevel it starts at the level of the account's highest
		/// character. m_nResultCash is the account's cash (charge and game) after it.
		/// </summary>
		[DnRPC_Char( DnProtocol.eSubCommand_Char.SECOND_CREATE_CHAR )]
		private object OnSecondCreateChar( GameRequest kRequest, DnReqCharSecondCreateChar kPacket )
		{
			DnResCharSecondCreateChar kResponse = new DnResCharSecondCreateChar();
			if( kRequest.Session == null )
			{
				kResponse.m_nResult = ResultCode.NO_SESSION;
				return kResponse;
			}

			Account kAccount = kRequest.Session.Account;
			kResponse.m_nResultCash = kAccount.ChargeCash + kAccount.GameCash;
			if( kPacket.m_bytClass < m_kSettings.MinCharacterClass || kPacket.m_bytClass > m_kSettings.MaxCharacterClass )
			{
				kResponse.m_nResult = ResultCode.BAD_CLASS;
				return kResponse;
			}
			if( kAccount.FreeSlot() < 0 )
			{
				kResponse.m_nResult = ResultCode.NO_FREE_SLOT;
				return kResponse;
			}

			short nLevel = 1;
			if( kPacket.m_bNeedHighestLevel )
			{
				foreach( Character kOther in kAccount.Characters )
				{
					if( kOther.Level > nLevel )
						nLevel = kOther.Level;
				}
			}

			Character kCharacter = m_kState.CreateCharacter( kAccount, kPacket.m_bytClass, nLevel );
			kCharacter.HairColor = kPacket.m_uHairColor;
			kCharacter.EyeColor = kPacket.m_uEyeColor;
			kCharacter.BodyColor = kPacket.m_uBodyColor;
			kAccount.CurrentCharacterUnique = kCharacter.CharacterUnique;

			kResponse.m_nResult = ResultCode.SUCCESS;
			kResponse.m_nPhase = 0;
			kResponse.m_nCharacterUnique = kCharacter.CharacterUnique;
			return kResponse;
		}

		// Deletes one of the account's characters (the last one too).
		[DnRPC_Char( DnProtocol.eSubCommand_Char.DELETE )]
		private object OnDelete( GameRequest kRequest, DnReqCharDelete kPacket )
		{
			DnResCharDelete kResponse = new DnResCharDelete();
			kResponse.m_nCharacterUnique = kPacket.m_nCharacterUnique;
			if( kRequest.Session == null )
			{
				kResponse.m_nResult = ResultCode.NO_SESSION;
				return kResponse;
			}

			Account kAccount = kRequest.Session.Account;
			if( kAccount.FindCharacter( kPacket.m_nCharacterUnique ) == null )
			{
				kResponse.m_nResult = ResultCode.NO_CHARACTER;
				return kResponse;
			}

			m_kState.DeleteCharacter( kAccount, kPacket.m_nCharacterUnique );
			kResponse.m_nResult = ResultCode.SUCCESS;
			return kResponse;
		}

		[DnRPC_Char( DnProtocol.eSubCommand_Char.ALTAR_INFO )]
		private object OnAltarInfo( GameRequest kRequest )
		{
			DnResCharAltarInfo kResponse = new DnResCharAltarInfo();
			if( kRequest.Session == null )
			{
				kResponse.m_nResult = ResultCode.NO_SESSION;
				return kResponse;
			}

			kResponse.m_nResult = ResultCode.SUCCESS;
			kResponse.m_nCurrentStage = kRequest.Session.Account.AltarStage;
			kResponse.m_nCharacterFindCount = kRequest.Session.Account.AltarFindCount;
			return kResponse;
		}

		// The character as CHAR_INFO sends it: with its account's nickname and the items it wears.
		public static DnActorBaseNet MakeActorBaseNet( Account kOwner, Character kCharacter )
		{
			DnActorBaseNet kActor = new DnActorBaseNet();
			kActor.CharacterUnique = kCharacter.CharacterUnique;
			kActor.ClassID = kCharacter.ClassID;
			kActor.Level = kCharacter.Level;
			kActor.EXP = kCharacter.Exp;
			NetworkUtility.StringToChar( kOwner.NickName, kActor.m_szAccountNickname );
			kActor.m_kItemNets = kCharacter.Equipment.ToArray();
			kActor.m_kSkillNets = kCharacter.Skills.ToArray();
			kActor.m_nCardDeck = (long[])kCharacter.CardDeck.Clone();
			kActor.m_kRuneNets = kCharacter.Runes;
			return kActor;
		}
	}
}
