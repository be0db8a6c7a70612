/// <summary>
/// The task of the player exchange: the player's listings and how many the houses allow
/// (MAX_EXCHANGE_REGISTER_COUNT, the "houseexp" _ItemExChangeMaxCount of the player's houses, which
/// VillageTask sets from the structure info of the player's village), and the requests of the
/// exchange screens. A reply goes to the screen that asked, by the callback name it gave, through
/// EtMessenger.
/// </summary>
public class ExchangeTask : Task<ExchangeTask>, IDnNetMsg, IDnNetMsgWorker
{
	public DnNetMsgOperator NetMsgOperator { get; private set; }

	public int MAX_EXCHANGE_REGISTER_COUNT = 0;

	// How many items the player has on sale now.
	public int registerCount = 0;

	private string m_szRegisterCallBack = string.Empty;
	private string m_szSearchCallBack = string.Empty;
	private string m_szRegisterListCallBack = string.Empty;
	private string m_szBuyCallBack = string.Empty;
	private string m_szRegisterCancelCallBack = string.Empty;

	public ExchangeTask()
	{
		NetMsgOperator = new DnNetMsgOperator( this );
		Instance = this;
	}

	public override void Destroy()
	{
		Singleton<PmNetworkManager>.Instance.RemoveNetMsgWorker( this );
	}

	/// <summary>
	/// Puts nCount of the inventory item nSerialID on sale for nSellPrice in all.
	/// </summary>
	public void RequestRegister( long nSerialID, int nSellPrice, int nCount, string szCallBack )
	{
		m_szRegisterCallBack = szCallBack;

		DnReqExchangeRegister kPacket = new DnReqExchangeRegister();
		kPacket.m_nSerialID = nSerialID;
		kPacket.m_nSellPrice = nSellPrice;
		kPacket.m_nCount = (byte)nCount;
		Singleton<PmNetworkManager>.Instance.SendWebPacketExchange( DnProtocol.eSubCommand_Exchange.REGISTER, kPacket );
	}

	// Looks for the products on sale that the search names.
	public void RequestSearch( DnReqExchangeSearch kSearch, string szCallBack )
	{
		m_szSearchCallBack = szCallBack;
		Singleton<PmNetworkManager>.Instance.SendWebPacketExchange( DnProtocol.eSubCommand_Exchange.SEARCH, kSearch );
	}

	// Asks for the player's own listings.
	public void RequestRegisterList( string szCallBack )
	{
		m_szRegisterListCallBack = szCallBack;
		Singleton<PmNetworkManager>.Instance.SendWebPacketExchange( DnProtocol.eSubCommand_Exchange.REGISTER_LIST, new DnReqExchangeRegisterList() );
	}

	// Buys another player's product: its price in gold is paid, and the item comes by mail.
	public void RequestBuy( long nProductID, string szCallBack )
	{
		m_szBuyCallBack = szCallBack;

		DnReqExchangeBuy kPacket = new DnReqExchangeBuy();
		kPacket.m_nProductID = nProductID;
		Singleton<PmNetworkManager>.Instance.SendWebPacketExchange( DnProtocol.eSubCommand_Exchange.BUY, kPacket );
	}

	// Takes one of the player's products off sale; the item comes back by mail.
	public void RequestRegisterCancel( long nProductID, string szCallBack )
	{
		m_szRegisterCancelCallBack = szCallBack;

		DnReqExchangeRegisterCancel kPacket = new DnReqExchangeRegisterCancel();
		kPacket.m_nProductID = nProductID;
		Singleton<PmNetworkManager>.Instance.SendWebPacketExchange( DnProtocol.eSubCommand_Exchange.REGISTER_CANCEL, kPacket );
	}

	[DnRPC_Exchange( DnProtocol.eSubCommand_Exchange.REGISTER )]
	private void OnResRegister( DnResExchangeRegister kResponse )
	{
		if( kResponse.m_nResult == (int)DnProtocol.eResult.SUCCESS )
		{
			++registerCount;

			// What is left of the item stays in the inventory.
			DnItem kItem = Task<PlayerTask>.Instance.Inventory.GetFindItemUniqueID( kResponse.m_nItemSerialID );
			if( kItem != null )
			{
				if( kResponse.m_nItemRemainCount > 0 )
					kItem.m_nCount = kResponse.m_nItemRemainCount;
				else
					Task<PlayerTask>.Instance.Inventory.RemoveItem( kResponse.m_nItemSerialID );
			}
		}

		if( !string.IsNullOrEmpty( m_szRegisterCallBack ) )
			EtMessenger<DnResExchangeRegister>.Broadcast( m_szRegisterCallBack, kResponse, MessengerMode.DONT_REQUIRE_LISTENER );
	}

	[DnRPC_Exchange( DnProtocol.eSubCommand_Exchange.SEARCH )]
	private void OnResSearch( DnResExchangeSearch kResponse )
	{
		if( !string.IsNullOrEmpty( m_szSearchCallBack ) )
			EtMessenger<DnResExchangeSearch>.Broadcast( m_szSearchCallBack, kResponse, MessengerMode.DONT_REQUIRE_LISTENER );
	}

	[DnRPC_Exchange( DnProtocol.eSubCommand_Exchange.REGISTER_LIST )]
	private void OnResRegisterList( DnResExchangeRegisterList kResponse )
	{
		if( kResponse.m_nResult == (int)DnProtocol.eResult.SUCCESS )
			registerCount = kResponse.m_kProducts.Length;

		if( !string.IsNullOrEmpty( m_szRegisterListCallBack ) )
			EtMessenger<DnResExchangeRegisterList>.Broadcast( m_szRegisterListCallBack, kResponse, MessengerMode.DONT_REQUIRE_LISTENER );
	}

	// m_nResultCash is the gold the buyer has left (the exchange is paid in gold); the item is in
	// the mail, which is counted again.
	[DnRPC_Exchange( DnProtocol.eSubCommand_Exchange.BUY )]
	private void OnResBuy( DnResExchangeBuy kResponse )
	{
		if( kResponse.m_nResult == (int)DnProtocol.eResult.SUCCESS )
		{
			Task<PlayerTask>.Instance.Inventory.SetGold( kResponse.m_nResultCash );
			Task<PostTask>.Instance.CheckRequestPost();
		}

		if( !string.IsNullOrEmpty( m_szBuyCallBack ) )
			EtMessenger<DnResExchangeBuy>.Broadcast( m_szBuyCallBack, kResponse, MessengerMode.DONT_REQUIRE_LISTENER );
	}

	[DnRPC_Exchange( DnProtocol.eSubCommand_Exchange.REGISTER_CANCEL )]
	private void OnResRegisterCancel( DnResExchangeRegisterCancel kResponse )
	{
		if( kResponse.m_nResult == (int)DnProtocol.eResult.SUCCESS )
		{
			registerCount = System.Math.Max( 0, registerCount - 1 );
			Task<PostTask>.Instance.CheckRequestPost();
		}

		if( !string.IsNullOrEmpty( m_szRegisterCancelCallBack ) )
			EtMessenger<DnResExchangeRegisterCancel>.Broadcast( m_szRegisterCancelCallBack, kResponse, MessengerMode.DONT_REQUIRE_LISTENER );
	}
}
