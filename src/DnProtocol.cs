using System;

/// <summary>
/// The numbers of the protocol: a packet names its handler by a main command (one byte, the
/// "MainCmd" of a web request and the third byte of a PacketHeader) and a sub command of that main
/// command (one byte, "SubCmd" and the fourth byte). The client and the server stand-in share this
/// class, so both sides number alike.
///
/// Every number is written out. A name that is needed later is added with a number of its own after
/// the last one of its enum; a number once given is never changed or given again.
/// NONE (0) of a main command is the catch-all: DnNetMsgOperator.InvokeBoth hands every packet of
/// that main command to its NONE handler as well.
/// </summary>
public static class DnProtocol
{
	// The largest packet, header included, that a socket or a web request carries.
	public const int PACKET_MAXSIZE = 32000;

	public enum eMainCommand : byte
	{
		Packet_Relay	= 1,
		System			= 2,
		Login			= 3,
		Character		= 4,
		GameServer		= 5,
		Item			= 6,
		Village			= 7,
		GO_Command		= 8,
		Social			= 9,
		Search			= 10,
		Exchange		= 11,
		Collection		= 12,
		Event			= 13,
		DragonRoad		= 14,
		Test			= 15,
		Security		= 16,
	}

	// The result that every reply carries in m_nResult when the request went through.
	public enum eResult
	{
		SUCCESS = 2147483547,
	}

	// Whose net message operator a relayed packet goes to (RelayInfo.m_nRelayOption).
	public enum eOption_PacketRelay : byte
	{
		ACTOR		= 0,
		PROP		= 1,
		STRUCTURE	= 2,
		TRIGGER		= 3,
		TROOP		= 4,
		DUNGEON		= 5,
	}

	public enum eSubCommand_Packet_Relay : byte
	{
	}

	public enum eSubCommand_System : byte
	{
		DUNGEON_RESULT		= 1,
		POST_SEND			= 2,
		POST_NEW_COUNT		= 3,
		GOCOMMAND_LIST		= 4,
		AUTO_COMBAT			= 5,
		VIP_GRADE_UP		= 6,
		DUNGEON_RESULT_ITEM	= 18,	// ClearResultBoxUI sends this number as it stands
		INVENTORY_UPGRADE	= 19,
		POST_READ				= 20,
		POST_GET_ITEM			= 21,
		POST_DELETE				= 22,
		TIME_COUNT_UPDATE		= 23,
		READ_ACHIEVEMENT		= 24,
		ACHIEVEMENT_COMPLETE	= 25,
		WEALTH_EXCHANGE_2		= 26,
		CASH_BUY				= 27,
		MAKE_DUNGEON			= 28,
		ENTER_DUNGEON			= 29,
		DUNGEON_CLEAR_INFO		= 30,
		DUNGEON_THEME_ITEM		= 31,
		DUNGEON_IMMEDIATE_CLEAR	= 32,
		RESULT_ACHIEVEMENT_ONE	= 38,
		MAKE_ACHIEVEMENT		= 33,
		WEALTH_EXCHANGE			= 39,
		DUNGEON_REVIVE			= 44,
	}

	public enum eSubCommand_Login : byte
	{
		LOGIN				= 1,
		CREATE_ACCOUNT		= 2,
		CREATE_NICKNAME		= 3,
		ACCOUNT_CHECK		= 4,
		AUTH				= 5,
		LOGOUT				= 6,
		StillAlive			= 7,
		FORE_GROUND			= 8,
		BACK_GROUND			= 9,
		GS_LOGIN			= 10,
		LOGIN_CHINA			= 11,
		TUTORIAL			= 12,
		TUTORIAL_ADD		= 13,
	}

	public enum eSubCommand_Char : byte
	{
		CHAR_INFO			= 1,
		CHANGE_CURRENT_CHAR	= 2,
		DELETE				= 3,
		CHANGE_COLOR		= 4,
		ALTAR_INFO			= 5,
		SECOND_CREATE_CHAR	= 6,
		EQUIP_AVATAR		= 7,
		CHANGE_SHOW_AVATAR	= 8,
		CHECK_STAR_COUNT	= 9,
		ALTAR_ENTER			= 10,
		ALTAR_RESET_STAGE	= 11,
		ALTAR_AUTO_MATCH	= 12,
		ALTAR_SELECT_CHAR	= 13,
		ALTAR_RESULT		= 14,
		PVP_ADD_CHAR		= 15,
		PVP_RESULT			= 16,
		UNSEAL_AVATAR_LIST	= 17,
		UNSEAL_AVATAR		= 18,
		DISARMAMENT_AVATAR	= 19,
		UPGRADE_AVATAR		= 20,
		ADD_SKILL			= 21,
		ATTACH_SKILL		= 22,
		EQUIP_CARD			= 23,
		PVP_TAG_MATCH		= 24,	// no payload: a rival team for the tag team (DnResCharPvpTagMatch)
		PVP_AUTO_MATCH		= 25,	// no payload: a rival for the current character (DnResCharPvpAutoMatch)
		PVP_SYNC_POINT		= 26,	// DnReqPvpTagMatchSyncPoint: an account's PvP points and win streak
		PVP_LOG				= 27,	// DnReqCharPvpLog: a page of the character's PvP matches
	}

	public enum eSubCommand_GameServer : byte
	{
		NONE				= 0,
		CHAT				= 1,
		WHISPER				= 2,
		SEND_WHISPER		= 3,
		MOVE_CHAT_CHANNEL	= 4,
		CHAT_BLOCK			= 5,
	}

	public enum eSubCommand_Item : byte
	{
		GET_INVENTORY					= 1,
		UPGRADE							= 2,
		UPGRADE_2						= 3,
		ENCHANT_ITEM_2					= 4,
		RANDOMBOX_ITEM					= 5,
		RANDOM_ITEM_STORE				= 6,
		RESET_TREASURE_BOX				= 7,
		RESET_PARTY_COST_EXEMPTION_CNT	= 8,
		VIP_REWARD_ITEM					= 9,
		VIP_TEST						= 10,
		CRAFT_BREAK_UP_ITEM				= 11,
		CRAFT_MAKE_UP_ITEM				= 12,
		CHANGE_ITEM						= 13,
		SELL_ITEM						= 14,
		OPEN_SOCKET						= 15,
		ADD_GEM							= 16,
		MIX_GEM							= 17,
		IS_CRAFT_ITEM					= 18,
		GACHA							= 19,
		GACHA_RENEW						= 20,
		RANDOM_ITEM_STORE_RENEW			= 21,
		ITEM_STORE_BUY					= 22,
		DELETE_ITEM						= 23,
		DUNGEON_USE_ITEM				= 24,
		ENCHANT_ITEM					= 25,	// the older enchant by an enchant stone (EnchantUI)
		REMOVE_GEM						= 26,
		RETURN_GEM						= 27,
		MAKE_RUNE						= 28,
		CHANGE_RUNE						= 29,
		OPEN_RUNE_SLOT					= 30,
	}

	public enum eSubCommand_Village : byte
	{
		STRUCTURE_INFO		= 1,
		WORKER_NPC_INFO		= 2,
		WORK_STATUS			= 3,
		ADD_WORKER_NPC		= 4,
		REMOVE_WORKER_NPC	= 5,
		GROW				= 6,	// a worker grows an element on a nourish (DnNourishBase.RequestGrow)
		HARVEST				= 7,	// what a nourish has grown comes into the inventory
		BUY_DECO			= 8,	// the decorations and paint tried on a house are bought (CashTask)
	}

	// The GM commands: GOCommandManager names each command after its member here.
	public enum eSubCommand_GO_Command : byte
	{
		NONE			= 0,
		MONEY			= 1,
		CASH			= 2,
		MAKE_ITEM		= 3,
		LEVEL_UP		= 4,
		KEY				= 5,
		STAR			= 6,
		EXP				= 7,
		TEAMLEVEL		= 8,
		TICKET			= 9,
		NEST			= 10,
		ALTAR_DRAGON	= 11,
		RAID			= 12,
		ACHIEVEMENT		= 13,
	}

	public enum eSubCommand_Social : byte
	{
		FRIEND_REGISTRATION	= 1,
		FRIEND_LIST				= 2,
		FRIEND_ADD				= 3,
		FRIEND_REMOVE			= 4,
		FRIEND_REQUEST_REMOVE	= 5,
		SEARCH_FRIEND			= 6,
		FRIEND_RECOMMEND_LIST	= 7,
		DELETE_FRIEND_LIST		= 8,
		ACTION_LOG				= 9,
		GET_NICKNAME			= 10,
		PROFILE_CHANGE			= 11,
		GOLD_TREE_INFO			= 12,
		GOLD_TREE_TAKE			= 13,
		GOLD_TREE_HELP			= 14,
	}

	public enum eSubCommand_Search : byte
	{
		SEARCH_ITEM_LIST		= 1,
		SEARCH					= 2,
		RANKING_LIST			= 3,
	}

	public enum eSubCommand_Exchange : byte
	{
		REGISTER		= 1,
		SEARCH			= 2,
		REGISTER_LIST	= 3,
		BUY				= 4,
		REGISTER_CANCEL	= 5,
	}

	public enum eSubCommand_Collection : byte
	{
		MONSTER			= 1,
		MONSTER_REWARD	= 2,
	}

	public enum eSubCommand_Event : byte
	{
		EVENT_SHOP_INFO	= 1,
		ATTENDANCE_INFO			= 2,
		EVENT_SHOP_BUY	= 3,
	}

	public enum eSubCommand_DragonRoad : byte
	{
		START			= 1,
		END				= 2,
		RESET			= 3,
		RANDOM_REWARD	= 4,
	}

	public enum eSubCommand_Test : byte
	{
	}

	public enum eSubCommand_Security : byte
	{
	}

	/// <summary>
	/// The command as a person reads it, "Login/LOGIN"; a number without a name stays a number.
	/// </summary>
	public static string ToCmdString( byte nMainCommand, byte nSubCommand )
	{
		Type subType = null;
		switch( (eMainCommand)nMainCommand )
		{
		case eMainCommand.Packet_Relay:	subType = typeof(eSubCommand_Packet_Relay);	break;
		case eMainCommand.System:		subType = typeof(eSubCommand_System);		break;
		case eMainCommand.Login:		subType = typeof(eSubCommand_Login);		break;
		case eMainCommand.Character:	subType = typeof(eSubCommand_Char);			break;
		case eMainCommand.GameServer:	subType = typeof(eSubCommand_GameServer);	break;
		case eMainCommand.Item:			subType = typeof(eSubCommand_Item);			break;
		case eMainCommand.Village:		subType = typeof(eSubCommand_Village);		break;
		case eMainCommand.GO_Command:	subType = typeof(eSubCommand_GO_Command);	break;
		case eMainCommand.Social:		subType = typeof(eSubCommand_Social);		break;
		case eMainCommand.Search:		subType = typeof(eSubCommand_Search);		break;
		case eMainCommand.Exchange:		subType = typeof(eSubCommand_Exchange);		break;
		case eMainCommand.Collection:	subType = typeof(eSubCommand_Collection);	break;
		case eMainCommand.Event:		subType = typeof(eSubCommand_Event);		break;
		case eMainCommand.DragonRoad:	subType = typeof(eSubCommand_DragonRoad);	break;
		case eMainCommand.Test:			subType = typeof(eSubCommand_Test);			break;
		case eMainCommand.Security:		subType = typeof(eSubCommand_Security);		break;
		}

		string strMain = Enum.IsDefined( typeof(eMainCommand), nMainCommand ) ? ((eMainCommand)nMainCommand).ToString() : nMainCommand.ToString();
		string strSub = null;
		if( subType != null )
			strSub = Enum.GetName( subType, nSubCommand );
		if( strSub == null )
			strSub = nSubCommand.ToString();

		return string.Format( "{0}/{1}", strMain, strSub );
	}
}
