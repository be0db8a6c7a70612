/*
 * Holds per-monster collection records and the replies that list them or report a collection
 * reward with resulting currency and items. CollectionNet.Set overwrites an existing record field
 * by field rather than replacing the object.
 */
using System;

[System.Serializable]
public class CollectionNet
{
	public int		m_nMonsterID;
	public short	m_nCollectionID;
	public short	m_nCount;
	public bool		m_bGetReward;
	public short	m_nMasteryBuffID;

    public CollectionNet() { }

    /// <summary>
    /// Copies all five fields, which are all value types, so the target stays independent of
    /// kCollection afterwards; a null argument throws NullReferenceException.
    /// </summary>
    public void Set(CollectionNet kCollection)
    {
        m_nMonsterID = kCollection.m_nMonsterID;
        m_nCollectionID = kCollection.m_nCollectionID;
        m_nCount = kCollection.m_nCount;
        m_bGetReward = kCollection.m_bGetReward;
        m_nMasteryBuffID = kCollection.m_nMasteryBuffID;
    }
}

public class DnResCollectionMonster
{
	public int				m_nResult;
	public CollectionNet[]	m_kCollections = new CollectionNet[0];
}

public class DnReqCollectionMonsterReward
{
    public int m_nMonsterID;
    public int m_nCollectionID;
}

public class DnResCollectionMonsterReward
{
    public int m_nResult;
    public long m_nAddGold;
    public int m_nAddCash;
    public long m_nResultGold;
    public int m_nResultChargeCash;
    public int m_nResultGameCash;
    public DnItemNet[] m_kResultItems = new DnItemNet[0];
    /// <summary>
    /// Allocated up front, so Set can be called on it without creating the object first.
    /// </summary>
    public CollectionNet m_kCollectionNet = new CollectionNet();
}
