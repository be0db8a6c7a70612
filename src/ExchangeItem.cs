/*
 * One listing entry in the exchange list. SetInfo stores the product and its on-sale flag and
 * shows the price with thousands separators. Selecting the entry opens ExchangeDetailInfoUI with
 * the same product and flag.
 */
using UnityEngine;

public class ExchangeItem : MonoBehaviour
{
	public DnProduct	product = null;
	
	UILabel	sellPrice;	// 가격표시

	bool	onSaleItem = false;

	//-----------------------------------------------------
	void Awake()
	{
		sellPrice = SundriesFunc.GetComponentInChildren< UILabel >( gameObject,"Gold_text" );
	}
	
	void Start()
	{
	}
	//-----------------------------------------------------
	public void SetInfo( DnProduct productItem, bool onSale )
	{
		product = productItem;
		onSaleItem = onSale;
		sellPrice.text = string.Format( "{0:#,0}", productItem.m_nSellPrice );
	}

	void OnSelectItem( bool bChecked )
	{	// 부모 Widget에 자신정보를 넘긴다.
		// bChecked is not read, so every selection event opens the detail popup.
		ExchangeDetailInfoUI.Instance.OpenUI( product, onSaleItem );
	}
	//-----------------------------------------------------
	void Update()
	{
	}
	
//-----------------------------------------------------
	void OnExchangeAction()
	{
	}
}
