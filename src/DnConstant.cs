/// <summary>
/// Plain request and response message classes for item actions: enchanting, random boxes, gacha,
/// selling, gems, sockets, runes, stores, VIP rewards, break-up, make-up, upgrades, item info and
/// potions. The classes hold fields only and have no behavior; a Req class carries what is sent,
/// and many Res classes repeat the request's key fields next to an m_nResult code and balance
/// fields such as gold, cash, stars and keys. Every array field starts as a zero-length array,
/// except m_bBuys, which starts with eight entries. Every object field starts as a new instance. So
/// code reading a freshly built message finds empty lists and objects, never null. Nested item data
/// uses DnItemNet, DnItemNetDelete and DnItemNetSimple.
/// </summary>
public class DnResItemEnchantItem
{
    /// <summary>
    /// m_nResult and m_bSuccess are separate fields, and nothing in this class keeps them
    /// consistent with each other.
    /// </summary>
    public int m_nResult;
    public bool m_bSuccess;
    public long m_nCostGold;
    public long m_nResultGold;

    public long m_nEnchantItemSerialID;
    /// <summary>
    /// A byte, so the level carried is limited to 0 through 255.
    /// </summary>
    public byte m_nEnchantLevel;
    /// <summary>
    /// A short, so the point value ranges from -32,768 to 32,767.
    /// </summary>
    public short m_nEnchantPoint;

    public long m_nMaterialItemSerialID;
}

public class DnReqItemRandomboxItem
{
    public long m_nRandomBoxItemSerialID;
}

public class DnResItemRandomboxItem
{
    public int m_nResult;
    public long m_nRandomBoxSerialID;
    /// <summary>
    /// A short, so the count carried tops out at 32,767.
    /// </summary>
    public short m_nRandobBoxCount;
    public long m_nAddGold;
    public int m_nAddCash;
    public short m_nAddStar;
    public short m_nAddKey;

    public long m_nResultGold;
    public int m_nResultChargeCash;
    public int m_nResultGameCash;
    public short m_nResultStar;
    public short m_nResultKey;
	/// <summary>
	/// Starts empty rather than null, so a loop over it runs zero times when nothing was filled in.
	/// </summary>
	public DnItemNet[] m_kItemNet = new DnItemNet[0];
}

public class DnReqItemDungeonUseItem
{
    public int m_nUseItemID;
}

public class DnResItemDungeonUseItem
{
    public int m_nResult;
	public DnItemNetDelete[] m_kUseItem = new DnItemNetDelete[0];
}

public class DnReqItemGacha
{
    public bool m_bUseCash;
    /// <summary>
    /// A byte, so counts above 255 cannot be carried; in unchecked C#, casting 256 to byte wraps it
    /// to 0.
    /// </summary>
    public byte m_nCount;
}

public class DnResItemGacha
{
    public int m_nResult;
    public int m_nGroupID;
    public int m_nSlotID;
    public bool m_bUseCash;
	/// <summary>
	/// Created at construction so the field is non-null even when no result item was filled in.
	/// </summary>
	public DnItemNet m_kResultItem = new DnItemNet();
    public long m_nResultGold;
    public int m_nResultChargeCash;
    public int m_nResultGameCash;
    public short m_nResultStar;
    public short m_nResultKey;
    public byte m_nCount;
}

public class DnReqItemGachaRenew
{
    public bool m_bForceUpdate;
}

public class DnResItemGachaRenew
{
    public int m_nResult;
    public bool m_bForceUpdate;
    public int m_nSeedUpdateTime;
    public int m_nSeed;
    public long m_nResultGold;
}

public class DnReqItemSell
{
    public long m_nSerialID;
}

public class DnResItemSell
{
    public int m_nResult;
    public long m_nSerialID;
    public long m_nSellGold;
    public long m_nResultGold;
}

public class DnResItemExtraData
{
    public int m_nResult;
	/// <summary>
	/// Empty by default; each ExtraData pairs one item serial ID (long) with an enchant point
	/// (short).
	/// </summary>
	public ExtraData[] m_kExtraDatas = new ExtraData[0];

	/// <summary>
	/// Nested type, referred to from outside as DnResItemExtraData.ExtraData.
	/// </summary>
	public class ExtraData
	{
		public long m_nItemSerialID;
		public short m_nEnchantPoint;
	}
}

public class DnReqItemUpgrade
{
    public long m_nUpgradeItemSerialID;
    public long m_nMaterialItemSerialID;
}

public class DnReqItemOpenSocket
{
	public long m_nItemSerialID;
}

public class DnResItemOpenSocket
{
	public int m_nResult;
	public long m_nItemSerialID;
	/// <summary>
	/// The socket count is a byte, so it ranges from 0 to 255.
	/// </summary>
	public byte m_nSocketCount;
	public int m_nResultChargeCash;
	public int m_nResultGameCash;
}

public class DnReqItemAddGem
{
	public long m_nItemSerialID;
	public long m_nGemItemSerialID;
}

public class DnResItemAddGem
{
	public int m_nResult;
	public long m_nItemSerialID;
	public long m_nGemItemSerialID;
}

public class DnReqItemRemoveGem
{
	public long m_nItemSerialID;
	public long m_nGemSerialID;
}

public class DnResItemRemoveGem
{
	public int m_nResult;
	public long m_nCostGold;
	public long m_nResultGold;
	public long m_nItemSerialID;
}

public class DnReqItemReturnGem
{
	public long m_nItemSerialID;
	public long m_nGemSerialID;
}

public class DnResItemReturnGem
{
	public int m_nResult;
	public long m_nItemSerialID;
	public int m_nResultChargeCash;
	public int m_nResultGameCash;
	public DnItemNet[] m_kReturnItemNets = new DnItemNet[0];
}

public class DnReqItemMixGem
{
	/// <summary>
	/// Gem serial IDs as longs; the number of gems sent is the array length, which is zero by
	/// default.
	/// </summary>
	public long[] m_nGemItems = new long[0];
}

public class DnResItemMixGem
{
	public int m_nResult;
	public long m_nCostGold;
	public long m_nResultGold;
	public long[] m_nGemItems = new long[0];
	public DnItemNet m_kResultGem = new DnItemNet();
}

public class DnReqItemChangeRune
{
	public long m_nCharacterID;
	/// <summary>
	/// The slot index is a byte, so it ranges from 0 to 255.
	/// </summary>
	public byte m_nRuneSlot;
	public long m_nItemSerialID;
}

public class DnResItemChangeRune
{
	public int m_nResult;
	public long m_nCharacterID;
	public byte m_nRuneSlot;
	public int m_nRuneID;
	public long m_nItemSerialID;
	/// <summary>
	/// Uses the lighter DnItemNetSimple type, which is also used for rune-making materials, while
	/// DnResItemMakeRune returns a full DnItemNet.
	/// </summary>
	public DnItemNetSimple m_kRuneItem = new DnItemNetSimple();
}

public class DnReqItemOpenRuneSlot
{
	public long m_nCharacterID;
	public byte m_nRuneSlot;
	public bool m_bAutoOpen;
}

public class DnResItemOpenRuneSlot
{
	public int m_nResult;
	public long m_nCharacterID;
	public byte m_nRuneSlot;
	public bool m_bAutoOpen;
	public long m_nCostGold;
	public long m_nResultGold;
}

public class DnReqItemMakeRune
{
	public int m_nRecipeTableID;
	public long m_nPlateSerialID;
	/// <summary>
	/// Materials go in a separate array from the plate serial ID; the array is empty until set.
	/// </summary>
	public DnItemNetSimple[] m_kMaterials = new DnItemNetSimple[0];
}

public class DnResItemMakeRune
{
	public int m_nResult;
	public int m_nRecipeTableID;
	public long m_nCostGold;
	public long m_nResultGold;
	public DnItemNet m_kRuneItem = new DnItemNet();
	/// <summary>
	/// Consumed items come back as DnItemNetDelete entries, kept apart from the created rune in
	/// m_kRuneItem.
	/// </summary>
	public DnItemNetDelete[] m_kUseItems = new DnItemNetDelete[0];
}

public class DnResItemRandomItemStore
{
	public int m_nResult;
	public int m_nRandomItemSeed;
	public int m_nRandomItemUpdateSeconds;
	/// <summary>
	/// Fixed at eight entries, unlike the other arrays here. On a fresh object, indexes 0 to 7 are
	/// in bounds, and index 8 throws IndexOutOfRangeException.
	/// </summary>
	public bool[] m_bBuys = new bool[8];
}

public class DnReqItemRandomItemStoreRenew
{
	public byte m_nRenewMode;
}

public class DnResItemRandomItemStoreRenew
{
	public int m_nResult;
	public byte m_nRenewMode;
	public int m_nRandomItemSeed;
	public int m_nRandomItemUpdateSeconds;
	public int m_nUseChargeCash;
	public int m_nResultChargeCash;
	public int m_nUseGameCash;
	public int m_nResultGameCash;
}

public class DnReqItemItemStoreBuy
{
	public byte m_nStoreType;
	public int m_nItemStoreTableID;

	/// <summary>
	/// Stays 0 unless the caller sets it, since no constructor assigns it.
	/// </summary>
	public long m_nUseItemSerialID;
}

public class DnResItemItemStoreBuy
{
	public int m_nResult;
	public byte m_nStoreType;
	public int m_nItemStoreTableID;

	//Use
	public byte m_nUseType;
	/// <summary>
	/// The Use group here and the Add group below share one layout: a byte type followed by two
	/// longs.
	/// </summary>
	public long m_nUseParam;
	public long m_nUseResult;
	/// <summary>
	/// This name differs from m_nResultChargeCash in the other classes, so code that matches fields
	/// by name must use this exact spelling.
	/// </summary>
	public int m_nResultCharageCash;
	//Add
	public byte m_nAddType;
	public long m_nAddParam;
	public long m_nAddResult;
	/// <summary>
	/// Added items start as an empty array, separate from the single treasure box info below.
	/// </summary>
	public DnItemNet[] m_kAddItems = new DnItemNet[0];

	//Treasure
	public DnTreasureBoxNet m_kTreasureBoxInfo = new DnTreasureBoxNet();

	//HeroCollectionFocus
	public int[] m_HeroCollectionFocus = new int[0];
}

public class DnReqResetCashBuyExchange
{
    public byte m_nWealthType;
}

public class DnResResetCashBuyExchange
{
    public int m_nResult;
    /// <summary>
    /// Non-null from construction, so reading it never needs a null check on a new object.
    /// </summary>
    public DnWealthInfoNet m_kWealthInfo = new DnWealthInfoNet();
}

public class DnResItemResetGoldBuyLimit
{
	public int m_nResult;
	/// <summary>
	/// The limit count is a byte (0 to 255) and the expiry is an int.
	/// </summary>
	public byte m_nGoldBuyLimitCnt;
	public int m_nGoldBuyLimitExpireDate;
}

public class DnReqRewardVipItem
{
	public int m_nVipTableID;
}

public class DnResRewardVipItem
{
	public int m_nResult;
	public int m_VipRewardItemFlag;
}

public class DnResResetPartyCostExemptionCnt
{
	public int m_nResult;
	public byte m_nPartyCostExemptionCnt;
	public int m_nPartyCostExemptionUpdateDate;
}

public class DnReqVipTest
{
	public int m_nUpdateVipPoint;
}

public class DnResVipTest
{
	public int m_nResult;
	public int m_nResultChargeCash;
	public int m_nResultGameCash;
	public int m_nVipPointResult;
}

public class DnReqBreakUpItem
{
    /// <summary>
    /// Unique IDs of the items being broken up; starts empty.
    /// </summary>
    public long[] m_nItemUniqueIDs = new long[0];
}

public class DnResBreakUpItem
{
    public int m_nResult;
    /// <summary>
    /// Produced items and consumed items travel in two separate arrays.
    /// </summary>
    public DnItemNet[] m_kResultItems = new DnItemNet[0];
    public DnItemNetDelete[] m_kUseItems = new DnItemNetDelete[0];
}

public class DnReqMakeUpItem
{
    public int m_nTableID;
    /// <summary>
    /// Sent together with the table ID; the array is empty by default.
    /// </summary>
    public long[] m_nItemUniqueIDs = new long[0];
}

public class DnReqItemEnchantItem_2
{
    public long m_nBaseItemSerialID; // 인첸트를 하고자 하는 아이템 고유번호
    /// <summary>
    /// The serial ID array and the amount array below are separate arrays, each starting empty;
    /// nothing in the class keeps their lengths equal.
    /// </summary>
    public long[] m_nMaterialItemSerialIDs = new long[0]; // 인첸트 재료 아이템들 고유번호
    public long[] m_nMaterialItemAmount = new long[0]; // 인첸트 재료 아이템들 수량
};

public class DnResItemEnchantItem_2
{
    public int m_nResult; // 인첸트 성공 여부
    /// <summary>
    /// A second int code next to m_nResult; the two are independent fields.
    /// </summary>
    public int m_nEnchantItemResult;
    public long m_nResultGold; // 서버의 현재 Gold

    public long m_nEnchantItemSerialID; // 인첸트 된 아이템의
    public byte m_nEnchantLevel; // 인첸트 후 레벨
    public int m_nEnchantExp; // 인첸트 후 Exp
    public int m_nEnchantBonusExp; // 인첸트 후 보너스 Exp

    public DnItemNetDelete[] m_kUseMaterialItems = new DnItemNetDelete[0]; // 소비된 재료 아이템 List

	//CharacterFocus
	public DnHeroFocusInfo[] m_kHeroFocusInfo = new DnHeroFocusInfo[0];
};

public class DnReqItemUpgrade_2
{
    public long m_nUpgradeItemSerialID; // 재화 아이템
    public int m_nUpgradeCraftRecipeID; // 재화 아이템의 종류를 알기 위해 사용 잘못된 종류의 아이템을 선택해서 요청했을 때 처리관련
    /// <summary>
    /// Material serial IDs start as an empty array, separate from the single item serial and recipe
    /// ID above.
    /// </summary>
    public long[] m_nMaterialItemSerialIDs = new long[0]; // 재료 아이템들
};

public class DnResItemUpgrade_2
{
	public int m_nResult; // 성공 여부
	public long m_nUpgradeItemSerialID; // 재화 아이템 고유번호
	public long m_nResultGold;
	/// <summary>
	/// Non-null from construction, like the other single-item fields in this file.
	/// </summary>
	public DnItemNet m_kResultItem = new DnItemNet(); // 재화 후 아이템 객체
    public DnItemNetDelete[] m_kUseMaterialItems = new DnItemNetDelete[0]; // 재료로 사용된 아이템

	//CharacterFocus
	public DnHeroFocusInfo[] m_kHeroFocusInfo = new DnHeroFocusInfo[0];
};

public class DnReqItemInfo
{
    public int[] m_nItemIDs = new int[0]; // 얻어오고자 하는 획득정보 아이템들의 아이디
}

public class DnResItemInfo
{
    public int m_nResult; // 성공 여부
    public DnItemNet[] m_kItemInfos = new DnItemNet[0]; // 각 아이템의 획득정보
};

public class DnReqUseExpPotionItem
{
    public long m_nItemSerialID;
    public int m_nItemCnt; // 수치형 아이템의 일부를 사용했을 때 처리하기 위함
    /// <summary>
    /// The target character is identified by a long, next to the item serial and used count.
    /// </summary>
    public long m_nCharacterUnique;
}

public class DnResUseExpPotionItem
{
    public int m_nResult;

    public int m_nResultExp;
    /// <summary>
    /// The resulting level is a byte (0 to 255) and the experience is an int.
    /// </summary>
    public byte m_nResultLevel;
    public long m_nCharacterUnique;
}

/// <summary>
/// Carries no fields; the request is identified by its type alone.
/// </summary>
public class DnReqIsCraftItem
{
}

// 아이템 획득정보에서 미리 아이템 제작 될 수 있는지 체크하기 위함
// 조합식(제작, 강화, 분해) 리스트를 돌면서 Material 이 0이 아닌 경우 조합식이 있다고 체크한다.
public class DnResIsCraftItem
{
	/// <summary>
	/// The result code sits beside two ID arrays that both start empty.
	/// </summary>
	public int m_nResult;
	// 제작으로 제작 가능한 아이템들 ItemTable의 ID를 참조
	public int[] m_nCraftTableIDs = new int[0];
	// 재료로 사용되는 아이템의 테이블 아이디가 필요한 경우의 아이템
	public int[] m_nCraftSecondFocusTableIDs = new int[0];
}
