using System;

/// <summary>
/// A ranking as the client keeps it; RankingInfoNet is its form on the wire, with the expiry time
/// in DnDate seconds.
/// </summary>
public class DnRankingInfo
{
	public byte		m_nRankType;
	public long		m_nCondition;
	public DateTime	m_stExpireTime;
}
