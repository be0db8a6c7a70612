using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The reward boxes of a stage's result (ClearResultBoxUI): one box for each reward of the result
/// (the server's list), closed until the player touches one. The touched box opens on the reward
/// that the server gave (mDropIndex), the others open after it on what they held, and the result
/// screen is told (Select, then EndEvent). An extra pick (OnOneMore) gives the reward of another
/// box as well. mEvent_Ing is set while the boxes open, when the screen's buttons wait.
///
/// The boxes are the view's boxes in order; each box shows its reward's icon (itemIcons) and
/// name (itemLabels), and its touch reaches OnSelectBox with the box's object.
/// </summary>
public class ClearResultBoxParent : MonoBehaviour
{
	// The seconds between the touched box and the others opening.
	const float OTHER_OPEN_WAIT_TIME = 0.5f;

	public GameObject[] boxes = new GameObject[0];
	public UISprite[] itemIcons = new UISprite[0];
	public UILabel[] itemLabels = new UILabel[0];
	// Shown on a box whose reward the player has.
	public GameObject[] getMarks = new GameObject[0];

	/// <summary>
	/// The reward the player has, in the list of the result; -1 before the server told.
	/// </summary>
	public int mDropIndex = -1;

	/// <summary>
	/// Set from the start of the boxes' event until they have all opened.
	/// </summary>
	public bool mEvent_Ing = false;

	ClearResultBoxUI m_kRootUI;
	List<DnItemNet> m_listDropItem = new List<DnItemNet>();
	// The reward shown in each box, and whether the box is open.
	int[] m_arrBoxItem = new int[0];
	bool[] m_arrBoxOpen = new bool[0];
	bool m_bSelected = false;

	public void SetRootUI( ClearResultBoxUI kRootUI )
	{
		m_kRootUI = kRootUI;
	}

	public void SetDropIndexInit()
	{
		mDropIndex = -1;
	}

	/// <summary>
	/// The rewards of the result and the one the player gets.
	/// </summary>
	public void SetDropItemList( List<DnItemNet> listItem, int nDropItemIndex )
	{
		m_listDropItem = listItem ?? new List<DnItemNet>();
		mDropIndex = nDropItemIndex;
	}

	/// <summary>
	/// Closes every box for a new result.
	/// </summary>
	public void Init()
	{
		StopAllCoroutines();
		mEvent_Ing = false;
		m_bSelected = false;
		m_arrBoxItem = new int[boxes.Length];
		m_arrBoxOpen = new bool[boxes.Length];
		for( int i = 0; i < boxes.Length; ++i )
		{
			m_arrBoxItem[i] = -1;
			if( boxes[i] != null )
				boxes[i].SetActive( i < Mathf.Max( m_listDropItem.Count, 1 ) );
			ShowBox( i, -1 );
			SetGetMark( i, false );
		}
	}

	/// <summary>
	/// The boxes wait for the player's touch.
	/// </summary>
	public void StartEvent()
	{
		mEvent_Ing = true;

		// With no reward to hand out there is no box to touch.
		if( m_listDropItem.Count == 0 || boxes.Length == 0 )
			EndEvent();
	}

	// A box's touch.
	void OnSelectBox( GameObject goBox )
	{
		if( !mEvent_Ing || m_bSelected )
			return;

		int nBox = System.Array.IndexOf( boxes, goBox );
		if( nBox < 0 )
			return;

		m_bSelected = true;
		StartCoroutine( co_OpenBoxes( nBox ) );
	}

	IEnumerator co_OpenBoxes( int nTouchedBox )
	{
		int nGot = mDropIndex >= 0 && mDropIndex < m_listDropItem.Count ? mDropIndex : 0;
		OpenBox( nTouchedBox, nGot );
		SetGetMark( nTouchedBox, true );
		if( m_kRootUI != null )
			m_kRootUI.Select();

		yield return new WaitForSeconds( OTHER_OPEN_WAIT_TIME );

		// The other boxes show the other rewards in the list's order.
		int nItem = 0;
		for( int i = 0; i < boxes.Length; ++i )
		{
			if( i == nTouchedBox || boxes[i] == null || !boxes[i].activeSelf )
				continue;
			if( nItem == nGot )
				++nItem;
			if( nItem >= m_listDropItem.Count )
				break;
			OpenBox( i, nItem++ );
		}

		EndEvent();
	}

	/// <summary>
	/// The extra pick: the player has the reward nDropIndex of the list too.
	/// </summary>
	public void OnOneMore( int nDropIndex )
	{
		if( nDropIndex < 0 || nDropIndex >= m_listDropItem.Count )
			return;

		mDropIndex = nDropIndex;
		for( int i = 0; i < m_arrBoxItem.Length; ++i )
		{
			if( m_arrBoxItem[i] == nDropIndex )
			{
				SetGetMark( i, true );
				return;
			}
		}

		// The reward was in no open box: the first closed one opens on it.
		for( int i = 0; i < m_arrBoxOpen.Length; ++i )
		{
			if( !m_arrBoxOpen[i] && boxes[i] != null )
			{
				boxes[i].SetActive( true );
				OpenBox( i, nDropIndex );
				SetGetMark( i, true );
				return;
			}
		}
	}

	void EndEvent()
	{
		mEvent_Ing = false;
		if( m_kRootUI != null )
			m_kRootUI.EndEvent();
	}

	void OpenBox( int nBox, int nItem )
	{
		if( nBox < 0 || nBox >= m_arrBoxItem.Length )
			return;
		m_arrBoxOpen[nBox] = true;
		m_arrBoxItem[nBox] = nItem;
		ShowBox( nBox, nItem );
	}

	// Shows reward nItem in the box; -1 shows the box closed.
	void ShowBox( int nBox, int nItem )
	{
		DnItemNet kItem = nItem >= 0 && nItem < m_listDropItem.Count ? m_listDropItem[nItem] : null;
		THitem kRow = kItem != null ? Singleton<DnTableMng>.Instance.GetItem<THitem>( kItem.ItemID, false ) : null;

		if( nBox < itemIcons.Length && itemIcons[nBox] != null )
		{
			itemIcons[nBox].enabled = kRow != null;
			if( kRow != null )
			{
				itemIcons[nBox].atlas = DnGUITools.GetUIAtlas( kRow._AtlasName );
				itemIcons[nBox].spriteName = kRow._IconName;
			}
		}

		if( nBox < itemLabels.Length && itemLabels[nBox] != null )
		{
			itemLabels[nBox].text = kRow != null ? string.Format( "{0} x{1}", Singleton<UIStringMng>.Instance.GetString( kRow._Name ), kItem.Count ) : string.Empty;
		}
	}

	void SetGetMark( int nBox, bool bShow )
	{
		if( nBox < getMarks.Length && getMarks[nBox] != null )
			getMarks[nBox].SetActive( bShow );
	}
}
