/// <summary>
/// Holds exchange listings and the register, re-register, cancel, list, buy and search messages
/// that carry them. DnProduct also provides static helpers that pack filters into int bit sets, one
/// bit per actor type at its enum value and one per item grade at its value plus one. A further
/// helper looks an item ID up in the item table to get a search tab byte.
/// </summary>
public class DnProduct
{
	public long		m_nProductID;
	public long		m_nSellerAccountUnique;
	public int		m_nSellPrice;
	public int		m_nExpireDate;
	public int		m_nItemID;	
	public byte		m_nCount;
	public int		m_nSeed;
	public byte		m_nGrade;
	public byte		m_nBalanceGrade;
	public byte		m_nEnchant;
	public char[]	m_szSellerNickName = new char[20];

	/// <summary>
	/// Returns nCurrentSet with bit (int)eActorType turned on, so bits already set stay set and a
	/// repeat call changes nothing; for example, type value 3 gives mask 8, so a set of 1 becomes
	/// 9. C# uses only the low five bits of an int shift count, so type values must stay within
	/// 0–31 to get distinct bits.
	/// </summary>
	public static int SetClassID(DnActorState.ActorType eActorType, int nCurrentSet)
	{
		int nClassTypeBitMask = 1 << (int)eActorType;
		nCurrentSet |= nClassTypeBitMask;

		return nCurrentSet;
	}

	/// <summary>
	/// True when that type's bit is on; with a set of 9, type value 3 (mask 8) gives true and type
	/// value 1 (mask 2) gives false.
	/// </summary>
	public static bool IsSetClassID(DnActorState.ActorType eActorType, int nCurrentSet)
	{
		int nClassTypeBitMask = 1 << (int)eActorType;

		return (nCurrentSet & nClassTypeBitMask) != 0;
	}

	public enum eSEARCH_TYPE
	{
		NONE,
		WEAPON,
		ARMOR,
		HELMET,
		GLOVES,
		ACCESSORY,
		CONSUMPTION,
		/// <summary>
		/// With implicit numbering, NONE is 0 and CONSUMPTION is 6, so MAX is 7.
		/// </summary>
		MAX
	};

	/// <summary>
	/// Returns 0, the same number as eSEARCH_TYPE.NONE, when the table has no item for nItemID;
	/// otherwise it returns the tab index from the item's type and subtype, cast to a byte.
	/// </summary>
	public static byte GetSearchType(int nItemID)
	{
		THitem hItem = Singleton<DnTableMng>.Instance.GetItem<THitem>(nItemID, false);

		if (hItem == null)
			return 0;

		return (byte)DnItem.GetItemTabIndex((DnItem.ItemType)hItem._ItemType, (DnItem.ItemSubType)hItem._ItemSubType);
	}

	/// <summary>
	/// Uses bit eGrade + 1, so this method never sets bit 0; for example, grade value 2 gives mask
	/// 8, so a set of 0 becomes 8.
	/// </summary>
	public static int SetItemGrade(DnItem.ItemGrade eGrade, int nCurrentSet)
	{
		int nItemGradeBitMask = 1 << ((int)eGrade + 1);
		nCurrentSet |= nItemGradeBitMask;

		return nCurrentSet;
	}

	/// <summary>
	/// Returns the grade as a byte when its bit is on and byte.MaxValue (255) otherwise; with a set
	/// of 8, grade value 2 returns 2 and grade value 0 (mask 2) returns 255.
	/// </summary>
	public static byte GetItemGrade(DnItem.ItemGrade eGrade, int nCurrentSet)
	{
		int nItemGradeBitMask = 1 << ((int)eGrade + 1);

		return ((nCurrentSet & nItemGradeBitMask) != 0) ? (byte)eGrade : byte.MaxValue;
	}
}

public class DnReqExchangeRegister
{
	public long		m_nSerialID;
	public byte		m_nCount;
	public int		m_nSellPrice;
}

public class DnResExchangeRegister
{
    public int m_nResult;
    public byte m_nPhase;
    public long m_nItemSerialID;
    public byte m_nItemRemainCount;
};

public class DnReqExchangeReRegister
{
	public long		m_nProductID;
	public int		m_nSellPrice;
}

public class DnResExchangeReRegister
{
	public int			m_nResult;
	public byte			m_nPhase;
	public long			m_nNewProductID;
    public long			m_nCommissionGold;
};

public class DnReqExchangeRegisterCancel
{
	public long		m_nProductID;
}

public class DnResExchangeRegisterCancel
{
	public int			m_nResult;
	public long			m_nProductID;
}

public class DnReqExchangeRegisterList
{
}

public class DnResExchangeRegisterList
{
	public int			m_nResult;
	public DnProduct[]	m_kProducts = new DnProduct[0];
}

public class DnReqExchangeBuy
{
	public long		m_nProductID;
}

public class DnResExchangeBuy
{
    public int m_nResult;
    public byte m_nPhase;
    public long m_nProductID;
    public int m_nBuyPrice;
    public int m_nResultCash;
}

public class DnReqExchangeSearch
{
	public int		m_nItemID;
	public int		m_nClassID;
	public byte		m_nSearchType;
	public int		m_nPreFixIndex;
	/// <summary>
	/// 0xFFFFFF has bits 0–23 set, so by SetItemGrade's bit rule (grade + 1) it covers grade values
	/// 0 through 22 when the caller leaves it unchanged.
	/// </summary>
	public int		m_nGrade = 0xFFFFFF;
	public byte		m_nEnchantLevel;
	/// <summary>
	/// Together with m_nMaxLevel, the default range spans 1 to 255, the widest a byte allows above
	/// zero.
	/// </summary>
	public byte		m_nMinLevel = 1;
	public byte		m_nMaxLevel = byte.MaxValue;
	public int		m_nRequestPage = 1;
}

public class DnResExchangeSearch
{
	public int			m_nResult;
	public int			m_nTotalCount;
	public int			m_nRequestPage = 1;
	public DnProduct[]	m_kProducts = new DnProduct[0];	
}
