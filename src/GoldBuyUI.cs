using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Buying gold, keys or tickets with dragon stones (cash): the price and the amount of the next
/// buy come from the money buy table's row for the wealth at its repeat count, and every buy of a
/// period costs more. Buy sends System/WEALTH_EXCHANGE_2; ItemStoreTask takes the reply and shows
/// the next buy here.
/// </summary>
public class GoldBuyUI : GeneralUI
{
	public UILabel lblTitle;
	public UILabel lblPrice;
	public UILabel lblAmount;
	public UILabel lblBuyCount;
	public UISprite sprIcon;

	private DnWealthInfoNet m_kInfo;
	private THmoneybuy m_kPrice;

	public void Disp( DnWealthInfoNet kInfo )
	{
		m_kInfo = kInfo;
		m_kPrice = GetPrice( kInfo );

		WealthType eWealth = (WealthType)kInfo.m_nWealthType;
		if( lblTitle != null )
			lblTitle.text = DnGameAttribute.WealthType2String( eWealth );
		if( sprIcon != null )
			SundriesFunc.ChangeSpriteIcon( sprIcon, DnGameAttribute.GetWealthTypeIconName( eWealth ) );
		if( lblPrice != null )
			lblPrice.text = m_kPrice != null ? string.Format( "{0:#,0}", m_kPrice._PriceStone ) : "-";
		if( lblAmount != null )
			lblAmount.text = m_kPrice != null ? string.Format( "{0:#,0}", m_kPrice._BuyAmount ) : "-";
		if( lblBuyCount != null )
			lblBuyCount.text = string.Format( "{0}", kInfo.m_nBuyLimitCnt );
	}

	/// <summary>
	/// The row of the next buy: the one of the wealth after the repeat count; past the last row
	/// the last row's price holds.
	/// </summary>
	public static THmoneybuy GetPrice( DnWealthInfoNet kInfo )
	{
		THmoneybuy kLast = null;
		List<ITableHeader> listRow = Singleton<DnTableMng>.Instance.Value2ItemList<int>( "moneybuy", "_BuyType", kInfo.m_nWealthType, false, false ) ?? new List<ITableHeader>();
		foreach( THmoneybuy kRow in listRow )
		{
			if( kRow._RepeatCount == kInfo.m_nRepeatCnt + 1 )
				return kRow;
			if( kLast == null || kRow._RepeatCount > kLast._RepeatCount )
				kLast = kRow;
		}
		return kLast;
	}

	void OnBuy()
	{
		if( m_kInfo == null || m_kPrice == null )
			return;

		if( Task<PlayerTask>.Instance.Inventory.IsEnoughCash( m_kPrice._PriceStone ) == false )
		{
			CashStoreNotEnoughMessageBox kBox = MonoSingleton<UIManager>.instance.OpenUI( UIList.CashStoreNotEnoughMessageBox ) as CashStoreNotEnoughMessageBox;
			if( kBox != null )
				kBox.Set( PurchaseType.DragonStone, m_kPrice._PriceStone, string.Empty );
			return;
		}

		DnReqSystemWealthExchange_2 kRequest = new DnReqSystemWealthExchange_2();
		kRequest.m_nBuyType = m_kInfo.m_nWealthType;
		Singleton<PmNetworkManager>.Instance.SendWebPacketSystem( DnProtocol.eSubCommand_System.WEALTH_EXCHANGE_2, kRequest );
	}

	void OnCancel()
	{
		OnClose();
	}
}
