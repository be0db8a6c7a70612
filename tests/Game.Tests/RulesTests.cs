using System;
using System.Collections.Generic;
using Xunit;

/// <summary>
/// The rules the jobs rest on: the packet format and its dispatch, the tables and strings, the
/// named events, and the account's characters.
/// </summary>
public class RulesTests
{
	// A packet owner whose handlers record what reached them.
	class Receiver : IDnNetMsg
	{
		public DnNetMsgOperator NetMsgOperator { get; private set; }
		public List<string> Calls = new List<string>();

		public Receiver()
		{
			NetMsgOperator = new DnNetMsgOperator( this );
		}

		[DnRPC_GOCommand( DnProtocol.eSubCommand_GO_Command.MONEY )]
		private void OnMoney( DnResSystemPostSend kPacket )
		{
			Calls.Add( "MONEY " + kPacket.m_nResult );
		}

		[DnRPC_GOCommand( DnProtocol.eSubCommand_GO_Command.NONE )]
		private void OnAny( PacketHelper kPacketHelper )
		{
			Calls.Add( "NONE " + kPacketHelper.SubCommand );
		}
	}

	static PacketHelper Packet( byte main, byte sub, params object[] body )
	{
		byte[] payload = Singleton<PmPacketConverter>.Instance.PacketToBytes( body );
		PacketHeader header = new PacketHeader( PacketHeader.CalcSize( payload.Length ), main, sub );
		byte[] head = Singleton<PmPacketConverter>.Instance.PacketToBytes( header );
		byte[] bytes = new byte[head.Length + payload.Length];
		head.CopyTo( bytes, 0 );
		payload.CopyTo( bytes, head.Length );
		PacketHelper helper = new PacketHelper();
		helper.ReSet( bytes, 0, new PacketHeader( bytes, 0 ) );
		return helper;
	}

	[Fact]
	public void Packets_RoundTrip_WithSizedHeaderAndCountedArrays()
	{
		DnResLoginLogin login = new DnResLoginLogin( 7 );
		login.m_nAccountUnique = 123456789012L;
		login.m_nCharacterUnique[2] = 55;
		NetworkUtility.StringToChar( "Hero", login.m_kCharNick[2].m_szCharNickName );
		login.m_kTimeCounts = new TimeCount[] { new TimeCount() };
		login.m_kTimeCounts[0].m_nMaxCount = 9;

		PacketHelper helper = Packet( 3, 1, login );
		Assert.Equal( helper.m_bytDatas.Length, helper.m_packetHeader.m_nSize );
		DnResLoginLogin back = helper.GetPacket<DnResLoginLogin>();

		Assert.Equal( 7, back.m_nResult );
		Assert.Equal( 123456789012L, back.m_nAccountUnique );
		Assert.Equal( 55, back.m_nCharacterUnique[2] );
		Assert.Equal( "Hero", NetworkUtility.CharToString( back.m_kCharNick[2].m_szCharNickName ) );
		Assert.Equal( 9, back.m_kTimeCounts[0].m_nMaxCount );
		Assert.Equal( 17, back.m_bytSessionKey.Length );
	}

	[Fact]
	public void Dispatch_ReachesTheExactHandlerThenTheCatchAll_AndSkipsAShortPacket()
	{
		Receiver receiver = new Receiver();
		DnResSystemPostSend money = new DnResSystemPostSend();
		money.m_nResult = 42;

		receiver.NetMsgOperator.InvokeBoth( Packet( (byte)DnProtocol.eMainCommand.GO_Command, (byte)DnProtocol.eSubCommand_GO_Command.MONEY, money ) );
		Assert.Equal( new[] { "MONEY 42", "NONE " + (byte)DnProtocol.eSubCommand_GO_Command.MONEY }, receiver.Calls );

		// A header without the body the handler reads: that handler is skipped, the catch-all runs.
		receiver.Calls.Clear();
		receiver.NetMsgOperator.InvokeBoth( Packet( (byte)DnProtocol.eMainCommand.GO_Command, (byte)DnProtocol.eSubCommand_GO_Command.MONEY ) );
		Assert.Equal( new[] { "NONE " + (byte)DnProtocol.eSubCommand_GO_Command.MONEY }, receiver.Calls );
	}

	[Fact]
	public void Tables_AreFoundByAnyCase_AndRowsByIdOrColumn()
	{
		GameHost host = GameSession.Host;
		DnTableMng tables = Singleton<DnTableMng>.Instance;

		Assert.NotNull( tables.GetTable( "PROHIBITEDWORD" ) );
		Assert.Null( tables.GetTable( "no-such-table" ) );
		Assert.Equal( 500, tables.GetItem<THvip>( 2 )._VipPoint );
		Assert.Equal( "MessageBox", ( tables.GetTable( "ui" ).Value2Item( "name", "MessageBox" ) as THui ).name );

		int grade = -1;
		DnVipSystem.GetVipGrade( 600, ref grade );
		Assert.Equal( 2, grade );
		DnVipSystem.GetVipGrade( 99, ref grade );
		Assert.Equal( 0, grade );
	}

	[Fact]
	public void Strings_FillTheirValues_AndAMissingIdShowsItself()
	{
		GameHost host = GameSession.Host;
		UIStringMng strings = Singleton<UIStringMng>.Instance;

		Assert.Equal( "Could not reach the server. (Login/AUTH)", strings.GetStringFormat( 12080, "Login/AUTH" ) );
		Assert.Equal( "[987654]", strings.GetString( 987654 ) );
	}

	[Fact]
	public void Messenger_KeepsOneSignatureAnEvent_AndFindsItsListeners()
	{
		int calls = 0;
		Callback<int> add = v => calls += v;
		EtMessenger<int>.AddListener( "rules.test", add );
		try
		{
			Assert.Throws<ArgumentException>( () => EtMessenger<string>.AddListener( "rules.test", s => { } ) );
			Assert.True( EtMessenger<int>.Contains( "rules.test", add ) );
			EtMessenger<int>.Broadcast( "rules.test", 3 );
			Assert.Equal( 3, calls );
		}
		finally
		{
			EtMessenger<int>.RemoveListener( "rules.test", add );
		}
		Assert.False( EtMessenger.Contains( "rules.test" ) );
	}

	[Fact]
	public void Characters_CountBySlot_AndNumberFromOne()
	{
		GameHost host = GameSession.Host;
		PlayerTask player = new PlayerTask();
		try
		{
			player.Initialize();
			player.SetCharacterUniques( new long[] { 0, 11, 0, 12, 0 }, NetworkUtility.CreateArray<DnCharNick>( 5 ), new int[5] );
			Assert.Equal( 2, player.CreateCharacterCount );
			Assert.False( player.IsMyCharacterLoadAll );
			Assert.Equal( new List<long> { 11, 12 }, player.charList );

			DnActorBaseNet second = new DnActorBaseNet();
			second.CharacterUnique = 12;
			player.listCharacters.Add( second );
			Assert.Equal( 1, player.GetCharIndex( 12 ) );
			Assert.Equal( 0, player.GetCharIndex( 11 ) );

			player.DeleteCharacterUnique( 12 );
			Assert.Equal( 1, player.CreateCharacterCount );
			Assert.False( player.IsMyCharacter( 12 ) );
		}
		finally
		{
			Task<PlayerTask>.Instance = Singleton<TaskManager>.Instance.GetTask<PlayerTask>();
		}
	}
}
