/// <summary>
/// Field-only request and response classes for info, start, end, reset and random-reward exchanges,
/// and every request carries m_nAccountID. Every response starts with an int m_nResult. The end
/// reply echoes m_bCompleted and returns the m_nPresetID and m_nStageNum fields that the info reply
/// also carries.
/// </summary>
public class DnReqDragonRoadInfo
{
    public long m_nAccountID;
}

public class DnResDragonRoadInfo
{
    public int m_nResult;
    public int m_nPresetID;
    public int m_nStageNum;
}

public class DnReqDragonRoadStart
{
    public long m_nAccountID;
    public int m_nTableID;
}

public class DnResDragonRoadStart
{
    public int m_nResult;
    public int m_nCurrentKeyCount;
}

public class DnReqDragonRoadEnd
{
    public long m_nAccountID;
    public int m_nTableID;
    public bool m_bCompleted;
}

public class DnResDragonRoadEnd
{
    public int m_nResult;
    public int m_nPresetID;
    public int m_nStageNum;
    public int m_nResultKey;
    public bool m_bCompleted;
}

public class DnReqDragonRoadReset
{
    public long m_nAccountID;
}

public class DnResDragonRoadReset
{
    public int m_nResult;
}

public class DnReqDragonRoadRandomReward
{
    public long m_nAccountID;
    public int m_nStageTableID;
}

public class DnResDragonRoadRandomReward
{
    public int m_nResult;
}
