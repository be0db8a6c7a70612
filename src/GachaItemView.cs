using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The slot machine of the shop's gacha: its columns (the children that hold GachaItem cells, in
/// order) are the board's slots and the cells of a column its groups (GachaTask). A draw spins the
/// chosen column (BeginScroll) until the reply has come and the spin has run (EndScroll); then the
/// column stops on the board again, the column frame shakes and the shop takes the result. No
/// column is chosen (index 4) until the player picks one.
/// </summary>
public class GachaItemView : MonoBehaviour
{
	private const int NO_COLUMN = 4;
	private const float SCROLL_TIME = 1.5f;

	private enum State
	{
		Idle,
		Scroll,
		Stop,
	}

	private List<List<GachaItem>> m_listColumn = new List<List<GachaItem>>();
	private int m_nScrollColumnIndex = NO_COLUMN;
	private State m_eState = State.Idle;
	private float m_fScrollTime = 0f;
	private bool m_bHasResult = false;

	void Awake()
	{
		CollectColumns();
	}

	private void CollectColumns()
	{
		m_listColumn.Clear();
		foreach( Transform kColumn in transform )
		{
			List<GachaItem> listCell = new List<GachaItem>();
			foreach( Transform kCell in kColumn )
			{
				GachaItem kItem = kCell.GetComponent<GachaItem>();
				if( kItem != null )
					listCell.Add( kItem );
			}
			if( listCell.Count > 0 )
				m_listColumn.Add( listCell );
		}
	}

	public void Init()
	{
		if( m_listColumn.Count == 0 )
			CollectColumns();

		m_eState = State.Idle;
		for( int nColumn = 0; nColumn < m_listColumn.Count; ++nColumn )
		{
			for( int nLine = 0; nLine < m_listColumn[nColumn].Count; ++nLine )
			{
				GachaItem kItem = m_listColumn[nColumn][nLine];
				kItem.SetLineIndex( nLine );
				kItem.InitShake();
				kItem.Init( nColumn );
			}
		}
	}

	public int GetScrollColumnIndex()
	{
		return m_nScrollColumnIndex;
	}

	public void SetScrollColumnIndex( int nColumn )
	{
		m_nScrollColumnIndex = nColumn;
	}

	public bool IsIdle()
	{
		return m_eState == State.Idle;
	}

	// The board's place at the column (slot) and line (group).
	public GachaItemInfo GetExpectancyGachaItemInfo( int nColumn, int nLine )
	{
		GachaItemInfo kInfo = new GachaItemInfo();
		kInfo.mItemNet = Task<GachaTask>.Instance.GetExpectancyItem( nLine, nColumn );
		kInfo.mTableItem = kInfo.mItemNet.ItemID != 0 ? Singleton<DnTableMng>.Instance.GetItem<THitem>( kInfo.mItemNet.ItemID, false ) : null;
		return kInfo;
	}

	public void BeginScroll()
	{
		m_eState = State.Scroll;
		m_fScrollTime = 0f;
		m_bHasResult = false;
	}

	/// <summary>
	/// The draw's reply (null when it failed): the spin stops when it has run its time.
	/// </summary>
	public void EndScroll( DnResItemGacha kResponse )
	{
		m_bHasResult = kResponse != null;
		if( m_eState == State.Scroll )
			m_eState = State.Stop;
	}

	// The board changed: every cell shows it again, with the glow when bPlayEffect.
	public void TurnOnShakeGachaItem( bool bPlayEffect )
	{
		foreach( List<GachaItem> listCell in m_listColumn )
		{
			foreach( GachaItem kItem in listCell )
			{
				kItem.InitShake();
				if( bPlayEffect )
					kItem.RefreshRandomIcon();
			}
		}
		Init();
	}

	void Update()
	{
		if( m_eState == State.Idle )
			return;

		m_fScrollTime += Time.deltaTime;
		List<GachaItem> listCell = m_nScrollColumnIndex >= 0 && m_nScrollColumnIndex < m_listColumn.Count ? m_listColumn[m_nScrollColumnIndex] : null;
		if( listCell != null )
		{
			foreach( GachaItem kItem in listCell )
				kItem.RefreshRandomIcon();
		}

		if( m_eState != State.Stop || m_fScrollTime < SCROLL_TIME )
			return;

		Init();

		ShopGacha kShop = ShopUI._IS_INSTANCED ? ShopUI.Instance.GetShopGacha() : null;
		if( kShop != null && m_bHasResult )
		{
			kShop.ShakeGachaItemColumnFrame();
			kShop.CompleteGachaResult();
		}
	}

	// A cell was clicked: its column is chosen.
	void OnClickGachaItem( GameObject goCell )
	{
		if( !IsIdle() || goCell == null )
			return;

		for( int nColumn = 0; nColumn < m_listColumn.Count; ++nColumn )
		{
			foreach( GachaItem kItem in m_listColumn[nColumn] )
			{
				if( kItem.gameObject == goCell )
				{
					m_nScrollColumnIndex = nColumn;
					return;
				}
			}
		}
	}
}
