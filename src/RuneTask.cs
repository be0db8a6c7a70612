using UnityEngine;

/// <summary>
/// The task of runes: a character's rune slots (DnActor.m_lstRune) and the requests that make a
/// rune from its recipe's plate (Item/MAKE_RUNE), put a rune into a slot or take it out
/// (Item/CHANGE_RUNE) and open a slot (Item/OPEN_RUNE_SLOT), with their replies, which change the
/// bag and the slots and show the rune tab again.
/// </summary>
public class RuneTask : Task<RuneTask>, IDnNetMsg, IDnNetMsgWorker
{
	public DnNetMsgOperator NetMsgOperator { get; private set; }

	public RuneTask()
	{
		NetMsgOperator = new DnNetMsgOperator( this );
		Instance = this;
	}

	public override void Destroy()
	{
		Singleton<PmNetworkManager>.Instance.RemoveNetMsgWorker( this );
	}

	#region Request

	// The rune of the recipe whose plate the item is.
	public void MakeRune( DnItem kPlate )
	{
		EtTable kTable = Singleton<DnTableMng>.Instance.GetTable( "runerecipe" );
		THrunerecipe kRecipe = kTable != null ? kTable.Value2Item<int>( "_PlateID", kPlate.m_nClassID ) as THrunerecipe : null;
		if( kRecipe == null )
			return;

		DnReqItemMakeRune kRequest = new DnReqItemMakeRune();
		kRequest.m_nRecipeTableID = kRecipe.TableID;
		kRequest.m_nPlateSerialID = kPlate.UniqueID;
		Singleton<PmNetworkManager>.Instance.SendWebPacketItem( DnProtocol.eSubCommand_Item.MAKE_RUNE, kRequest );
	}

	/// <summary>
	/// Puts the rune into the actor's first open empty slot, or (kPutOn null) takes the rune of
	/// kTakeOff's kind out of its slot.
	/// </summary>
	public void ChangeRune( DnActor kActor, DnItem kPutOn, DnItem kTakeOff )
	{
		int nSlot = kActor.m_lstRune.FindIndex( r => kPutOn != null ? r.m_bOpen && r.m_nRuneID == 0 : kTakeOff != null && r.m_nRuneID == kTakeOff.m_nClassID );
		if( nSlot < 0 )
		{
			MessageBoxUI.Show( Singleton<UIStringMng>.Instance.GetString( 10110 ) );
			return;
		}

		DnReqItemChangeRune kRequest = new DnReqItemChangeRune();
		kRequest.m_nCharacterID = kActor.UniqueID;
		kRequest.m_nRuneSlot = (byte)( nSlot + 1 );
		kRequest.m_nItemSerialID = kPutOn != null ? kPutOn.UniqueID : 0;
		Singleton<PmNetworkManager>.Instance.SendWebPacketItem( DnProtocol.eSubCommand_Item.CHANGE_RUNE, kRequest );
	}

	// Opens the actor's slot (from 1).
	public void OpenRuneSlot( DnActor kActor, int nSlot )
	{
		DnReqItemOpenRuneSlot kRequest = new DnReqItemOpenRuneSlot();
		kRequest.m_nCharacterID = kActor.UniqueID;
		kRequest.m_nRuneSlot = (byte)nSlot;
		Singleton<PmNetworkManager>.Instance.SendWebPacketItem( DnProtocol.eSubCommand_Item.OPEN_RUNE_SLOT, kRequest );
	}

	#endregion

	#region Response

	private static bool CheckResult( string szCommand, int nResult )
	{
		Debug.Log( string.Format( "[{0}] RESULT : {1}", szCommand, nResult ) );
		if( nResult == (int)DnProtocol.eResult.SUCCESS )
			return true;
		MessageBoxUI.Show( Singleton<UIStringMng>.Instance.GetString( 5019 ), string.Format( "ErrorCode : {0}", nResult ) );
		return false;
	}

	// The slot of the character's actor (from 1), null when the actor or the slot is not there.
	private static DnRuneNet FindSlot( long nCharacterID, int nSlot )
	{
		DnActor kActor = CSmartList<DnActor>.FindFromUniqueID( nCharacterID );
		return kActor != null && nSlot >= 1 && nSlot <= kActor.m_lstRune.Count ? kActor.m_lstRune[nSlot - 1] : null;
	}

	// The rune tab and the bag show what changed.
	private static void Refresh()
	{
		if( CharInfoUI._IS_INSTANCED && CharInfoUI.Instance.gameObject.activeSelf )
			CharInfoUI.Instance.OpenEquipRuneInfo();
		ItemTask.BroadcastRefresh( null );
	}

	[DnRPC_Item(DnProtocol.eSubCommand_Item.MAKE_RUNE)]
	void OnResItemMakeRune( DnResItemMakeRune kResponse )
	{
		if( !CheckResult( "MAKE_RUNE", kResponse.m_nResult ) )
			return;

		DnInventory kInventory = Task<PlayerTask>.Instance.Inventory;
		kInventory.SetGold( kResponse.m_nResultGold );
		ItemTask.ApplyUsedItems( kResponse.m_kUseItems );
		kInventory.SetItem( kResponse.m_kRuneItem );
		Refresh();
	}

	[DnRPC_Item(DnProtocol.eSubCommand_Item.CHANGE_RUNE)]
	void OnResItemChangeRune( DnResItemChangeRune kResponse )
	{
		if( !CheckResult( "CHANGE_RUNE", kResponse.m_nResult ) )
			return;

		DnInventory kInventory = Task<PlayerTask>.Instance.Inventory;
		DnRuneNet kSlot = FindSlot( kResponse.m_nCharacterID, kResponse.m_nRuneSlot );
		if( kSlot != null )
			kSlot.m_nRuneID = kResponse.m_nRuneID;
		if( kResponse.m_nItemSerialID != 0 )
			kInventory.RemoveItem( kResponse.m_nItemSerialID );
		if( kResponse.m_kRuneItem.SerialID != 0 )
		{
			DnItemNet kBack = new DnItemNet();
			kBack.SerialID = kResponse.m_kRuneItem.SerialID;
			kBack.ItemID = kResponse.m_kRuneItem.ItemID;
			kBack.Count = kResponse.m_kRuneItem.Count;
			kInventory.SetItem( kBack );
		}
		Refresh();
	}

	[DnRPC_Item(DnProtocol.eSubCommand_Item.OPEN_RUNE_SLOT)]
	void OnResItemOpenRuneSlot( DnResItemOpenRuneSlot kResponse )
	{
		if( !CheckResult( "OPEN_RUNE_SLOT", kResponse.m_nResult ) )
			return;

		Task<PlayerTask>.Instance.Inventory.SetGold( kResponse.m_nResultGold );
		DnRuneNet kSlot = FindSlot( kResponse.m_nCharacterID, kResponse.m_nRuneSlot );
		if( kSlot != null )
			kSlot.m_bOpen = true;
		Refresh();
	}

	#endregion
}
