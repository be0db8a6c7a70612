using System.Collections.Generic;

/// <summary>
/// The task of crafting: the replies to breaking items up (Item/CRAFT_BREAK_UP_ITEM) and to making
/// an item by a recipe (Item/CRAFT_MAKE_UP_ITEM), which change the bag and show the result.
/// </summary>
public class CraftItemTask : Task<CraftItemTask>, IDnNetMsg, IDnNetMsgWorker
{
	public DnNetMsgOperator NetMsgOperator { get; private set; }

	public CraftItemTask()
	{
		NetMsgOperator = new DnNetMsgOperator( this );
		Instance = this;
	}

	public override void Destroy()
	{
		Singleton<PmNetworkManager>.Instance.RemoveNetMsgWorker( this );
	}

	private static bool CheckResult( string szCommand, int nResult )
	{
		UnityEngine.Debug.Log( string.Format( "[{0}] RESULT : {1}", szCommand, nResult ) );
		if( nResult == (int)DnProtocol.eResult.SUCCESS )
			return true;
		MessageBoxUI.Show( Singleton<UIStringMng>.Instance.GetString( 5019 ), string.Format( "ErrorCode : {0}", nResult ) );
		return false;
	}

	[DnRPC_Item(DnProtocol.eSubCommand_Item.CRAFT_BREAK_UP_ITEM)]
	void OnResBreakUpItem( DnResBreakUpItem kResponse )
	{
		if( !CheckResult( "CRAFT_BREAK_UP_ITEM", kResponse.m_nResult ) )
			return;

		DnInventory kInventory = Task<PlayerTask>.Instance.Inventory;
		ItemTask.ApplyUsedItems( kResponse.m_kUseItems );
		foreach( DnItemNet kNet in kResponse.m_kResultItems )
			kInventory.SetItem( kNet );

		// The screen takes the broken items out of the bag and lists the bag again.
		if( CraftInfoUI._IS_INSTANCED && CraftInfoUI.Instance.GetBreakUpUI() != null )
			CraftInfoUI.Instance.GetBreakUpUI().BreakUpRefresh();

		if( CraftResultUI.Instance != null )
			CraftResultUI.Instance.Open( kResponse.m_kResultItems, eCRAFTRESULT_TYPE.BREAKUP );

		ItemTask.BroadcastRefresh( null );
	}

	/// <summary>
	/// The made item: the reply's result 0 is the recipe's item, 1 its special item (each shown by
	/// the success popup), any other a failure (shown by the result list).
	/// </summary>
	[DnRPC_Item(DnProtocol.eSubCommand_Item.CRAFT_MAKE_UP_ITEM)]
	void OnResMakeUpItem( DnResMakeUpItem kResponse )
	{
		if( !CheckResult( "CRAFT_MAKE_UP_ITEM", kResponse.m_nResult ) )
			return;

		DnInventory kInventory = Task<PlayerTask>.Instance.Inventory;
		kInventory.SetGold( kResponse.m_nResultGold );
		ItemTask.ApplyUsedItems( kResponse.m_kUseItems );
		foreach( DnItemNet kNet in kResponse.m_kResultItems )
			kInventory.SetItem( kNet );

		eCRAFTRESULT_TYPE eType = eCRAFTRESULT_TYPE.FAIL;
		if( kResponse.m_nMakeUpItmeResult == 0 )
			eType = eCRAFTRESULT_TYPE.DEFAULT_RESULT;
		else if( kResponse.m_nMakeUpItmeResult == 1 )
			eType = eCRAFTRESULT_TYPE.SPECIAL_RESULT;

		if( CraftInfoUI._IS_INSTANCED && CraftInfoUI.Instance.GetCraftUI() != null )
			CraftInfoUI.Instance.GetCraftUI().RefreshList( false );

		DnItem kMade = kResponse.m_kResultItems.Length > 0 ? kInventory.GetFindItemUniqueID( kResponse.m_kResultItems[0].SerialID ) : null;
		SuccessInfoPopUI kPopup = kMade != null ? MonoSingleton<UIManager>.instance.OpenUI( UIList.SuccessInfoPopUI ) as SuccessInfoPopUI : null;
		if( kPopup != null )
			kPopup.SetMakeItem( kMade, SuccessInfoPopUI.SUCCESS_INFO_POPUP_TYPE.SUCCESS_INFO_POPUP_MAKE );
		else if( CraftResultUI.Instance != null )
			CraftResultUI.Instance.Open( kResponse.m_kResultItems, eType );

		ItemTask.BroadcastRefresh( null );
	}
}
