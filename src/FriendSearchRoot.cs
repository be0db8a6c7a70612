/*
 * Runs a friend search by nickname and shows at most one matching account in a single result item.
 * OnSearch clears the previous search list and sends a request tagged with the message name this
 * component listens for while enabled. OnUpdateSearchFriend then fills or clears the item. Update
 * polls the item's account info every frame and toggles the result area to match, so the data on
 * the item, not the search code, decides what is visible.
 */
using System.Collections.Generic;
using UnityEngine;

public class FriendSearchRoot : MonoBehaviour
{	//	검색 입력창
	private UIInput m_inputName;
	private FriendListItem m_FriendListItem;
	private GameObject m_goResultRoot;
	private SocialTask.AccountInfo m_accountinfoSerach;
	public UIDraggablePanel m_DragPanel	= null;
	public UIGrid m_grid				= null;

	void Awake()
	{
		m_inputName = SundriesFunc.GetComponentInChildren<UIInput>(gameObject, "Input");

		m_FriendListItem = SundriesFunc.GetComponentInChildren<FriendListItem>(gameObject, "FriendItem");

		m_goResultRoot = SundriesFunc.FindChildObject( gameObject , "ResultRoot" );

		m_DragPanel = SundriesFunc.GetComponentInChildren<UIDraggablePanel>(gameObject, "DraggablePanel");

		m_grid = SundriesFunc.GetComponentInChildren<UIGrid>(m_DragPanel.gameObject, "UIGrid");

		// The grid must really be a UIGridCustom, because the as-cast below is used without a null
		// check to install the sort and sort-end delegates.
		UIGridCustom grid		= m_grid as UIGridCustom;
		grid.customSortMethod	= new UIGridCustom.SortDelegate(SortByInvenItemSortName);
		grid.OnSortEndNotify	= new UIGridCustom.SortEndDelegate(UpdateSortedItemList);
	}
	
	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{
		// SerchItemClick fires only on the hidden-to-shown transition, so it runs once for each
		// result that appears, not on every frame.
		if( m_FriendListItem.accountInfo == null && m_goResultRoot.gameObject.active == true )
		{
			DnGUITools.SetActive(m_goResultRoot, false);
		}
		else if( m_FriendListItem.accountInfo != null && m_goResultRoot.gameObject.active == false )
		{
			DnGUITools.SetActive(m_goResultRoot, true);
			m_FriendListItem.SerchItemClick();
		}

	}


	void OnEnable()
	{
		// Resets the input text to string 7790 each time the panel is enabled.
		m_inputName.label.text = Singleton<UIStringMng>.Instance.GetString( 7790 );
		EtMessenger.AddListener("OnUpdateSearchFriend",			OnUpdateSearchFriend);

		// Clearing the item here makes the next Update hide the result area, so a reopened panel
		// never shows the last result.
		m_FriendListItem.SetInfo( null , SocialTask.SocialType.None , 0 , false );
	}

	void OnDisable()
	{
		// Removing the listener pairs with the registration in OnEnable, so search replies are
		// handled only while the panel is enabled.
		EtMessenger.RemoveListener("OnUpdateSearchFriend",	OnUpdateSearchFriend );
	}

	void OnUpdateSearchFriend()
	{
		// Reset first so the field stays null when nothing matches.
		m_accountinfoSerach = null;
		List<SocialTask.AccountInfo> friends = Task<SocialTask>.Instance.GetSocialList( SocialTask.SocialType.Search , eSOCIAL_STATE.ALL );
		foreach( SocialTask.AccountInfo acountinfo in friends )
		{
			// string.Compare without options is case-sensitive, so a search for "abc" does not
			// select an account named "Abc". The first exact match wins and ends the method.
			if( string.Compare( m_inputName.label.text , acountinfo.nickName ) == 0 )
			{
				m_accountinfoSerach = acountinfo;
				
				m_FriendListItem.SetInfo( acountinfo , SocialTask.SocialType.Search , 0 , false );

				
				if (m_grid != null)
				{
					SundriesFunc.RefreshGridPanel(m_grid, string.Empty, true, true);

					m_grid.inveressort = false;
				}
				

				return;
			}
		}

		DeleteSearchFriendItem();

		MessageBoxUI.Show( Singleton<UIStringMng>.Instance.GetString(6761) ); // 계정이 없습니다.
	}

	void OnSearch()
	{
		if( string.IsNullOrEmpty( m_inputName.label.text ) == true )
			return;

		// The old search results are cleared before the request so that OnUpdateSearchFriend reads
		// only this search's entries.
		Task<SocialTask>.Instance.ClearAccountInfo( SocialTask.SocialType.Search );
		Task<SocialTask>.Instance.RequestSocialList( SocialTask.SocialType.Search , "OnUpdateSearchFriend" , m_inputName.label.text , true , null );
	}

	public void DeleteSearchFriendItem()
	{
		m_FriendListItem.SetInfo( null , SocialTask.SocialType.None , 0 , false );
	}


	public void UpdateSortedItemList(List<Transform> SortedItemList)
	{
		int index = 0;
		foreach ( Transform Sorted in SortedItemList )
		{
			FriendListItem _item = SundriesFunc.GetComponent<FriendListItem>( Sorted.gameObject );
			if( _item != null )
			{
				// The pre-increment numbers the buttons from 1 in sorted order, giving btn_Plus_1,
				// btn_Plus_2 and so on. Transforms without a FriendListItem are skipped and use no
				// number.
				_item.m_PlusBtn.name = string.Format("btn_Plus_{0}" ,  ++index );
			}
		}
	}

	public static int SortByInvenItemSortName(Transform a, Transform b)
	{
		return -1;
	}
}
