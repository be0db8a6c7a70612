using System.Collections.Generic;

/// <summary>
/// The market's random item offer as the server last sent it: the seed it is drawn from, when it
/// is renewed and which of its slots were bought. The offer is the item store rows that have a
/// rate (the random ones), drawn by the seed, one a slot.
/// </summary>
public class RandomItemStore
{
	public int m_nRandomItemSeed;
	public int m_nRandomItemUpdateSeconds;
	public bool[] m_bBuys = new bool[0];
	// The rows offered, one a slot, in slot order.
	public List<THitemstore> m_lstRandomItemStore = new List<THitemstore>();

	public void Set( DnResItemRandomItemStore kResponse )
	{
		m_nRandomItemSeed = kResponse.m_nRandomItemSeed;
		m_nRandomItemUpdateSeconds = kResponse.m_nRandomItemUpdateSeconds;
		m_bBuys = kResponse.m_bBuys;
		MakeList();
	}

	// A renewed offer: a new seed and time, nothing bought.
	public void Set( DnResItemRandomItemStoreRenew kResponse )
	{
		m_nRandomItemSeed = kResponse.m_nRandomItemSeed;
		m_nRandomItemUpdateSeconds = kResponse.m_nRandomItemUpdateSeconds;
		m_bBuys = new bool[m_bBuys.Length > 0 ? m_bBuys.Length : 8];
		MakeList();
	}

	// Seconds until the offer is renewed (0 when it is due).
	public int RemainResetSeconds
	{
		get { return System.Math.Max( 0, m_nRandomItemUpdateSeconds - Singleton<PmNetworkManager>.Instance.NowDiffSeconds() ); }
	}

	/// <summary>
	/// Whether the offer's slot of the row was bought already (true: sold out).
	/// </summary>
	public bool CanBuyRandomItemByTableID( int nTableID )
	{
		int nSlot = m_lstRandomItemStore.FindIndex( delegate( THitemstore row ) { return row.TableID == nTableID; } );
		return nSlot >= 0 && nSlot < m_bBuys.Length && m_bBuys[nSlot];
	}

	// The slot of the row bought is sold out.
	public void SetBuy( int nTableID )
	{
		int nSlot = m_lstRandomItemStore.FindIndex( delegate( THitemstore row ) { return row.TableID == nTableID; } );
		if( nSlot >= 0 && nSlot < m_bBuys.Length )
			m_bBuys[nSlot] = true;
	}

	/// <summary>
	/// Asks the server for a new offer (Item/RANDOM_ITEM_STORE_RENEW): at its time, for cash, or
	/// when all was bought.
	/// </summary>
	public void RequestReset( eRANDOM_ITEM_STORE_RENEW_MODE eMode )
	{
		DnReqItemRandomItemStoreRenew kRequest = new DnReqItemRandomItemStoreRenew();
		kRequest.m_nRenewMode = (byte)eMode;
		Singleton<PmNetworkManager>.Instance.SendWebPacketItem( DnProtocol.eSubCommand_Item.RANDOM_ITEM_STORE_RENEW, kRequest );
	}

	private void MakeList()
	{
		int nSlotCount = m_bBuys.Length > 0 ? m_bBuys.Length : 8;
		m_lstRandomItemStore = Draw( m_nRandomItemSeed, nSlotCount, Singleton<DnTableMng>.Instance.GetTable( "itemstore" ) );
	}

	/// <summary>
	/// The offer of the seed: a row of the item store table that has a rate for each slot, drawn by
	/// the rates, no row twice. The server draws the offer it sells from the same seed so.
	/// </summary>
	public static List<THitemstore> Draw( int nSeed, int nSlotCount, EtTable table )
	{
		List<THitemstore> listOffer = new List<THitemstore>();

		List<THitemstore> listCandidate = new List<THitemstore>();
		if( table != null )
		{
			foreach( THitemstore row in table.GetItemList() )
			{
				if( row._Rate > 0 )
					listCandidate.Add( row );
			}
		}

		System.Random kRandom = new System.Random( nSeed );
		for( int i = 0; i < nSlotCount && listCandidate.Count > 0; ++i )
		{
			int nTotal = 0;
			foreach( THitemstore row in listCandidate )
				nTotal += row._Rate;

			int nRoll = kRandom.Next( nTotal );
			int nPick = 0;
			for( ; nPick < listCandidate.Count - 1; ++nPick )
			{
				nRoll -= listCandidate[nPick]._Rate;
				if( nRoll < 0 )
					break;
			}
			listOffer.Add( listCandidate[nPick] );
			listCandidate.RemoveAt( nPick );
		}
		return listOffer;
	}
}
