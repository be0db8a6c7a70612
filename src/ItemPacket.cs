/// <summary>
/// Holds inventory fetch, single and automatic equip change, deletion and enchant messages; every
/// class holds only fields, and array and item fields are allocated up front so they are non-null
/// on a fresh instance.
/// </summary>
public class DnReqItemGetInventory
{	
	public byte		m_nItemInfo;
	public byte		m_nItemCategory;
	public byte		m_nClassType;
	public long		m_nItemSerialID;
	public long		m_nGemSerialID;
	public byte		m_nSort;
	public int		m_nPage;
};

public class DnResItemGetInventory
{
	public int              m_nResult;
	public int              m_nMaxPage;
	/// <summary>
	/// Both arrays start empty, so a reply with no items or focus data can be looped over without a
	/// null check.
	/// </summary>
	public DnItemNet[]      m_kInventory = new DnItemNet[0];
    public DnHeroFocusInfo[]m_kHeroFocusInfo = new DnHeroFocusInfo[0]; 
};

public class DnReqItemChangeItem
{
	public long		CharaterUnique;
	/// <summary>
	/// Both item fields are allocated in advance, so their members can be set without creating the
	/// objects first.
	/// </summary>
	public DnItemNetSimple	m_kInventoryItemNet = new DnItemNetSimple();
	public DnItemNetSimple	m_kEquipItemNet = new DnItemNetSimple();
};

public class DnResItemChangeItem
{
	public int	m_nResult;
	public long	CharaterUnique;
	public DnItemNet	m_kInventoryItemNet = new DnItemNet();
	public DnItemNet	m_kEquipItemNet = new DnItemNet();
    public DnHeroFocusInfo[] m_kHeroFocusInfo = new DnHeroFocusInfo[0];
};	

public class DnReqItemChangeItemAuto
{
	public long		CharaterUnique;
};	

public class DnResItemChangeItemAuto
{
	public int	m_nResult;
	public long	CharaterUnique;
	/// <summary>
	/// Empty by default, so Length is 0 until equipped items are assigned.
	/// </summary>
	public DnItemNet[]	m_kEquipItemNet = new DnItemNet[0];
    public DnHeroFocusInfo[] m_kHeroFocusInfo = new DnHeroFocusInfo[0];
};	

public class DnReqItemDeleteItem
{
	public long         ItemUnique;
};	

public class DnResItemDeleteItem
{
	public int	m_nResult;
	public long	ItemUnique;
};	

public class DnReqItemEnchantItem
{
	public long	m_nEnchantItemSerialID;
	public long	m_nMaterialItemSerialID;
};
