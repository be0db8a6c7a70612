/*
 * Ranking and search messages. RankingInfoNet builds its wire form from a DnRankingInfo: it copies
 * the rank type and condition, and replaces the stored expire time with a seconds count from
 * DnDate.DiffSeconds. The constructor and Set perform the same copy, so the two must be changed
 * together. The remaining classes are requests and replies for searches, item lists, rank lookups
 * and paged ranking lists.
 */
using System;

public class DnReqSearchRanking
{
    public byte m_nRuleType;
    public int m_nRequestPage;
}

public class RankingInfoNet
{
    public byte m_nRankType;
    public Int64 m_nCondition;
    public int m_nExpireTime;

    public RankingInfoNet()
    {

    }

    public RankingInfoNet(DnRankingInfo kInfo)
    {
        m_nRankType = kInfo.m_nRankType;
        m_nCondition = kInfo.m_nCondition;
        m_nExpireTime = DnDate.DiffSeconds(kInfo.m_stExpireTime);
    }
    
    /// <summary>
    /// Refills an existing instance in place; a null kInfo throws NullReferenceException on the
    /// first field read.
    /// </summary>
    public void Set(DnRankingInfo kInfo)
    {
        m_nRankType = kInfo.m_nRankType;
        m_nCondition = kInfo.m_nCondition;
        m_nExpireTime = DnDate.DiffSeconds(kInfo.m_stExpireTime);
    }   
}
public class DnResSearchRankingInfo
{
    public RankingInfoNet m_kInfo = new RankingInfoNet();
}

public class DnReqSearchSearch
{
    public byte m_nSearchMode;
    public Int64 m_nSearchKey;

    public Int64 m_nParam1;
    public Int64 m_nParam2;
}

public class DnResSearchSearch
{
    public int m_nResult;

    public byte m_nSearchMode;
    public Int64 m_nSearchKey;
    public Int64 m_nRanking;
    public Int64 m_nResult1;
    public Int64 m_nResult2;
}

public class DnReqSearchSearchItemList
{
    public Int64 m_nItemSerialID;
    public byte m_nItemType;
    public Int16 m_nRequestPage;
}

public class DnReqSearchRank
{
    public Int64 m_nAccountUnique;
    public byte m_nRankType;
}

public class DnReqSearchRankingList
{
    public byte m_nRankType;
    /// <summary>
    /// The begin and end indexes are plain ints that mark the requested slice of the list.
    /// </summary>
    public int m_nBeginIdx;
    public int m_nEndIdx;
}

public class DnResSearchRankingList
{
    public int m_nResult;

    public byte m_nRankType;
    public int m_nPvP3vs3RankingUpdateCycleTime;

    public int m_nCurrentMyRank;
    /// <summary>
    /// A single entry, non-null from construction and kept apart from the m_kInfos list.
    /// </summary>
    public RankingInfo m_kMyInfos = new RankingInfo();
    public RankingInfo[] m_kInfos = new RankingInfo[0];
}

public class DnReqSearchCharacterPointRank
{
    public Int64 m_nAccountUnique;
    public byte m_nRankType;
    /// <summary>
    /// Several character uniques can be asked for at once; the array is empty by default.
    /// </summary>
    public Int64[] m_nCharacterUniques = new Int64[0];
}
