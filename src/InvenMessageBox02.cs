/*
 * Confirmation box for buying more inventory slots. Awake publishes the static Instance and finds
 * its child widgets by name. Open shows the box and fills in the slot gain and price from the
 * inventorylimit row of the current maximum. OnInvenBuy re-checks the next step and the funds,
 * asks the inventory to upgrade, then closes.
 */
using UnityEngine;
using TableCommon;

public class InvenMessageBox02 : MonoBehaviour
{	
	public static InvenMessageBox02 Instance = null;

	UILabel		mLblMessage;

	UILabel		mLblCashGold;
	UISprite	mSprCashGold;
		
	/// <summary>
	/// nMaxInvenCount is the table key for the price; nNextInvenCount is used only for the slot
	/// gain in the message.
	/// </summary>
	public void Open( int nMaxInvenCount, int nNextInvenCount )
	{
		NGUITools.SetActive( gameObject, true );
		InventoryUI.Instance.OnHideItemDetailInfo();
		SetSlotExtension( nMaxInvenCount, nNextInvenCount );

	}

	void Awake()
	{
		Instance = this;

		mLblMessage			= SundriesFunc.GetComponentInChildren< UILabel >( gameObject, "InvenSlot_Message", false );
		mLblCashGold		= SundriesFunc.GetComponentInChildren< UILabel >( gameObject, "Label_Cash", false );
		mSprCashGold		= SundriesFunc.GetComponentInChildren< UISprite >( gameObject, "CashIcon", false );
	}

	void SetSlotExtension( int nMaxInvenCount, int nNextInvenCount )
	{		
		THinventorylimit table = Singleton< DnTableMng >.Instance.GetItem< THinventorylimit >( nMaxInvenCount, false );
		if( null == table ) return;

		if( null != mLblMessage )
		{
			// The number shown is the added slots, so 60 current and 70 next gives 10.
			mLblMessage.text = string.Format( Singleton< UIStringMng >.Instance.GetString( 4765 ), 
				Singleton< UIStringMng >.Instance.GetString( 4767 ), ( nNextInvenCount - nMaxInvenCount ) );
		}		
		int nCostGold = table._UpgradeCostGold;
		int nCostCash = table._UpgradeCostCash;

		// A row with no gold cost is priced in cash; otherwise the gold price is shown even if a
		// cash price exists. '{0:#,0}' groups thousands, so 12000 reads 12,000 in an English
		// culture.
		if( 0 == nCostGold )
		{
			mSprCashGold.spriteName = DnGameAttribute.GetWealthTypeIconName( WealthType.Cash );
			if( null != mLblCashGold ) mLblCashGold.text = string.Format( "{0:#,0}", nCostCash );	
		}
		else
		{
			mSprCashGold.spriteName = DnGameAttribute.GetWealthTypeIconName( WealthType.Gold );
			if( null != mLblCashGold ) mLblCashGold.text = string.Format( "{0:#,0}", nCostGold );
		}
	}

	public void Close()
	{
		NGUITools.SetActive( gameObject, false );
	}

	void OnClose()
	{
		Close();
	}

	void OnInvenBuy()
	{		
		PlayerTask task = Singleton<TaskManager>.Instance.GetTask<PlayerTask>();
		if( null == task ) return;

		EtTable tlbInvenLimit = Singleton< DnTableMng >.Instance.GetTable( "inventorylimit" );
		if( null == tlbInvenLimit ) return;

		int nTargetCount = 0;
		bool bMatch = false;

		// Takes the table ID that comes right after the current base count in the ID list; if the
		// count is missing or last, nTargetCount stays 0 and the purchase stops.
		foreach( int nCount in tlbInvenLimit.GetTableIDList() )
		{			
			if( true == bMatch )
			{
				nTargetCount = nCount;
				break;
			}

			if( task.Inventory.BaseInvenCount == nCount )
			{
				bMatch = true;
			}
		}	

		if( 0 == nTargetCount || task.Inventory.BaseInvenCount >= nTargetCount ) return;

		// Prices come from the row of the current base count, not from the values Open was given.
		THinventorylimit table = tlbInvenLimit.GetItem< THinventorylimit >( task.Inventory.BaseInvenCount, false );
		if( null == table ) return;

		int nCostGold = table._UpgradeCostGold;
		int nCostCash = table._UpgradeCostCash;

		// Gold is checked before cash, and a row with both prices needs both; any shortfall opens
		// the store prompt with that currency and its price.
		if( false == task.Inventory.IsEnoughGold( nCostGold ) )
		{
			CashStoreNotEnoughMessageBox pCSNE = MonoSingleton<UIManager>.instance.OpenUI(UIList.CashStoreNotEnoughMessageBox) as CashStoreNotEnoughMessageBox;
			pCSNE.Set( PurchaseType.Gold, nCostGold, string.Empty );
			return;
		}

		if( false == task.Inventory.IsEnoughCash( nCostCash ) )
		{
			CashStoreNotEnoughMessageBox pCSNE = MonoSingleton<UIManager>.instance.OpenUI(UIList.CashStoreNotEnoughMessageBox) as CashStoreNotEnoughMessageBox;
			pCSNE.Set( PurchaseType.DragonStone, nCostCash, string.Empty );
			return;
		}

		// The upgrade is requested only after both checks pass, and the box closes without waiting
		// for the reply.
		task.Inventory.RequestInventoryUpgrade();

		OnClose();
	}
	
	void InvenMessageResult( MessageBox.MessageBoxReturnType eReturnType, object objParam )
	{
		OnClose();
	}
}
