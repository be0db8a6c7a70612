// Stand-in for an account's village as the game server keeps it: its structures (the houses of the
// "house" table and the nourish fields and mines of the "nourish" table, each with its unique
// number, level, deco parts and paints), the worker NPCs it employs, and the work they do (which
// worker grows which element on which nourish, until when). The Village/STRUCTURE_INFO,
// WORKER_NPC_INFO and WORK_STATUS replies are made from it.
using System.Collections.Generic;

namespace GameServer
{
	public class Village
	{
		public List<DnResVillageStructureInfo.StructureNet>	Structures = new List<DnResVillageStructureInfo.StructureNet>();
		public List<WorkerNpcNet>							Workers = new List<WorkerNpcNet>();
		public List<DnResVillageWorkStatus.WorkStatusNet>	Works = new List<DnResVillageWorkStatus.WorkStatusNet>();

		public DnResVillageStructureInfo.StructureNet FindStructure( long nStructureUnique )
		{
			return Structures.Find( s => s.m_nStructureUnique == nStructureUnique );
		}

		public WorkerNpcNet FindWorker( long nWorkerNpcUnique )
		{
			return Workers.Find( w => w.m_nWorkerNpcUnique == nWorkerNpcUnique );
		}

		// The work of the worker, or null while it is idle.
		public DnResVillageWorkStatus.WorkStatusNet FindWorkOfWorker( long nWorkerNpcUnique )
		{
			return Works.Find( w => w.m_nWorkerNpcUnique == nWorkerNpcUnique );
		}

		// The work on the structure, or null while nothing grows on it.
		public DnResVillageWorkStatus.WorkStatusNet FindWorkOnStructure( long nStructureUnique )
		{
			return Works.Find( w => w.m_nStructureUnique == nStructureUnique );
		}
	}
}
