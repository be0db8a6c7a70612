/*
 * Lists the gold mushroom's slots in a sorted grid. Each account in SocialTask's m_lstGoldTree
 * gets one item, and -1 placeholders fill the grid up to the table's slot count. Open sets the
 * title from the gold tree table entry, builds the list and requests the following list. Adding
 * each account item also requests that account's info, so MushroomFriendUI can later find it
 * cached. Close clears the grid, hides the panel and switches to the farm camera.
 */
using UnityEngine;

public class MushroomUI : MonoBehaviour {

	static public MushroomUI Instance = null;

	UILabel mTitleText;

	UIImageButton mBtnOK;
	UIImageButton mBtnSelf;
	UIImageButton mBtnReap;

	UIDraggablePanel mDragPanel;
	UIGrid mGrid;

	GameObject mFriendItemObj;

	void Awake()
	{
		mFriendItemObj = Singleton<EtResMng>.Instance.Load<GameObject>("UI/MushroomFriendItem");

		mTitleText = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "Text_Title");
		mBtnOK = SundriesFunc.GetComponentInChildren<UIImageButton>(gameObject, "Btn_OK");
		mBtnSelf = SundriesFunc.GetComponentInChildren<UIImageButton>(gameObject, "Btn_Self");
		mBtnReap = SundriesFunc.GetComponentInChildren<UIImageButton>(gameObject, "Btn_Reap");
		mGrid = SundriesFunc.GetComponentInChildren<UIGrid>(gameObject, "Grid");
		mGrid.sorted = true;
		mDragPanel = mGrid.transform.parent.GetComponent<UIDraggablePanel>();
		Instance = this;
	}

	public void Open()
	{
		DnGUITools.SetActive(gameObject, true);

		THgoldmushroom tbl = Task<SocialTask>.Instance.GetGoldTreeTableItem();
		if( tbl != null ) {
			// String 5439 is a format string, and the table's _Name is looked up as a string ID
			// and inserted into it.
			this.mTitleText.text = string.Format(Singleton<UIStringMng>.Instance.GetString(5439), Singleton<UIStringMng>.Instance.GetString(tbl._Name) );
		}

		RefreshFriendList();
		// The list is built from the data already held before the following list is requested.
		Task<SocialTask>.Instance.RequestSocialList(SocialTask.SocialType.Following, null, null, true, null);
	}

	public void Close()
	{
		DnGUITools.ClearChildren(mGrid.gameObject);
		
		DnGUITools.SetActive(gameObject, false);

		// The farm camera is activated with a position move effect and a value of 1.0f.
		DnCamera.SetActive<DnFarmCamera>(DnCamera.ActiveCameraEffect.MovePosition, 1.0f);
	}
	
	/////////////////////////////////////////////////////////////////
	// event
	void OnOK()
	{
		Close();
	}

	void OnRequestSelf()
	{

	}

	void OnRequestReap()
	{
		// The take request is sent before the panel closes, and the grid is cleared on close.
		Task<SocialTask>.Instance.RequestGoldTreeTake();
		
		Close();
	}

	void RefreshButtonState()
	{
		// When the tree is full, the reap button replaces the OK button. The self button is always
		// hidden.
		bool isFull = Task<SocialTask>.Instance.IsFullGoldTree();

		DnGUITools.SetActive(mBtnOK.gameObject, !isFull);
		DnGUITools.SetActive(mBtnSelf.gameObject, false);
		DnGUITools.SetActive(mBtnReap.gameObject, isFull);
	}

	public void RefreshFriendList()
	{
		DnGUITools.ClearChildren(mGrid.gameObject);

		int slotCount = 0;
		THgoldmushroom tbl = Task<SocialTask>.Instance.GetGoldTreeTableItem();
		if( tbl != null )
			slotCount = tbl._SlotCount;
		// For example, 5 slots and 3 accounts give 2 placeholders. If there are more accounts than
		// slots, the count goes negative and the loop below adds none. If the table entry is
		// missing, the slot count stays 0.
		int emptyCount = slotCount - Task<SocialTask>.Instance.m_lstGoldTree.Count;

		foreach( var item in Task<SocialTask>.Instance.m_lstGoldTree )
			AddFriendItem(item);

		for( int i = 0; i < emptyCount; i++ )
			AddFriendItem(-1L);
		
		mGrid.Reposition();
		mDragPanel.ResetPosition();

		RefreshButtonState();
	}

	void AddFriendItem(long accountUnique)
	{
		GameObject friendItemObj =            AddGridItem(mFriendItemObj);
		if (friendItemObj)
		{
			MushroomFriendItem mushroomFriendItem = SundriesFunc.GetComponent<MushroomFriendItem>(friendItemObj);
			if (mushroomFriendItem)
			{
				mushroomFriendItem.SetFriendInfo(accountUnique);
				// D7 pads IDs to seven digits, for example 1234 becomes "0001234", so that numeric
				// IDs of up to seven digits sort in numeric order by name.
				mushroomFriendItem.name = ( accountUnique == -1L ? "Empty" : accountUnique.ToString("D7") );

				if ( accountUnique != -1L )
				{
					Task<SocialTask>.Instance.RequestAccountInfo(accountUnique);
				}
			}
		}
	}


	GameObject AddGridItem(GameObject friendItemObj)
	{
		GameObject itemObj = DnGUITools.AddChildItem(mGrid.gameObject, friendItemObj, null);

		return itemObj;
	}
}
