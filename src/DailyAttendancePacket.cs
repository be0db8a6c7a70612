/// <summary>
/// Holds attendance reward rows and check-in records, plus a reply carrying arrays of both that
/// start empty, not null; nothing here has behaviour.
/// </summary>
public class DnAttendanceRewardInfo
{
    public short m_nDay;
    public byte m_nRewardType;
    public long m_nRewardItem;
    public long nRewardValue;
    public byte m_nRewardVip;
    public byte m_nVipRewardType;
    public long m_nVipRewardItem;
    public long m_nVipRewarValue;
}

public class DnAttendanceCheckInfo
{
    public int m_nAttendanceCheckDate;
    public short m_nVipGrade;
}

public class DnResAttendanceInfo
{
    public int m_nResult;
    public DnAttendanceRewardInfo[] m_kAttendanceRewardInfo = new DnAttendanceRewardInfo[0] { };
    public DnAttendanceCheckInfo[] m_kAttendanceCheckInfo = new DnAttendanceCheckInfo[0] { }; 
}
