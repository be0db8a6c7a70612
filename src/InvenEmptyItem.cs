/*
 * Shows the slot that offers an inventory extension. SetSlotExtension stores the current and next
 * counts, looks up the limit row keyed by the current maximum, and shows how many slots are added
 * and what that costs. Toggling the slot opens or closes the extension message box, which is also
 * closed when this slot is disabled.
 */
using UnityEngine;

using EnumPackets;

public class InvenEmptyItem : MonoBehaviour
{
	private UISprite mSprIcon		= null;	
	private UISprite mSprCashGoldIcon			= null;

	private UILabel mLblTitle		= null;
	private UILabel mLblCashGold			= null;

	private int mnMaxInvenCount		= 0;
	private int mnNextInvenCount	= 0;

	void Awake()
	{
		mLblTitle			= SundriesFunc.GetComponentInChildren<UILabel>( gameObject, "Level" );
		mLblCashGold		= SundriesFunc.GetComponentInChildren<UILabel>( gameObject, "Label_Cash" );

		mSprCashGoldIcon	= SundriesFunc.GetComponentInChildren<UISprite>( gameObject, "CashIcon" );
		mSprIcon			= SundriesFunc.GetComponentInChildren<UISprite>( gameObject, "Icon" );
		if (null != mSprIcon)
			mSprIcon.enabled = false;
	}

	public void SetSlotExtension(EtTable etTable, int nMaxInventoryCount, int nNextInventoryCount)
	{
		mnMaxInvenCount		= nMaxInventoryCount;
		mnNextInvenCount	= nNextInventoryCount;

		// With no row for this count, the counts are still stored but the labels keep their old
		// text.
		THinventorylimit inventorylimit = etTable.GetItem<THinventorylimit>(nMaxInventoryCount);
		if ( inventorylimit == null )
			return;

		if ( null != mLblTitle )
		{
			// For example, a max of 40 and a next of 50 shows 10.
			mLblTitle.text = string.Format( Singleton<UIStringMng>.Instance.GetString( 5690 ), ( nNextInventoryCount - nMaxInventoryCount ) );
		}

		int priceGold = inventorylimit._UpgradeCostGold;
		int priceCash = inventorylimit._UpgradeCostCash;

		// A gold cost of 0 means cash is shown; otherwise gold is shown and cash is ignored.
		// "{0:#,0}" adds group separators, e.g. 12000 becomes 12,000 where commas group digits.
		if (priceGold == 0)
		{
			mSprCashGoldIcon.spriteName = DnGameAttribute.GetWealthTypeIconName(WealthType.Cash);
			if (null != mLblCashGold)
			{
				mLblCashGold.text = string.Format("{0:#,0}", priceCash);
			}
		}
		else
		{
			mSprCashGoldIcon.spriteName = DnGameAttribute.GetWealthTypeIconName(WealthType.Gold);
			if (null != mLblCashGold)
			{
				mLblCashGold.text = string.Format("{0:#,0}", priceGold);
			}
		}
	}

	void OnSelectItem(bool bChecked)
	{
		Debug.Log("SetSelectItem()");

		if ( bChecked )
		{
			InvenMessageBox02.Instance.Open( mnMaxInvenCount, mnNextInvenCount );
		}
		else
		{
			InvenMessageBox02.Instance.Close();
		}
	}

	void OnDisable()
	{
		if (DnGUITools.IsActive(InvenMessageBox02.Instance.gameObject))
		{
			InvenMessageBox02.Instance.Close();
		}
	}

}
