using System.Collections.Generic;

/// <summary>
/// The task of the counters that refill with time (keys, tickets, clears): their current and
/// maximum counts by type, as the server sends them.
/// </summary>
public class TimeCountTask : Task<TimeCountTask>
{
	private Dictionary<eTIME_COUNT, TimeCount> m_dicTimeCount = new Dictionary<eTIME_COUNT, TimeCount>();

	public TimeCountTask()
	{
		Instance = this;
	}

	public override void Initialize()
	{
		m_dicTimeCount.Clear();
	}

	public void AddTimeCount( TimeCount[] kTimeCounts )
	{
		for( int i = 0; i < kTimeCounts.Length; ++i )
			m_dicTimeCount[(eTIME_COUNT)kTimeCounts[i].m_nType] = kTimeCounts[i];
	}

	private TimeCount Get( eTIME_COUNT eType )
	{
		TimeCount kCount;
		if( !m_dicTimeCount.TryGetValue( eType, out kCount ) )
		{
			kCount = new TimeCount();
			kCount.m_nType = (byte)eType;
			m_dicTimeCount.Add( eType, kCount );
		}
		return kCount;
	}

	public short GetMaxCount( eTIME_COUNT eType )
	{
		return Get( eType ).m_nMaxCount;
	}

	public void SetMaxCount( eTIME_COUNT eType, short nMaxCount )
	{
		Get( eType ).m_nMaxCount = nMaxCount;
	}

	public void SetCurrentCount( eTIME_COUNT eType, short nCurrentCount )
	{
		Get( eType ).m_nCurrentCount = nCurrentCount;
	}
}
