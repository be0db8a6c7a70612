using System.Collections.Generic;
using Xunit;

/// <summary>
/// The rules the jobs rest on where no job's test meets them: a packet too short for its handler,
/// and a string id the string file does not hold.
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
	public void Strings_AMissingIdShowsItself()
	{
		GameHost host = GameSession.Host;
		UIStringMng strings = Singleton<UIStringMng>.Instance;

		Assert.Equal( "[987654]", strings.GetString( 987654 ) );
	}
}
