/*
 * Detail popup for one exchange listing. OpenUI stores the product and builds a DnItem from its
 * item id, seed, count and enchant. It then fills in the price, the seller and a buy or cancel
 * button label, and Update refreshes the remaining time every frame. The action button sends a
 * cancel request for the player's own listing or a buy request otherwise. Response listeners exist
 * only while the popup is enabled. A success opens the completion popup with the built item,
 * removes the listing from ExchangeUI and closes.
 */
using UnityEngine;

public class ExchangeDetailInfoUI : MonoBehaviour
{
	public static ExchangeDetailInfoUI	Instance;

	private ItemDetailInfo				detailInfo		= null;		// 아이템 정보창

	private DnProduct					mProductItem	= null;		// 거래 아이템 정보
	private DnItem						mItem			= null;

	// 시간 Slider
    UISlider	elapsedTimeSlider;
	UILabel		elapsedTime;

	UILabel		btnName;

	UILabel		lblPrice;		// 가격처

	UILabel		sellerName;		// 판매자 표시

	UILabel		commissionPrice;
	UILabel		commissionDesc;
	GameObject	commissionRoot;
	GameObject	accountHyperLinkObj;	
	private UIImageButton btnAction;
	
	/// <summary>
	/// Chooses between cancel and buy for the action button, and between string ids 80902 and 80901
	/// for its label.
	/// </summary>
	bool		onSaleItem = false;

	//-----------------------------------------------------
	void Awake()
	{
		Instance = this;

		detailInfo = SundriesFunc.GetComponent<ItemDetailInfo>( gameObject );

		elapsedTimeSlider = SundriesFunc.GetComponentInChildren< UISlider >( gameObject, "Slider" );
		elapsedTime = SundriesFunc.GetComponentInChildren< UILabel >( gameObject, "Time" );

		btnName = SundriesFunc.GetComponentInChildren< UILabel >( gameObject, "ButtonLabel" );

		lblPrice = SundriesFunc.GetComponentInChildren< UILabel >( gameObject, "Label_Gold" );

		sellerName = SundriesFunc.GetComponentInChildren< UILabel >( gameObject, "SellerName" );

		commissionPrice = SundriesFunc.GetComponentInChildren< UILabel >( gameObject, "CommisionPrice" );
		commissionDesc = SundriesFunc.GetComponentInChildren< UILabel >( gameObject, "CommissionLabel" );
		commissionRoot = SundriesFunc.FindChildObject(gameObject, "Commission" );

		btnAction = SundriesFunc.GetComponentInChildren< UIImageButton >( gameObject, "Button_Buy" );
	}

	//-----------------------------------------------------[ UI OPEN & CLOSE ] 
	public void OpenUI(DnProduct productItem, bool onSale = false )
	{
		mProductItem = productItem;
		onSaleItem = onSale;
		// The item built for the previous listing is destroyed first, so each popup holds one
		// created item; it is kept for the result popup and the notice line.
		if( mItem != null )
			Object.DestroyImmediate( mItem.gameObject );
		mItem = DnItem.Create( productItem.m_nItemID, productItem.m_nSeed, productItem.m_nCount, productItem.m_nEnchant );

		// Activation triggers OnEnable, so the response listeners are registered before the action
		// button can send a request.
		gameObject.SetActiveRecursively( true );
		lblPrice.text = string.Format( "{0:#,0}", productItem.m_nSellPrice );
		sellerName.text = NetworkUtility.CharToString( productItem.m_szSellerNickName );
		btnName.text = Singleton< UIStringMng >.Instance.GetString( onSale ? 80902 : 80901 );
		// Called once here so the time text and slider are right before the first Update.
		RefreshTime();
	}

	void OnDisable()
	{
		if(accountHyperLinkObj != null)
			Object.DestroyImmediate(accountHyperLinkObj);

		// Removing on disable and adding on enable keeps one registration while the popup is open
		// and none while it is hidden.
		EtMessenger< DnResExchangeRegisterCancel >.RemoveListener( "OnRecvExchangeRegisterCancel", OnRecvExchangeRegisterCancel );
		EtMessenger< DnResExchangeBuy >.RemoveListener( "OnRecvExchangeBuy", OnRecvExchangeBuy );
	}

	void OnEnable()
	{
		EtMessenger< DnResExchangeRegisterCancel >.AddListener( "OnRecvExchangeRegisterCancel", OnRecvExchangeRegisterCancel );
		EtMessenger< DnResExchangeBuy >.AddListener( "OnRecvExchangeBuy", OnRecvExchangeBuy );
	}

	void OnDestroy()
	{
		if( mItem != null )
			Object.DestroyImmediate( mItem.gameObject );

		if(accountHyperLinkObj != null)
			Object.DestroyImmediate(accountHyperLinkObj);
	}

	//===============================================================
	void Update()
	{
		RefreshTime();
	}

	//===============================================================
	void RefreshTime()
	{
		// Remaining seconds are the expiry minus the current value, clamped at 0. For example,
		// 90061 seconds splits into 1 day, 1 hour, 1 minute and 1 second, and the format is chosen
		// by the largest non-zero unit.
		int totalSeconds = mProductItem.m_nExpireDate - DnDate.CurrentDiffSeconds();
        if( totalSeconds < 0) totalSeconds = 0;

        int days = totalSeconds / ( 60 * 60 * 24 );
        int hours = ( totalSeconds % ( 60 * 60 * 24 ) ) / ( 60 * 60 );
        int minutes = ( totalSeconds % ( 60 * 60 ) ) / 60;
        int seconds = totalSeconds % 60;

		if(days > 0)
			elapsedTime.text = string.Format(Singleton< UIStringMng >.Instance.GetString( (int)UISTRING_KEY.DN_UI_STRING_EXCHANGE_EXPIRE_TIME_0 ), days, hours, minutes, seconds);
		else if(hours > 0)
			elapsedTime.text = string.Format(Singleton< UIStringMng >.Instance.GetString( (int)UISTRING_KEY.DN_UI_STRING_EXCHANGE_EXPIRE_TIME_1 ), hours, minutes, seconds);
		else if(minutes > 0)
			elapsedTime.text = string.Format(Singleton< UIStringMng >.Instance.GetString( (int)UISTRING_KEY.DN_UI_STRING_EXCHANGE_EXPIRE_TIME_2 ), minutes, seconds);
		else
			elapsedTime.text = string.Format(Singleton< UIStringMng >.Instance.GetString( (int)UISTRING_KEY.DN_UI_STRING_EXCHANGE_EXPIRE_TIME_3 ), seconds);

		// Fraction of the registration limit still left. For example, a 24-hour limit (86400
		// seconds) with 43200 seconds remaining gives 0.5.
		elapsedTimeSlider.sliderValue = 1.0f / ( (GameModifire.EXCHANGE_REGISTER_LIMIT_HOUR)*60*60 ) * totalSeconds;
	}
	
	void OnClose()
	{
		if( mItem != null )
			Object.DestroyImmediate( mItem.gameObject );
		gameObject.SetActiveRecursively(false);
	}

	void OnExchangeAction()
	{
		if( onSaleItem )
			Task<ExchangeTask>.Instance.RequestRegisterCancel( mProductItem.m_nProductID, "OnRecvExchangeRegisterCancel" );
		else
			Task<ExchangeTask>.Instance.RequestBuy( mProductItem.m_nProductID, "OnRecvExchangeBuy" );
	}
	
	//--------------------------------------[ 거래 요청 결과 ]--
	void OnRecvExchangeRegisterCancel( DnResExchangeRegisterCancel kResponse )
	{	
		// A failed cancel does nothing, and the popup stays open.
		if( kResponse.m_nResult != (int)DnResult.SUCCESS )		
			return;

		// The completion popup reads mItem before OnClose destroys it, so this order must stay.
		ExchangeCompleteBuyCancelUI.Instance.OpenUI( mItem, false);
		ExchangeUI.Instance.RemoveChildItem( kResponse.m_nProductID );
		
		OnClose();
	}
	//--------------------------------------[ 구입 요청 결과 ]--
	void OnRecvExchangeBuy( DnResExchangeBuy kResponse )
	{	// 결과에 대한 처리

		// Both reserve results show a message, drop the listing and close. Any other failing code
		// leaves the popup unchanged.
		switch ( kResponse.m_nResult )
		{
			case (int)DnResult.RESERVE_BUY_PRODUCT            :				     
				MessageBoxUI.Show( Singleton< UIStringMng >.Instance.GetString( (int)UISTRING_KEY.DN_UI_STRING_EXCHANGE_BUY_RETRY ) );
				ExchangeUI.Instance.RemoveChildItem( kResponse.m_nProductID );
				OnClose();
				break;
			case (int)DnResult.RESERVE_BUY            :				     
				MessageBoxUI.Show( Singleton< UIStringMng >.Instance.GetString( (int)UISTRING_KEY.DN_UI_STRING_EXCHANGE_BUY_MONEY ) );
				ExchangeUI.Instance.RemoveChildItem( kResponse.m_nProductID );
				OnClose();
				break;
			case (int)DnResult.SUCCESS:	
				// The notice is built from UI string 6106, the item and the price with thousands
				// separators, and shows for 3 seconds.
				string noticeMsg = string.Format("{0}{1}{2}{3}", XMLString.MakeBeginUIString(6106), XMLString.MakeItem(mItem),
				XMLString.MakeParam(string.Format("{0:#,0}",kResponse.m_nBuyPrice)), XMLString.MakeEndUIString());
				LineMessage.Show( noticeMsg ,3.0f );

				ExchangeCompleteBuyCancelUI.Instance.OpenUI( mItem );	// 성공했을때는 팝업Open

				ExchangeUI.Instance.RemoveChildItem( kResponse.m_nProductID );
		        OnClose();
				break;
		}
	}
}
