using System.Collections.Generic;

/// <summary>
/// The task of the house shop: the decorations and paints of the "cashshop" table that a house
/// can be dressed in, each with its price in cash and gold. The list is read from the table on
/// first use. What is tried on a house is bought through it (Village/BUY_DECO).
/// </summary>
public class CashTask : Task<CashTask>, IDnNetMsg, IDnNetMsgWorker
{
	public DnNetMsgOperator NetMsgOperator { get; private set; }

	/// <summary>
	/// One entry of the shop.
	/// </summary>
	public class CashItemInfo
	{
		// The "cashshop" row.
		public int itemID;
		public DnShop_Common.Category category;
		public string name = string.Empty;
		public string iconName = string.Empty;
		public int nCash;
		public int nGold;
		// What the entry puts on the house: a "deco" row, or a "color" row for a paint.
		public int targetItemID;
	}

	public class DecoCashItemInfo : CashTask.CashItemInfo
	{
		// The group of the decoration (THdeco._GroupID): the house slots of that group take it.
		public int groupID;
	}

	public class PaintCashItemInfo : CashTask.CashItemInfo
	{
	}

	private List<CashItemInfo> m_listCashItem = null;

	public CashTask()
	{
		NetMsgOperator = new DnNetMsgOperator( this );
		Instance = this;
	}

	public override void Destroy()
	{
		m_listCashItem = null;
		Singleton<PmNetworkManager>.Instance.RemoveNetMsgWorker( this );
	}

	/// <summary>
	/// Asks to buy what is tried on the house: it then owns the decorations of its slots and the
	/// paints as they look now.
	/// </summary>
	public void RequestBuyDeco( DnHouseBase house )
	{
		DnReqVillageBuyDeco kPacket = new DnReqVillageBuyDeco();
		kPacket.m_nStructureUnique = house.Unique;
		for( int i = 0; i < house.DecoList.Count && i < kPacket.m_nPartID.Length; ++i )
			kPacket.m_nPartID[i] = house.DecoList[i].CurrentDecoID;
		kPacket.m_nColorID = house.GetPaintIDs();
		Singleton<PmNetworkManager>.Instance.SendWebPacketVillage( DnProtocol.eSubCommand_Village.BUY_DECO, kPacket );
	}

	[DnRPC_Village( DnProtocol.eSubCommand_Village.BUY_DECO )]
	private void OnResBuyDeco( DnResVillageBuyDeco kResponse )
	{
		if( kResponse.m_nResult != (int)DnProtocol.eResult.SUCCESS )
			return;

		DnInventory kInventory = Task<PlayerTask>.Instance.Inventory;
		kInventory.SetGold( kResponse.m_nResultGold );
		kInventory.SetCash( kResponse.m_nResultChargeCash, kResponse.m_nResultGameCash );

		DnHouseBase house = DnStructureBase.Find( (int)kResponse.m_kStructure.m_nStructureUnique ) as DnHouseBase;
		if( house != null )
			house.Setup( kResponse.m_kStructure );
		if( HouseDecoButtonUI.Instance != null && HouseDecoButtonUI.Instance.IsActive() )
			HouseDecoButtonUI.Instance.UpdatePreviewPrice();
		if( FarmBaseUI.Instance != null && FarmBaseUI.Instance.gameObject.activeSelf )
			FarmBaseUI.Instance.Refresh( FarmBaseUI.Instance.CurrentFocusTab );
	}

	private List<CashItemInfo> CashItems
	{
		get
		{
			if( m_listCashItem == null )
				Load();
			return m_listCashItem;
		}
	}

	private void Load()
	{
		m_listCashItem = new List<CashItemInfo>();
		EtTable table = Singleton<DnTableMng>.Instance.GetTable( "cashshop" );
		if( table == null )
			return;

		foreach( THcashshop row in table.GetItemList() )
		{
			CashItemInfo info;
			DnShop_Common.Category eCategory = (DnShop_Common.Category)row._Category;
			switch( eCategory )
			{
			case DnShop_Common.Category.Deco:
				{
					DecoCashItemInfo deco = new DecoCashItemInfo();
					THdeco thDeco = Singleton<DnTableMng>.Instance.GetItem<THdeco>( row._ItemID, false );
					deco.groupID = thDeco != null ? thDeco._GroupID : 0;
					info = deco;
				}
				break;
			case DnShop_Common.Category.Paint:
				info = new PaintCashItemInfo();
				break;
			default:
				info = new CashItemInfo();
				break;
			}

			info.itemID = row.TableID;
			info.category = eCategory;
			info.name = Singleton<UIStringMng>.Instance.GetString( row._Name );
			info.iconName = row._IconName;
			info.nCash = row._Cash;
			info.nGold = row._Gold;
			info.targetItemID = row._ItemID;
			m_listCashItem.Add( info );
		}
	}

	/// <summary>
	/// The entry of the category that puts nTargetItemID on the house, or null.
	/// </summary>
	public CashItemInfo GetCashItemInfo( DnShop_Common.Category eCategory, int nTargetItemID )
	{
		foreach( CashItemInfo info in CashItems )
		{
			if( info.category == eCategory && info.targetItemID == nTargetItemID )
				return info;
		}
		return null;
	}

	// Every entry of the category, in table order.
	public List<CashItemInfo> FindCashItemInfo( DnShop_Common.Category eCategory )
	{
		return CashItems.FindAll( info => info.category == eCategory );
	}

	// The decorations of a group.
	public List<CashItemInfo> FindDecoCashItemInfo( int nGroupID )
	{
		return CashItems.FindAll( info =>
		{
			DecoCashItemInfo deco = info as DecoCashItemInfo;
			return deco != null && deco.groupID == nGroupID;
		} );
	}
}
