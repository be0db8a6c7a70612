using System.Collections.Generic;

/// <summary>
/// The task of the missions of a dungeon run. StartMission draws the run's missions from the
/// mission set of the dungeon (THdungeonset._MissionSetID): one mission of each group of the set,
/// in the groups' order, up to MAX_MISSION; a row's count and time are drawn between its minimum
/// and maximum with the run's random seed, so every member of the party gets the same missions.
/// The missions done when the run is cleared are the run's clear rank.
/// </summary>
public class MissionTask : Task<MissionTask>
{
	public const int MAX_MISSION = 3;

	// The missions of the current run.
	public List<DnMission> listMission = new List<DnMission>();

	public MissionTask()
	{
		Instance = this;
	}

	public override void Initialize()
	{
		listMission.Clear();
	}

	/// <summary>
	/// Draws the missions of the current run (DungeonTask.DungeonTableID).
	/// </summary>
	public void StartMission( DnMission.eMissionType eType )
	{
		listMission.Clear();

		int nDungeonTableID = Task<DungeonTask>.IsValid() ? Task<DungeonTask>.Instance.DungeonTableID : 0;
		THdungeonset kDungeonSet = Singleton<DnTableMng>.Instance.GetItem<THdungeonset>( nDungeonTableID, false );
		if( kDungeonSet == null || kDungeonSet._MissionSetID == 0 )
			return;

		EtTable table = Singleton<DnTableMng>.Instance.GetTable( "mission" );
		if( table == null )
			return;

		// The open rows of the set, by group, each group in table order.
		SortedDictionary<int, List<THmission>> dicGroup = new SortedDictionary<int, List<THmission>>();
		foreach( ITableHeader header in table.Values )
		{
			THmission row = header as THmission;
			if( row == null || row._MissionSet != kDungeonSet._MissionSetID || row._MissionType != (int)eType || row._MissionOpenYN == 0 )
				continue;

			List<THmission> list;
			if( !dicGroup.TryGetValue( row._Group, out list ) )
			{
				list = new List<THmission>();
				dicGroup.Add( row._Group, list );
			}
			list.Add( row );
		}

		System.Random kRandom = new System.Random( Task<DungeonTask>.Instance.RandomSeed );
		foreach( List<THmission> group in dicGroup.Values )
		{
			if( listMission.Count >= MAX_MISSION )
				break;

			THmission row = PickByRate( group, kRandom );
			int nCount = NextInRange( kRandom, row._TargetMinValue, row._TargetMaxValue );
			int nSeconds = NextInRange( kRandom, row._TargetLimitTimeMin, row._TargetLimitTimeMax );
			listMission.Add( new DnMission( row, nCount, nSeconds ) );
		}
	}

	/// <summary>
	/// Counts nValue of something the missions may count (a kill of monster nTargetID, for one).
	/// </summary>
	public void AddMissionValue( int nTargetType, int nTargetID, int nValue )
	{
		foreach( DnMission mission in listMission )
			mission.AddValue( nTargetType, nTargetID, nValue );
	}

	/// <summary>
	/// The run is cleared in nClearSeconds; the number of missions done.
	/// </summary>
	public byte EndMission( int nClearSeconds )
	{
		byte nComplete = 0;
		foreach( DnMission mission in listMission )
		{
			mission.OnClear( nClearSeconds );
			if( mission.IsComplete )
				++nComplete;
		}
		return nComplete;
	}

	// A row of the group drawn by its weight (_TargetTypeRate); the first when none has weight.
	static THmission PickByRate( List<THmission> group, System.Random kRandom )
	{
		int nTotal = 0;
		foreach( THmission row in group )
			nTotal += System.Math.Max( row._TargetTypeRate, 0 );
		if( nTotal <= 0 )
			return group[0];

		int nPick = kRandom.Next( nTotal );
		foreach( THmission row in group )
		{
			nPick -= System.Math.Max( row._TargetTypeRate, 0 );
			if( nPick < 0 )
				return row;
		}
		return group[group.Count - 1];
	}

	static int NextInRange( System.Random kRandom, int nMin, int nMax )
	{
		if( nMax <= nMin )
			return nMin;
		return kRandom.Next( nMin, nMax + 1 );
	}
}
