/// <summary>
/// Request by focus item type; the response returns matching serial IDs and item IDs.
/// </summary>
public class DnReqFocusInfo
{
    public int m_nFocusItemType;
}

public class DnResFocusInfo
{
    public int m_nResult;
    public long[] m_nFocusItemSerialIDs = new long[0];
    public int[] m_nFocusItemIDs = new int[0];
}
