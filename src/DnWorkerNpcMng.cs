using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The worker NPCs of the village shown: the server's worker info of the village account
/// (WorkerNpcNet), each made into an NPC actor of its "npc" row (DnNpc), and what each of them
/// works at. The farm panel lists them (npcList) and counts them against how many the houses of
/// the village may employ (nWorkerNpcMaxCount, the "houseexp" _UseNPC of their levels).
/// VillageTask fills it from the Village replies.
/// </summary>
public class DnWorkerNpcMng
{
	/// <summary>
	/// One worker.
	/// </summary>
	public class workerNpcInfo
	{
		// The account whose village the worker works in.
		public long accountUniqueID;
		// How the worker came (WorkerNpcNet.eBORN_TYPE): 1 is a system worker, 2 a bought one.
		public byte bornType;
		public DnNpc npc;
	}

	public List<workerNpcInfo> npcList = new List<workerNpcInfo>();

	// The bought and the system workers of the village, as the farm panel last counted them.
	public int nCurrWorkerNpcCount = 0;
	public int SystemWorkerNpcCount { get; set; }

	// How many workers the houses of the village may employ.
	public int nWorkerNpcMaxCount = 0;

	private DnWorkerNpcMng()
	{
	}

	/// <summary>
	/// Asks the server to employ a worker with a worker item of the inventory, standing at x, y of
	/// the village ground.
	/// </summary>
	public void RequestAddNpc( long nUseItemSerialID, float x, float y )
	{
		DnReqVillageAddWorkerNpc kPacket = new DnReqVillageAddWorkerNpc();
		kPacket.m_nUseItemSerialID = nUseItemSerialID;
		kPacket.x = x;
		kPacket.y = y;
		Singleton<PmNetworkManager>.Instance.SendWebPacketVillage( DnProtocol.eSubCommand_Village.ADD_WORKER_NPC, kPacket );
	}

	// Asks the server to dismiss a worker.
	public void RequestRemoveNpc( long nWorkerNpcUnique )
	{
		DnReqVillageRemoveWorkerNpc kPacket = new DnReqVillageRemoveWorkerNpc();
		kPacket.m_nWorkerNpcUnique = nWorkerNpcUnique;
		Singleton<PmNetworkManager>.Instance.SendWebPacketVillage( DnProtocol.eSubCommand_Village.REMOVE_WORKER_NPC, kPacket );
	}

	public workerNpcInfo Find( long nWorkerNpcUnique )
	{
		return npcList.Find( info => info.npc != null && info.npc.UniqueID == nWorkerNpcUnique );
	}

	/// <summary>
	/// The workers of a village, in place of those held.
	/// </summary>
	public void SetWorkerNpcs( long nAccountUnique, WorkerNpcNet[] kWorkers )
	{
		Clear();
		foreach( WorkerNpcNet kNet in kWorkers )
		{
			if( kNet == null )
				continue;
			AddWorkerNpc( nAccountUnique, kNet.m_nWorkerNpcUnique, kNet.m_nWorkerNpcClassID, kNet.m_nBornType, Vector3.zero );
		}
	}

	/// <summary>
	/// Makes the NPC actor of a worker (its "npc" row names the actor and the name) and lists it.
	/// </summary>
	public workerNpcInfo AddWorkerNpc( long nAccountUnique, long nWorkerNpcUnique, int nClassID, byte nBornType, Vector3 vPos )
	{
		RemoveWorkerNpc( nWorkerNpcUnique );

		THnpc thNpc = Singleton<DnTableMng>.Instance.GetItem<THnpc>( nClassID, false );
		DnNpc npc = DnActor.Create<DnNpc, DnNpcState>( thNpc != null ? thNpc._ActorTableID : 0, EtActionBase.USE_ELENEMT.Village );
		npc.State.ClassID = nClassID;
		if( thNpc != null )
			npc.State.Name = Singleton<UIStringMng>.Instance.GetString( thNpc._Name );
		npc.UniqueID = nWorkerNpcUnique;
		npc.transform.position = vPos;

		workerNpcInfo info = new workerNpcInfo();
		info.accountUniqueID = nAccountUnique;
		info.bornType = nBornType;
		info.npc = npc;
		npcList.Add( info );
		return info;
	}

	public void RemoveWorkerNpc( long nWorkerNpcUnique )
	{
		workerNpcInfo info = Find( nWorkerNpcUnique );
		if( info == null )
			return;

		npcList.Remove( info );
		if( info.npc != null )
			Object.Destroy( info.npc.gameObject );
	}

	/// <summary>
	/// Puts a worker to work on an element, or back to idle (Grow_Element.NONE).
	/// </summary>
	public void SetWork( long nWorkerNpcUnique, Grow_Element kElement )
	{
		workerNpcInfo info = Find( nWorkerNpcUnique );
		if( info == null )
			return;

		DnNpcState npcState = info.npc.State as DnNpcState;
		if( npcState == null )
			return;

		bool bWork = kElement != null && kElement != Grow_Element.NONE;
		npcState.npcState = bWork ? DnNpcState.NpcState.Working : DnNpcState.NpcState.Idle;
		npcState.SubordinationElement = bWork ? kElement : null;
		npcState.SubordinationNourishClassID = bWork ? kElement.ElementID : 0;
	}

	public void Clear()
	{
		foreach( workerNpcInfo info in npcList )
		{
			if( info.npc != null )
				Object.Destroy( info.npc.gameObject );
		}
		npcList.Clear();
		nCurrWorkerNpcCount = 0;
		SystemWorkerNpcCount = 0;
	}
}
