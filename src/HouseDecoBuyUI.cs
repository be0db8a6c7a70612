using System.Text;
using UnityEngine;

/// <summary>
/// The box that asks whether to buy what is tried on a house (HouseDecoButtonUI's buy button):
/// the decorations and the paint, and their price in cash and gold.
/// </summary>
public class HouseDecoBuyUI : MonoBehaviour
{
	public static HouseDecoBuyUI Instance = null;

	UILabel mLblCashPrice;
	UILabel mLblGoldPrice;
	UILabel mLblItems;

	DnHouseBase mdnHouseBase;

	void Awake()
	{
		mLblCashPrice = SundriesFunc.GetComponentInChildren<UILabel>( gameObject, "Cash_Price", true );
		mLblGoldPrice = SundriesFunc.GetComponentInChildren<UILabel>( gameObject, "Gold_Price", true );
		mLblItems = SundriesFunc.GetComponentInChildren<UILabel>( gameObject, "Label_Items", true );
		Instance = this;
	}

	public void Open( bool bOpen )
	{
		NGUITools.SetActive( gameObject, bOpen );
		if( !bOpen )
			mdnHouseBase = null;
	}

	public void SetDecoInfo( DnHouseBase houseBase, int nCash, int nGold )
	{
		mdnHouseBase = houseBase;

		if( null != mLblCashPrice )
			mLblCashPrice.text = nCash.ToString();
		if( null != mLblGoldPrice )
			mLblGoldPrice.text = nGold.ToString();

		if( null == mLblItems || null == houseBase )
			return;

		// The names of the shop entries tried on, one a line.
		StringBuilder sb = new StringBuilder();
		CashTask cashTask = Singleton<TaskManager>.Instance.GetTask<CashTask>();
		if( null != cashTask )
		{
			foreach( int nDecoID in houseBase.PreviewDecoTargetItemIDs )
			{
				CashTask.CashItemInfo item = cashTask.GetCashItemInfo( DnShop_Common.Category.Deco, nDecoID );
				if( null != item )
					sb.AppendLine( item.name );
			}
			if( 0 != houseBase.nPreviewPaintColorTableID )
			{
				CashTask.CashItemInfo item = cashTask.GetCashItemInfo( DnShop_Common.Category.Paint, houseBase.nPreviewPaintColorTableID );
				if( null != item )
					sb.AppendLine( item.name );
			}
		}
		mLblItems.text = sb.ToString().TrimEnd();
	}

	void OnOK()
	{
		if( null != mdnHouseBase )
			Task<CashTask>.Instance.RequestBuyDeco( mdnHouseBase );
		Open( false );
	}

	void OnCancel()
	{
		Open( false );
	}
}
