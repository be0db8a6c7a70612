// Stand-in for the game server's Village commands that entering a village sends: the structures
// (STRUCTURE_INFO), the worker NPCs (WORKER_NPC_INFO) and their work (WORK_STATUS) of the village
// of the account named, the player's own or another's (a visit). Each needs a session; an account
// that does not exist has no village (NO_VILLAGE).
namespace GameServer
{
	public class VillageCommands
	{
		private ServerState m_kState;

		public VillageCommands( ServerState kState )
		{
			m_kState = kState;
		}

		[DnRPC_Village( DnProtocol.eSubCommand_Village.STRUCTURE_INFO )]
		private object OnStructureInfo( GameRequest kRequest, DnReqVillageStructureInfo kPacket )
		{
			DnResVillageStructureInfo kResponse = new DnResVillageStructureInfo();
			Account kOwner;
			kResponse.m_nResult = _FindVillageOwner( kRequest, kPacket.m_nAccountUnique, out kOwner );
			if( kOwner != null )
				kResponse.m_kStructureNet = kOwner.Village.Structures.ToArray();
			return kResponse;
		}

		[DnRPC_Village( DnProtocol.eSubCommand_Village.WORKER_NPC_INFO )]
		private object OnWorkerNpcInfo( GameRequest kRequest, DnReqVillageWorkerNpcInfo kPacket )
		{
			DnResVillageWorkerNpcInfo kResponse = new DnResVillageWorkerNpcInfo();
			Account kOwner;
			kResponse.m_nResult = _FindVillageOwner( kRequest, kPacket.m_nAccountUnique, out kOwner );
			if( kOwner != null )
				kResponse.m_kWorkerNpc = kOwner.Village.Workers.ToArray();
			return kResponse;
		}

		// The work going on, and the work that has ended and not been taken in (its end time is past).
		[DnRPC_Village( DnProtocol.eSubCommand_Village.WORK_STATUS )]
		private object OnWorkStatus( GameRequest kRequest, DnReqVillageWorkStatus kPacket )
		{
			DnResVillageWorkStatus kResponse = new DnResVillageWorkStatus();
			Account kOwner;
			kResponse.m_nResult = _FindVillageOwner( kRequest, kPacket.m_nAccountUnique, out kOwner );
			if( kOwner != null )
				kResponse.m_nWorkStatus = kOwner.Village.Works.ToArray();
			return kResponse;
		}

		// The account whose village is asked for, and the result: null without a session or when
		// no account has that unique.
		private int _FindVillageOwner( GameRequest kRequest, long nAccountUnique, out Account kOwner )
		{
			kOwner = null;
			if( kRequest.Session == null )
				return ResultCode.NO_SESSION;

			kOwner = m_kState.FindAccount( nAccountUnique );
			return kOwner != null ? ResultCode.SUCCESS : ResultCode.NO_VILLAGE;
		}
	}
}
