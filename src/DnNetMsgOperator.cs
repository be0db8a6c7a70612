using System;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// Hands a packet to the methods of its owner that are marked with a DnRPC_* attribute for the
/// packet's main and sub command. The methods may be private; those of base classes count too.
/// A handler's parameters are read in order from the packet's read cursor through
/// PmPacketConverter.BytesToPacket: a PacketHelper parameter gets the packet itself, any other
/// parameter is read from the bytes and moves the cursor on.
///
/// The sub command NONE (0) of a main command is its catch-all: InvokeBoth hands the packet to the
/// handlers of its own sub command and then to the NONE handlers of its main command. Invoke hands
/// it to the handlers of its own sub command only. Each handler reads from where the cursor stood
/// when the operator was called. A handler that fails, or whose parameters the packet does not
/// hold, is logged as an error and skipped.
/// </summary>
public class DnNetMsgOperator
{
	private const byte SUB_COMMAND_NONE = 0;

	private class Handler
	{
		public MethodInfo	m_kMethod;
		public Type[]		m_kParamTypes;
	}

	private object m_kOwner;
	private Dictionary<int, List<Handler>> m_dicHandlers = new Dictionary<int, List<Handler>>();

	public DnNetMsgOperator( object kOwner )
	{
		m_kOwner = kOwner;

		const BindingFlags FLAGS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		for( Type type = kOwner.GetType(); type != null && type != typeof(object); type = type.BaseType )
		{
			foreach( MethodInfo kMethod in type.GetMethods( FLAGS ) )
			{
				foreach( DnRPCAttribute kAttribute in kMethod.GetCustomAttributes( typeof(DnRPCAttribute), false ) )
				{
					Handler kHandler = new Handler();
					kHandler.m_kMethod = kMethod;
					ParameterInfo[] kParams = kMethod.GetParameters();
					kHandler.m_kParamTypes = new Type[kParams.Length];
					for( int i = 0; i < kParams.Length; ++i )
						kHandler.m_kParamTypes[i] = kParams[i].ParameterType;

					int nKey = _MakeKey( kAttribute.MainCommand, kAttribute.SubCommand );
					List<Handler> lstHandler;
					if( false == m_dicHandlers.TryGetValue( nKey, out lstHandler ) )
					{
						lstHandler = new List<Handler>();
						m_dicHandlers.Add( nKey, lstHandler );
					}
					lstHandler.Add( kHandler );
				}
			}
		}
	}

	public void Invoke( PacketHelper kPacketHelper )
	{
		PacketHeader kHeader = kPacketHelper.m_packetHeader;
		_Invoke( _MakeKey( kHeader.m_nMainCommand, kHeader.m_nSubCommand ), kPacketHelper, kPacketHelper.m_nStartIndex );
	}

	public void InvokeBoth( PacketHelper kPacketHelper )
	{
		PacketHeader kHeader = kPacketHelper.m_packetHeader;
		int nReadStart = kPacketHelper.m_nStartIndex;

		_Invoke( _MakeKey( kHeader.m_nMainCommand, kHeader.m_nSubCommand ), kPacketHelper, nReadStart );
		if( kHeader.m_nSubCommand != SUB_COMMAND_NONE )
			_Invoke( _MakeKey( kHeader.m_nMainCommand, SUB_COMMAND_NONE ), kPacketHelper, nReadStart );
	}

	private void _Invoke( int nKey, PacketHelper kPacketHelper, int nReadStart )
	{
		List<Handler> lstHandler;
		if( false == m_dicHandlers.TryGetValue( nKey, out lstHandler ) )
			return;

		foreach( Handler kHandler in lstHandler )
		{
			kPacketHelper.m_nStartIndex = nReadStart;
			try
			{
				object[] objParams = Singleton<PmPacketConverter>.Instance.BytesToPacket( kHandler.m_kParamTypes, kPacketHelper );
				kHandler.m_kMethod.Invoke( m_kOwner, objParams );
			}
			catch( Exception e )
			{
				// A packet that does not read as the handler's parameters, or a handler that fails,
				// is logged; the other handlers and the packets after it still go out.
				Exception kCause = ( e is TargetInvocationException && e.InnerException != null ) ? e.InnerException : e;
				PacketHeader kHeader = kPacketHelper.m_packetHeader;
				Debug.LogError( string.Format( "DnNetMsgOperator : {0}.{1} failed on {2} : {3}", m_kOwner.GetType().Name, kHandler.m_kMethod.Name,
					DnProtocol.ToCmdString( kHeader.m_nMainCommand, kHeader.m_nSubCommand ), kCause ) );
			}
		}
	}

	private static int _MakeKey( byte nMainCommand, byte nSubCommand )
	{
		return ( nMainCommand << 8 ) | nSubCommand;
	}
}
