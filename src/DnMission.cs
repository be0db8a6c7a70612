/// <summary>
/// One mission of a run: a goal from the mission table (THmission), how far the player has come,
/// and whether it is done. A count mission is done once its value reaches the target count; a time
/// mission (IsTargetTimeMission) is done when the run is cleared within its time.
/// </summary>
public class DnMission
{
	// What a mission counts (THmission._TargetType1): the monsters defeated.
	public const int TARGET_MONSTER_KILL = 1;

	public enum eMissionType
	{
		NONE,
		DUNGEON,
	}

	// What a reward is, for the rank rewards of a dungeon and the mission results.
	public enum eResultType
	{
		NONE,
		GOLD,
		CASH,
		KEY,
		STAR,
		ITEM,
	}

	/// <summary>
	/// The goal: what is counted (the mission table's target types) and how much of it.
	/// </summary>
	public class MissionCondition
	{
		public int m_nTargetType;		// THmission._TargetType1: what is counted
		public int m_nTargetID;			// THmission._TargetType2: which of it (0 for any)
		public int m_nTargetCount;		// how many; 0 for a time mission
		public int m_nLimitSeconds;		// the time to clear the run in; 0 for a count mission
	}

	public THmission Table { get; private set; }
	public MissionCondition Condition { get; private set; }

	// The value reached so far.
	public int mnCurrValue;

	bool m_bTimeClear = false;

	public DnMission( THmission kTable, int nTargetCount, int nLimitSeconds )
	{
		Table = kTable;
		Condition = new MissionCondition();
		Condition.m_nTargetType = kTable._TargetType1;
		Condition.m_nTargetID = kTable._TargetType2;
		Condition.m_nTargetCount = nTargetCount;
		Condition.m_nLimitSeconds = nLimitSeconds;
		mnCurrValue = 0;
	}

	public bool IsTargetTimeMission
	{
		get { return Condition.m_nLimitSeconds > 0 && Condition.m_nTargetCount <= 0; }
	}

	public bool IsComplete
	{
		get
		{
			if( IsTargetTimeMission )
				return m_bTimeClear;
			return mnCurrValue >= Condition.m_nTargetCount;
		}
	}

	/// <summary>
	/// The mission's text, its string filled with the target count or time.
	/// </summary>
	public string TitleText
	{
		get
		{
			int nValue = IsTargetTimeMission ? Condition.m_nLimitSeconds : Condition.m_nTargetCount;
			return Singleton<UIStringMng>.Instance.GetStringFormat( Table._TargetTypeString, nValue );
		}
	}

	/// <summary>
	/// How far the mission has come, from 0 to 1.
	/// </summary>
	public float GetCompleteProgress()
	{
		if( IsComplete )
			return 1f;
		if( IsTargetTimeMission || Condition.m_nTargetCount <= 0 )
			return 0f;
		return UnityEngine.Mathf.Clamp01( (float)mnCurrValue / Condition.m_nTargetCount );
	}

	/// <summary>
	/// Counts nValue of what the mission counts; nTargetID 0 of the mission takes any.
	/// </summary>
	public void AddValue( int nTargetType, int nTargetID, int nValue )
	{
		if( IsTargetTimeMission || nTargetType != Condition.m_nTargetType )
			return;
		if( Condition.m_nTargetID != 0 && Condition.m_nTargetID != nTargetID )
			return;
		mnCurrValue += nValue;
	}

	/// <summary>
	/// The run is cleared in nClearSeconds: a time mission is done when that is within its time.
	/// </summary>
	public void OnClear( int nClearSeconds )
	{
		if( IsTargetTimeMission )
			m_bTimeClear = nClearSeconds >= 0 && nClearSeconds <= Condition.m_nLimitSeconds;
	}
}
