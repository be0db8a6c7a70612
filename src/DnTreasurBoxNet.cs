/*
 * Serializable treasure box state with four fields. Set copies all four fields from another
 * instance, and the file also holds the reset and info requests.
 */
using System;
[Serializable]
public class DnTreasureBoxNet
{
    public byte m_nType;
    public short m_nBuyCnt;
    public int m_nBuyExpireDate;
    public byte m_nReciveQuest;

    public DnTreasureBoxNet()
    {
        m_nType = 0;
        m_nBuyCnt = 0;
        m_nBuyExpireDate = 0;
        m_nReciveQuest = 0;
    }

    /// <summary>
    /// Copies field by field instead of replacing the reference, so holders of this object see the
    /// new values; a null kOther throws NullReferenceException.
    /// </summary>
    public void Set(DnTreasureBoxNet kOther)
    {
        m_nType = kOther.m_nType;
        m_nBuyCnt = kOther.m_nBuyCnt;
        m_nBuyExpireDate = kOther.m_nBuyExpireDate;
        m_nReciveQuest = kOther.m_nReciveQuest;
    }
}

public class DnReqTreasureBoxReset
{
    public byte m_nType;
    public byte m_nQuest;
}

public class DnResTreasureBoxReset
{
    public int m_nResult;
    public DnTreasureBoxNet m_kTreasureBoxInfo = new DnTreasureBoxNet();
}

public class DnReqTreasureBoxInfo
{
    public byte m_nType;
}
