// Stand-in for the game server's command dispatch. A command is a method of a command class marked
// with the game's own DnRPC_* attribute of its main and sub command (as the client marks its
// handlers); its first parameter is the GameRequest and the others are read in order from the
// payload through PmPacketConverter, as DnNetMsgOperator reads a reply on the client. What it
// returns is the body of the reply (a packet object, an object[] of them, or null for none), and
// the reply is [PacketHeader(size, main, sub)][body] with the request's main and sub. A command that
// no method answers, and a payload that does not read as the method's parameters, get a reply of
// the header alone.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace GameServer
{
	public class CommandTable
	{
		private class Command
		{
			public object		m_kOwner;
			public MethodInfo	m_kMethod;
			public Type[]		m_kPacketTypes;
		}

		private Dictionary<int, Command> m_dicCommands = new Dictionary<int, Command>();

		public Action<string> Log;

		// Adds every method of kOwner that carries a DnRPC_* attribute.
		public void Add( object kOwner )
		{
			const BindingFlags FLAGS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			foreach( MethodInfo kMethod in kOwner.GetType().GetMethods( FLAGS ) )
			{
				foreach( DnRPCAttribute kAttribute in kMethod.GetCustomAttributes( typeof(DnRPCAttribute), false ) )
				{
					ParameterInfo[] kParams = kMethod.GetParameters();
					if( kParams.Length == 0 || kParams[0].ParameterType != typeof(GameRequest) )
						throw new InvalidOperationException( string.Format( "{0}.{1}: a command takes the GameRequest first", kOwner.GetType().Name, kMethod.Name ) );

					Command kCommand = new Command();
					kCommand.m_kOwner = kOwner;
					kCommand.m_kMethod = kMethod;
					kCommand.m_kPacketTypes = new Type[kParams.Length - 1];
					for( int i = 1; i < kParams.Length; ++i )
						kCommand.m_kPacketTypes[i - 1] = kParams[i].ParameterType;

					int nKey = _MakeKey( kAttribute.MainCommand, kAttribute.SubCommand );
					if( m_dicCommands.ContainsKey( nKey ) )
						throw new InvalidOperationException( "two commands answer " + DnProtocol.ToCmdString( kAttribute.MainCommand, kAttribute.SubCommand ) );
					m_dicCommands.Add( nKey, kCommand );
				}
			}
		}

		public bool Handles( byte nMainCommand, byte nSubCommand )
		{
			return m_dicCommands.ContainsKey( _MakeKey( nMainCommand, nSubCommand ) );
		}

		// The reply packet to the request.
		public byte[] Dispatch( GameRequest kRequest, string strFrom )
		{
			Command kCommand;
			if( false == m_dicCommands.TryGetValue( _MakeKey( kRequest.MainCommand, kRequest.SubCommand ), out kCommand ) )
			{
				_Log( string.Format( "[{0}] {1} : not handled, header only", strFrom, kRequest.CmdString ) );
				return MakePacket( kRequest.MainCommand, kRequest.SubCommand );
			}

			object[] objParams;
			try
			{
				objParams = _ReadParams( kCommand, kRequest );
			}
			catch( Exception e )
			{
				_Log( string.Format( "[{0}] {1} : the payload ({2} bytes) does not read as {3}, header only ({4})", strFrom, kRequest.CmdString,
					kRequest.Payload.Length, kCommand.m_kMethod.Name, e.GetType().Name ) );
				return MakePacket( kRequest.MainCommand, kRequest.SubCommand );
			}

			object objReply;
			try
			{
				objReply = kCommand.m_kMethod.Invoke( kCommand.m_kOwner, objParams );
			}
			catch( TargetInvocationException e )
			{
				if( e.InnerException is FormatException )
				{
					// A payload that a command reads for itself (GameRequest.Read) and that is short.
					_Log( string.Format( "[{0}] {1} : bad request, header only ({2})", strFrom, kRequest.CmdString, e.InnerException.Message ) );
					return MakePacket( kRequest.MainCommand, kRequest.SubCommand );
				}
				_Log( string.Format( "[{0}] {1} : the command failed, header only: {2}", strFrom, kRequest.CmdString, e.InnerException ) );
				return MakePacket( kRequest.MainCommand, kRequest.SubCommand );
			}

			object[] objBody;
			if( objReply == null )
				objBody = new object[0];
			else if( objReply is object[] )
				objBody = (object[])objReply;
			else
				objBody = new object[] { objReply };

			byte[] bytReply = MakePacket( kRequest.MainCommand, kRequest.SubCommand, objBody );
			_Log( string.Format( "[{0}] {1} : {2}", strFrom, kRequest.CmdString, _Describe( objBody, bytReply ) ) );
			return bytReply;
		}

		/// <summary>
		/// One packet: the header (its size counts the header) and the body objects one after another,
		/// both written by the game's converter. A body too large for a packet is left out.
		/// </summary>
		public static byte[] MakePacket( byte nMainCommand, byte nSubCommand, params object[] objBody )
		{
			byte[] bytBody = ( objBody == null || objBody.Length == 0 ) ? new byte[0] : Singleton<PmPacketConverter>.Instance.PacketToBytes( objBody );
			if( PacketHeader.CalcSize( 0 ) + bytBody.Length > DnProtocol.PACKET_MAXSIZE )
				bytBody = new byte[0];

			PacketHeader kHeader = new PacketHeader( PacketHeader.CalcSize( bytBody.Length ), nMainCommand, nSubCommand );
			byte[] bytHeader = Singleton<PmPacketConverter>.Instance.PacketToBytes( kHeader );

			byte[] bytPacket = new byte[bytHeader.Length + bytBody.Length];
			Buffer.BlockCopy( bytHeader, 0, bytPacket, 0, bytHeader.Length );
			Buffer.BlockCopy( bytBody, 0, bytPacket, bytHeader.Length, bytBody.Length );
			return bytPacket;
		}

		// The packet parameters of the command, read from the payload as the client's operator reads
		// a reply: through a PacketHelper over [header][payload].
		private static object[] _ReadParams( Command kCommand, GameRequest kRequest )
		{
			object[] objParams = new object[kCommand.m_kPacketTypes.Length + 1];
			objParams[0] = kRequest;
			if( kCommand.m_kPacketTypes.Length == 0 )
				return objParams;

			int nHeaderSize = PacketHeader.CalcSize( 0 );
			byte[] bytPacket = new byte[nHeaderSize + kRequest.Payload.Length];
			Buffer.BlockCopy( kRequest.Payload, 0, bytPacket, nHeaderSize, kRequest.Payload.Length );
			PacketHeader kHeader = new PacketHeader( (short)Math.Min( bytPacket.Length, short.MaxValue ), kRequest.MainCommand, kRequest.SubCommand );

			PacketHelper kHelper = new PacketHelper();
			kHelper.ReSet( bytPacket, 0, kHeader );
			object[] objPackets = Singleton<PmPacketConverter>.Instance.BytesToPacket( kCommand.m_kPacketTypes, kHelper );
			if( kHelper.m_nStartIndex > bytPacket.Length )
				throw new ArgumentException( "read past the payload" );

			Array.Copy( objPackets, 0, objParams, 1, objPackets.Length );
			return objParams;
		}

		private static string _Describe( object[] objBody, byte[] bytReply )
		{
			if( objBody.Length == 0 )
				return string.Format( "header only ({0} bytes)", bytReply.Length );

			FieldInfo kResult = objBody[0].GetType().GetField( "m_nResult" );
			if( kResult != null && kResult.FieldType == typeof(int) )
				return string.Format( "{0} result {1} ({2} bytes)", objBody[0].GetType().Name, kResult.GetValue( objBody[0] ), bytReply.Length );
			return string.Format( "{0} ({1} bytes)", objBody[0].GetType().Name, bytReply.Length );
		}

		private void _Log( string strLine )
		{
			if( Log != null )
				Log( strLine );
		}

		private static int _MakeKey( byte nMainCommand, byte nSubCommand )
		{
			return ( nMainCommand << 8 ) | nSubCommand;
		}
	}
}
