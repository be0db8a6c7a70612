using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's wealth, bag sizes and the items in the bag (what no character wears), as the login
/// reply, the inventory reply and the replies that change items give them. The items live under
/// one object that stays across scene loads; a new inventory (a new login) lets the last one's
/// items go. An item that comes after the bag was first filled is new until the bag is filled
/// again.
/// </summary>
public class DnInventory
{
	private static GameObject s_goRoot;

	private List<DnItem> m_listItem = new List<DnItem>();
	private HashSet<long> m_setNewItem = new HashSet<long>();
	private Dictionary<long, DnCard> m_dicCard = new Dictionary<long, DnCard>();
	private bool m_bLoaded = false;

	public long Gold { get; private set; }
	public int ChargeCash { get; private set; }
	public int GameCash { get; private set; }
	public short Star { get; private set; }
	public short BaseInvenCount { get; set; }
	public short ClearRankInvenCount { get; set; }
	// Whether the dungeon last entered was paid for with the free (default) key.
	public bool UsedDefaultKey { get; set; }

	public DnInventory()
	{
		if( s_goRoot != null )
			Object.Destroy( s_goRoot );
		s_goRoot = new GameObject( "Inventory" );
		Object.DontDestroyOnLoad( s_goRoot );
	}

	// Bought and earned cash together.
	public int Cash
	{
		get { return ChargeCash + GameCash; }
	}

	public void SetWealth( long nGold, int nChargeCash, int nGameCash, short nStar )
	{
		Gold = nGold;
		SetCash( nChargeCash, nGameCash );
		Star = nStar;
	}

	public void SetCash( int nChargeCash, int nGameCash )
	{
		ChargeCash = nChargeCash;
		GameCash = nGameCash;
	}

	public void SetGold( long nGold )
	{
		Gold = nGold;
	}

	public void SetStar( short nStar )
	{
		Star = nStar;
	}

	public bool IsEnoughGold( long nGold )
	{
		return Gold >= nGold;
	}

	public bool IsEnoughCash( long nCash )
	{
		return Cash >= nCash;
	}

	#region Bag size

	public int MaxInventoryCount
	{
		get { return BaseInvenCount + ClearRankInvenCount; }
	}

	// Each item takes one place, whatever its count.
	public int CurrentInventoryCount
	{
		get { return m_listItem.Count; }
	}

	public int RemainInventoryCount
	{
		get { return Mathf.Max( 0, MaxInventoryCount - CurrentInventoryCount ); }
	}

	public bool IsInventoryFull
	{
		get { return CurrentInventoryCount >= MaxInventoryCount; }
	}

	/// <summary>
	/// Asks the server for the next bag size (System/INVENTORY_UPGRADE); ItemTask takes the reply.
	/// </summary>
	public void RequestInventoryUpgrade()
	{
		DnReqSystemInventoryUpgrade kRequest = new DnReqSystemInventoryUpgrade();
		kRequest.m_nCurrentInventoryCount = BaseInvenCount;
		Singleton<PmNetworkManager>.Instance.SendWebPacketSystem( DnProtocol.eSubCommand_System.INVENTORY_UPGRADE, kRequest );
	}

	#endregion

	#region Items

	public List<DnItem> GetList()
	{
		return new List<DnItem>( m_listItem );
	}

	/// <summary>
	/// Fills the bag with the server's list; the items held before go.
	/// </summary>
	public void SetItemList( DnItemNet[] kItemNets )
	{
		foreach( DnItem kItem in m_listItem )
		{
			if( kItem != null )
				Object.Destroy( kItem.gameObject );
		}
		m_listItem.Clear();
		m_setNewItem.Clear();
		m_dicCard.Clear();

		if( kItemNets != null )
		{
			foreach( DnItemNet kNet in kItemNets )
				SetItem( kNet, false );
		}
		m_bLoaded = true;
	}

	/// <summary>
	/// Takes the server's state of one item: a held item is changed to it, or leaves when its
	/// count is 0; an item not held comes in. False when the item cannot be made (no such item).
	/// </summary>
	public bool SetItem( DnItemNet kNet )
	{
		return SetItem( kNet, true );
	}

	private bool SetItem( DnItemNet kNet, bool bNew )
	{
		if( kNet == null || kNet.SerialID == 0 )
			return false;

		DnItem kItem = GetFindItemUniqueID( kNet.SerialID );
		if( kNet.Count <= 0 || kNet.ItemID == 0 )
		{
			if( kItem != null )
				RemoveItem( kNet.SerialID );
			return kItem != null;
		}

		if( kItem != null && kItem.m_nClassID == kNet.ItemID )
		{
			kItem.SetItemNet( kNet );
			m_dicCard.Remove( kNet.SerialID );
			return true;
		}

		if( kItem != null )
			RemoveItem( kNet.SerialID );

		kItem = DnItem.Create( kNet, true );
		if( kItem == null )
			return false;

		AddItem( kItem );
		if( bNew && m_bLoaded )
			m_setNewItem.Add( kItem.UniqueID );
		return true;
	}

	/// <summary>
	/// Puts an item object into the bag (one a character took off).
	/// </summary>
	public void AddItem( DnItem kItem )
	{
		if( kItem == null || m_listItem.Contains( kItem ) )
			return;

		DnItem kSame = kItem.UniqueID != 0 ? GetFindItemUniqueID( kItem.UniqueID ) : null;
		if( kSame != null )
			RemoveItem( kSame.UniqueID );

		kItem.transform.parent = s_goRoot.transform;
		m_listItem.Add( kItem );
	}

	/// <summary>
	/// Takes the item out of the bag, its object is kept (a character puts it on).
	/// </summary>
	public DnItem TakeItem( long nUniqueID )
	{
		DnItem kItem = GetFindItemUniqueID( nUniqueID );
		if( kItem == null )
			return null;

		m_listItem.Remove( kItem );
		m_setNewItem.Remove( nUniqueID );
		m_dicCard.Remove( nUniqueID );
		kItem.transform.parent = null;
		return kItem;
	}

	/// <summary>
	/// The item leaves the bag and is destroyed (sold, used up, broken up).
	/// </summary>
	public void RemoveItem( long nUniqueID )
	{
		DnItem kItem = TakeItem( nUniqueID );
		if( kItem != null )
		{
			// Its ID is free at once for the item that takes its place (the object goes at the frame's end).
			if( CSmartList<DnItem>.FindFromUniqueID( nUniqueID ) == kItem )
				CSmartList<DnItem>.Remove( nUniqueID );
			Object.Destroy( kItem.gameObject );
		}
	}

	public DnItem GetFindItemUniqueID( long nUniqueID )
	{
		return m_listItem.Find( delegate( DnItem kItem ) { return kItem != null && kItem.UniqueID == nUniqueID; } );
	}

	public List<DnItem> GetFindItemItemID( int nItemID )
	{
		return m_listItem.FindAll( delegate( DnItem kItem ) { return kItem != null && kItem.m_nClassID == nItemID; } );
	}

	// How many of the item the bag holds, all its stacks together.
	public int GetItemCount( int nItemID )
	{
		int nCount = 0;
		foreach( DnItem kItem in GetFindItemItemID( nItemID ) )
			nCount += kItem.m_nCount;
		return nCount;
	}

	public bool IsEnoughItemCount( int nItemID, int nCount )
	{
		return GetItemCount( nItemID ) >= nCount;
	}

	public bool IsNewItem( long nUniqueID )
	{
		return m_setNewItem.Contains( nUniqueID );
	}

	public int GetNewItemCount()
	{
		return m_setNewItem.Count;
	}

	/// <summary>
	/// The skill cards of the bag: the items that the skill card table names, each at its enchant
	/// level (at least 1). A card keeps its object while its item stays unchanged.
	/// </summary>
	public List<DnCard> GetSkillCardList()
	{
		List<DnCard> listCard = new List<DnCard>();
		foreach( DnItem kItem in m_listItem )
		{
			if( kItem == null )
				continue;
			DnCard kCard;
			if( !m_dicCard.TryGetValue( kItem.UniqueID, out kCard ) )
			{
				if( Singleton<DnTableMng>.Instance.GetItem<THskillcard>( kItem.m_nClassID, false ) == null )
					continue;
				kCard = new DnCard( kItem.UniqueID, kItem.m_nClassID, Mathf.Max( 1, kItem.EnchantCount ) );
				m_dicCard.Add( kItem.UniqueID, kCard );
			}
			listCard.Add( kCard );
		}
		return listCard;
	}

	#endregion
}
