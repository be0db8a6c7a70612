using UnityEngine;

/// <summary>
/// The message that the player has too little of a wealth for a price: it names the wealth and the
/// price. OK goes to where that wealth is bought (the cash store, or the gold, key or ticket buying
/// screen) and broadcasts the event named with Set, if any; Cancel only closes.
/// </summary>
public class CashStoreNotEnoughMessageBox : GeneralUI
{
	public UILabel lblTitle;
	public UILabel lblValue;
	public UISprite sprIcon;

	private PurchaseType m_eType = PurchaseType.Gold;
	private string m_szEvent = string.Empty;

	public void Set( PurchaseType eType, long nValue, string szEvent = "" )
	{
		m_eType = eType;
		m_szEvent = szEvent ?? string.Empty;

		WealthType eWealth = ToWealthType( eType );
		if( lblTitle != null )
			lblTitle.text = DnGameAttribute.WealthType2String( eWealth );
		if( lblValue != null )
			lblValue.text = string.Format( "{0:#,0}", nValue );
		if( sprIcon != null )
			SundriesFunc.ChangeSpriteIcon( sprIcon, DnGameAttribute.GetWealthTypeIconName( eWealth ) );
	}

	// A cash store item that costs more dragon stones than the player holds.
	public void Set( THcashbuy kInfo )
	{
		Set( PurchaseType.DragonStone, (long)kInfo._PurchasePrice );
	}

	private static WealthType ToWealthType( PurchaseType eType )
	{
		switch( eType )
		{
		case PurchaseType.Gold:			return WealthType.Gold;
		case PurchaseType.DragonStone:	return WealthType.Cash;
		case PurchaseType.Key:			return WealthType.Key;
		case PurchaseType.RealMoney:	return WealthType.RealMoney;
		case PurchaseType.Ticket:		return WealthType.Ticket;
		}
		return WealthType.NONE;
	}

	void OnOK()
	{
		OnClose();

		if( m_eType == PurchaseType.DragonStone )
		{
			MonoSingleton<UIManager>.instance.OpenUI( UIList.Shop_CashStoreUI );
		}
		else
		{
			byte nWealth = (byte)ToWealthType( m_eType );
			if( Task<ItemStoreTask>.Instance.m_DicWealthInfo.ContainsKey( nWealth ) )
			{
				GoldBuyUI kBuy = MonoSingleton<UIManager>.instance.OpenUI( UIList.GoldBuyUI ) as GoldBuyUI;
				if( kBuy != null )
					kBuy.Disp( Task<ItemStoreTask>.Instance.m_DicWealthInfo[nWealth] );
			}
		}

		if( !string.IsNullOrEmpty( m_szEvent ) )
			EtMessenger.Broadcast( m_szEvent, MessengerMode.DONT_REQUIRE_LISTENER );
	}

	void OnCancel()
	{
		OnClose();
	}
}
