/// <summary>
/// Holds a list of event-shop entries, a buy request keyed by m_nID, and a buy reply of resulting
/// amounts and items; the arrays start empty, not null.
/// </summary>
public class DnResEventShopInfo
{
    public int m_nResult;
    public DnEventShopNet[] m_kEventShopInfo = new DnEventShopNet[0] { };
}

public class DnReqEventShopBuy
{
    public long m_nID;
}

public class DnResEventShopBUy
{
    public int m_nResult;
    public long m_nResultGold;
    public int m_nResultGameCash;
    public int m_nResultChargeCash;
    public short m_nResultStar;
    public short m_nResultTicket;
    public short m_nResultKey;
    public int m_nVipPoint;
    public DnItemNet[] m_kResultItems = new DnItemNet[0] { };
}
