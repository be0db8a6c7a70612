/*
 * Shows the public profile of one account as a single friend-list row, with buttons to add a
 * friend, visit or start an AI PvP match. Open first uses account info already held by SocialTask;
 * if there is none, it asks SocialTask for it, and Update then retries RefreshInfo every frame
 * until mAccountUnique is set. Instance is set in Awake so other code can reach the panel.
 */
using UnityEngine;

public class MushroomFriendUI : MonoBehaviour {

	/// <summary>
	/// Zero means no account has been shown yet since the last Open; Update polls only while this
	/// is zero.
	/// </summary>
	long mAccountUnique = 0;
	UIDraggablePanel mDragPanel;
	UITable mTable;
	GameObject mFriendItemObj;
	/// <summary>
	/// Stays true once a request is made; Update stops polling only because mAccountUnique becomes
	/// nonzero.
	/// </summary>
	bool requestAccountInfo = false;
	long requestAccountUnique = 0;
	UIImageButton mbtnAddFriend;
	UIImageButton mbtnAddPost;
	UIImageButton mbtnAddPvP;
	UIImageButton mbtnVisit;
	GameObject selectWidget;

	string mAccountNickName = string.Empty;

	static public MushroomFriendUI Instance = null;
	void Awake()
	{
		mTable = SundriesFunc.GetComponentInChildren<UITable>(gameObject, "Table");
		mTable.sorted = true;
		mDragPanel = mTable.transform.parent.GetComponent<UIDraggablePanel>();
		mFriendItemObj = Singleton<EtResMng>.Instance.Load<GameObject>("UI/FriendItem");
		mbtnAddFriend = SundriesFunc.GetComponentInChildren<UIImageButton>(gameObject, "Button_AddFriend");
		mbtnAddPost	= SundriesFunc.GetComponentInChildren<UIImageButton>(gameObject, "Button_Post");
		mbtnAddPvP = SundriesFunc.GetComponentInChildren<UIImageButton>(gameObject, "Button_PvP");
		mbtnVisit = SundriesFunc.GetComponentInChildren<UIImageButton>(gameObject, "Button_Visit");
		selectWidget = SundriesFunc.FindChildObject(gameObject, "Select_Widget");
		Instance = this;
	}

	public void Open(long accountUnique)
	{
		DnGUITools.SetActive(gameObject, true);

		// Clears the row and disables the buttons first, so nothing from the previous account can
		// be used while the new info is pending.
		DnGUITools.ClearChildren(mTable.gameObject);
		this.mbtnAddFriend.enabled = false;
		this.mbtnAddPost.enabled = false;
		this.mbtnAddPvP.enabled = false;
		this.mbtnVisit.enabled = false;
		mAccountUnique = 0;
		requestAccountInfo = false;
		if( ! RefreshInfo( accountUnique ) )
		{
			Task<SocialTask>.Instance.RequestAccountInfo(accountUnique);
			requestAccountInfo = true;
			requestAccountUnique = accountUnique;
		}
		
	}

	/// <summary>
	/// Returns false only when no account info is held yet. Once info exists it returns true even
	/// if the row cannot be built, so neither Open nor Update asks again.
	/// </summary>
	bool RefreshInfo( long accountUnique )
	{
		SocialTask.AccountInfo accountInfo = Task<SocialTask>.Instance.GetAccountInfo(accountUnique);
		if (accountInfo == null)
			return false;

		this.mbtnAddFriend.enabled = true;
		this.mbtnAddPost.enabled = true;
		// PvP stays disabled on this path even in the village.
		this.mbtnAddPvP.enabled = false;
		this.mbtnVisit.enabled = true;

		mAccountUnique = accountInfo.accountUniqueID;
		mAccountNickName = accountInfo.nickName;

		GameObject friendItemObj = DnGUITools.AddChildItem(mTable.gameObject, mFriendItemObj, null);
		if (friendItemObj == null)
			return true;

		FriendListItem friendItem = SundriesFunc.GetComponent<FriendListItem>(friendItemObj);
		if (friendItem == null)
		{
			NGUITools.Destroy(friendItemObj);
			return true;
		}

		// The row is named after its account id, which is the name the sorted table orders it by.
		friendItem.name = accountInfo.accountUniqueID.ToString();
		friendItem.SetInfo(accountInfo, SocialTask.SocialType.None, 0, false);
		mTable.Reposition();
		mDragPanel.ResetPosition();

		// The add-friend button shows only when the account has no social state and is not the
		// local player's own account.
		ActiveAddFriendButton( accountInfo.socialState == SocialTask.eSocialState.None && accountInfo.accountUniqueID != Singleton<PmNetworkManager>.Instance.AccountUnique );

		if( DnMainFrame.sceneType != DnMainFrame.SceneType.village ) {
			this.mbtnAddPost.enabled = false;
			this.mbtnAddPvP.enabled = false;
			this.mbtnVisit.enabled = false;
		}

		return true;
	}
	

	void Update()
	{
		if (requestAccountInfo)
		{
			if( mAccountUnique == 0 ) {
				RefreshInfo(requestAccountUnique);
			}
		}
	}

	public void Close()
	{
		DnGUITools.SetActive(gameObject, false);
	}
	
	/////////////////////////////////////////////////////////////////
	// event
	void OnOK()
	{
		Close();
	}

	void OnButtonAddFriend()
	{
		FriendMessageBox.Instance.Open(mAccountUnique,mAccountNickName,null,FriendMessageBox.MessageBoxType.AddFriend);
		FriendMessageBox.Instance.ReturnCallBack = OnCallbackMessageBox;

	}
	void OnButtonPvP()
	{
		SocialTask.AccountInfo account = Task<SocialTask>.Instance.GetAccountInfo( mAccountUnique );
		if( account == null )
			return;

		// PvP goes ahead only when requestCharInfoWait is true. A currentCharacterIndex of -1 is
		// passed on as character id -1.
		if( account.requestCharInfoWait == false )
			return;

		Task<VillageTask>.Instance.EnterAIPvP( mAccountUnique, mAccountNickName, account.currentCharacterIndex == -1 ? -1L : account.listCharInfo[account.currentCharacterIndex].characterUniqueID);
	}
	void OnButtonVisit()
	{
		FriendMessageBox.Instance.Open(mAccountUnique,mAccountNickName,string.Empty,FriendMessageBox.MessageBoxType.Visit);
	}

	void OnButtonPost()
	{

	}

	/// <summary>
	/// After an AddFriend message box returns, the add-friend button is hidden.
	/// </summary>
	void OnCallbackMessageBox( FriendMessageBox.MessageBoxType type )
	{
		if( type != FriendMessageBox.MessageBoxType.AddFriend )
			return;

		ActiveAddFriendButton(false);
	}

	void ActiveAddFriendButton( bool active )
	{
		DnGUITools.SetActive(mbtnAddFriend.gameObject, active);
		if(active)
		{
			// With the add-friend button visible, the selection widget sits at the origin.
			// Otherwise it moves to the post button's x position.
			selectWidget.transform.localPosition = Vector3.zero;
		}
		else
		{
			selectWidget.transform.localPosition = new Vector3(mbtnAddPost.transform.localPosition.x,0,0);
		}
	}

}
