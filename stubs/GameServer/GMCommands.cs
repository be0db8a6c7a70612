// Stand-in for the game server's GM commands (GO_Command). The commands it knows, with the GO level
// each needs and the help of its values (Commands), go to the client when its game-server socket
// logs in (System/GOCOMMAND_LIST). A command runs for an account whose GO level (Account.GOLevel: a
// test's, or the setting GMAccountIDs) reaches the command's: its values (DnReqGOCommand.m_szParam,
// separated by ';' in the order of the help) are what it sets: the gold, the cash, the stars, the
// keys, the tickets (the PvP count), the team level, the current character's level or experience,
// or a new item (ItemID;Count;Seed;Enchant;Socket, all but the first optional). The reply is
// DnResGOCommand with the result.
using System;

namespace GameServer
{
	public class GMCommands
	{
		public const int NO_GO_LEVEL = -700;	// the account's GO level is below the command's

		private const byte GM_LEVEL = (byte)GOCommand.E_COMMANDER_LEVEL.GM_COMMANDER;

		public static readonly GOCommand[] Commands =
		{
			_Command( DnProtocol.eSubCommand_GO_Command.MONEY, "Gold" ),
			_Command( DnProtocol.eSubCommand_GO_Command.CASH, "Cash" ),
			_Command( DnProtocol.eSubCommand_GO_Command.MAKE_ITEM, "ItemID;Count;Seed;Enchant;Socket" ),
			_Command( DnProtocol.eSubCommand_GO_Command.LEVEL_UP, "Level" ),
			_Command( DnProtocol.eSubCommand_GO_Command.EXP, "Exp" ),
			_Command( DnProtocol.eSubCommand_GO_Command.TEAMLEVEL, "TeamLevel" ),
			_Command( DnProtocol.eSubCommand_GO_Command.KEY, "Key" ),
			_Command( DnProtocol.eSubCommand_GO_Command.STAR, "Star" ),
			_Command( DnProtocol.eSubCommand_GO_Command.TICKET, "Ticket" ),
		};

		private ServerState m_kState;

		public GMCommands( ServerState kState )
		{
			m_kState = kState;
		}

		// The System/GOCOMMAND_LIST packet of the commands.
		public static byte[] MakeCommandList()
		{
			DnResSystemGOCommandList kList = new DnResSystemGOCommandList();
			kList.m_kGOCommandNets = Array.ConvertAll( Commands, c => c.GetGOCommandNet() );
			return CommandTable.MakePacket( (byte)DnProtocol.eMainCommand.System, (byte)DnProtocol.eSubCommand_System.GOCOMMAND_LIST, kList );
		}

		[DnRPC_GOCommand( DnProtocol.eSubCommand_GO_Command.MONEY )]
		private object OnMoney( GameRequest kRequest, DnReqGOCommand kPacket )
		{
			return _Run( kRequest, kPacket, 0, long.MaxValue, ( a, v ) => a.Gold = v );
		}

		[DnRPC_GOCommand( DnProtocol.eSubCommand_GO_Command.CASH )]
		private object OnCash( GameRequest kRequest, DnReqGOCommand kPacket )
		{
			return _Run( kRequest, kPacket, 0, int.MaxValue, ( a, v ) => a.GameCash = (int)v );
		}

		[DnRPC_GOCommand( DnProtocol.eSubCommand_GO_Command.STAR )]
		private object OnStar( GameRequest kRequest, DnReqGOCommand kPacket )
		{
			return _Run( kRequest, kPacket, 0, short.MaxValue, ( a, v ) => a.Star = (short)v );
		}

		[DnRPC_GOCommand( DnProtocol.eSubCommand_GO_Command.KEY )]
		private object OnKey( GameRequest kRequest, DnReqGOCommand kPacket )
		{
			return _Run( kRequest, kPacket, 0, short.MaxValue, ( a, v ) => a.TimeCounts.Find( c => c.m_nType == (byte)eTIME_COUNT.KEY ).m_nCurrentCount = (short)v );
		}

		[DnRPC_GOCommand( DnProtocol.eSubCommand_GO_Command.TICKET )]
		private object OnTicket( GameRequest kRequest, DnReqGOCommand kPacket )
		{
			return _Run( kRequest, kPacket, 0, short.MaxValue, ( a, v ) => a.TimeCounts.Find( c => c.m_nType == (byte)eTIME_COUNT.PVP ).m_nCurrentCount = (short)v );
		}

		[DnRPC_GOCommand( DnProtocol.eSubCommand_GO_Command.TEAMLEVEL )]
		private object OnTeamLevel( GameRequest kRequest, DnReqGOCommand kPacket )
		{
			return _Run( kRequest, kPacket, 1, short.MaxValue, ( a, v ) => a.TeamLevel = (short)v );
		}

		// The current character's level and experience (an account in the village has one); a level
		// goes no higher than its class's last "playerlevel" row.
		[DnRPC_GOCommand( DnProtocol.eSubCommand_GO_Command.LEVEL_UP )]
		private object OnLevelUp( GameRequest kRequest, DnReqGOCommand kPacket )
		{
			return _Run( kRequest, kPacket, ( a, n ) =>
			{
				if( n.Length != 1 || !_In( n, 0, 1, RunCommands.LevelOf( a.CurrentCharacter.ClassID, int.MaxValue ) ) )
					return false;
				a.CurrentCharacter.Level = (short)n[0];
				return true;
			} );
		}

		[DnRPC_GOCommand( DnProtocol.eSubCommand_GO_Command.EXP )]
		private object OnExp( GameRequest kRequest, DnReqGOCommand kPacket )
		{
			return _Run( kRequest, kPacket, 0, int.MaxValue, ( a, v ) => a.CurrentCharacter.Exp = (int)v );
		}

		[DnRPC_GOCommand( DnProtocol.eSubCommand_GO_Command.MAKE_ITEM )]
		private object OnMakeItem( GameRequest kRequest, DnReqGOCommand kPacket )
		{
			return _Run( kRequest, kPacket, ( a, n ) =>
			{
				if( !_In( n, 0, 1, int.MaxValue ) || ( n.Length > 1 && !_In( n, 1, 1, short.MaxValue ) ) || ( n.Length > 2 && !_In( n, 2, int.MinValue, int.MaxValue ) )
					|| ( n.Length > 3 && !_In( n, 3, 0, byte.MaxValue ) ) || ( n.Length > 4 && !_In( n, 4, 0, byte.MaxValue ) ) )
					return false;

				DnItemNet kItem = m_kState.AddItem( a, (int)n[0], n.Length > 1 ? (short)n[1] : (short)1 );
				if( n.Length > 2 )
					kItem.Seed = (int)n[2];
				if( n.Length > 3 )
					kItem.Enchant = (byte)n[3];
				if( n.Length > 4 )
					kItem.SocketCount = (byte)n[4];
				return true;
			} );
		}

		/// <summary>
		/// The reply to a command: no session, a GO level below the command's, values that are not
		/// numbers or that fnApply refuses (it changes nothing then) are told by the result.
		/// </summary>
		private static DnResGOCommand _Run( GameRequest kRequest, DnReqGOCommand kPacket, Func<Account, long[], bool> fnApply )
		{
			DnResGOCommand kResponse = new DnResGOCommand();
			GOCommand kCommand = Array.Find( Commands, c => c.PacketCommand == kRequest.SubCommand );
			if( kRequest.Session == null )
				kResponse.m_nResult = ResultCode.NO_SESSION;
			else if( false == kCommand.CanCommanderLevel( kRequest.Session.Account.GOLevel ) )
				kResponse.m_nResult = NO_GO_LEVEL;
			else
			{
				string[] szValues = NetworkUtility.CharToString( kPacket.m_szParam ).Split( ';' );
				long[] nValues = new long[szValues.Length];
				bool bNumbers = true;
				for( int i = 0; i < szValues.Length; ++i )
					bNumbers &= long.TryParse( szValues[i].Trim(), out nValues[i] );
				kResponse.m_nResult = ( bNumbers && fnApply( kRequest.Session.Account, nValues ) ) ? ResultCode.SUCCESS : ResultCode.BAD_REQUEST;
			}
			return kResponse;
		}

		// A command of one value within [nMin, nMax], which fnSet sets.
		private static DnResGOCommand _Run( GameRequest kRequest, DnReqGOCommand kPacket, long nMin, long nMax, Action<Account, long> fnSet )
		{
			return _Run( kRequest, kPacket, ( a, n ) =>
			{
				if( n.Length != 1 || !_In( n, 0, nMin, nMax ) )
					return false;
				fnSet( a, n[0] );
				return true;
			} );
		}

		// Whether the value at nIndex is there and within [nMin, nMax].
		private static bool _In( long[] nValues, int nIndex, long nMin, long nMax )
		{
			return nIndex < nValues.Length && nValues[nIndex] >= nMin && nValues[nIndex] <= nMax;
		}

		private static GOCommand _Command( DnProtocol.eSubCommand_GO_Command eCommand, string strParamHelp )
		{
			return new GOCommand( eCommand.ToString(), (byte)eCommand, GM_LEVEL, strParamHelp );
		}
	}
}
