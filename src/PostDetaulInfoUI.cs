/*
 * Fills a single mail detail panel from the post stored in PostTask's dicPost under postID, which
 * must be set before Start runs because Start reads it only once. Start finds child widgets by
 * name, writes the sender, send time and parsed message, and then chooses the reward widgets from
 * the include type unless the reward was already taken. Update shows an item detail popup while
 * the left button is held over the item icon. The button handlers close the panel, open a reply,
 * delete the post or claim the reward through PostTask. OnEnable and OnDisable pair an
 * OpenInventory listener.
 */
using System;
using UnityEngine;

internal class PostDetaulInfoUI : MonoBehaviour
{
	/// <summary>
	/// Key into PostTask's dicPost, read by Start, Update and each button handler without a
	/// presence check outside Start.
	/// </summary>
	public long postID;
	private UILabel mSender;
	private UILabel mTime;
	private UILabel mMessage;
	private UISprite mItemIcon;
	private UISprite mItemLine;
	private UISprite mCashGoldExpIcon;
	private UISprite mItemPostTextBackground;
	private UILabel mItemName;
	private UILabel mItemCount;
	private UITexture profileImage;
	private UIImageButton btnAnswer;
	private UIImageButton imgbtnRewards;
	private UILabel mlblItemStackCount;
	private GameObject mgoItemRoot;
	private GameObject mgoItemSelectRoot;
	private GameObject mgoItemCountRoot;
	private GameObject mgoNotItemRoot;
	private GameObject accountHyperLinkObj;

	private void Start()
	{
		// Widgets are looked up by child object name; of these fields, only mItemIcon and
		// mCashGoldExpIcon are null-checked later.
		this.mSender = SundriesFunc.GetComponentInChildren<UILabel>(base.gameObject, "Label_Sender", false);
		this.mTime = SundriesFunc.GetComponentInChildren<UILabel>(base.gameObject, "Label_Time", false);
		this.mMessage = SundriesFunc.GetComponentInChildren<UILabel>(base.gameObject, "Label_Message", false);
		this.mItemName = SundriesFunc.GetComponentInChildren<UILabel>(base.gameObject, "Label_ItemName", false);
		this.mItemCount = SundriesFunc.GetComponentInChildren<UILabel>(base.gameObject, "Label_ItemCount", false);
		this.mItemIcon = SundriesFunc.GetComponentInChildren<UISprite>(base.gameObject, "Item_Icon", false);
		this.mItemLine = SundriesFunc.GetComponentInChildren<UISprite>(base.gameObject, "line_item_04", false);
		this.mCashGoldExpIcon = SundriesFunc.GetComponentInChildren<UISprite>(base.gameObject, "CashGoldExp_Icon", false);
		this.mItemPostTextBackground = SundriesFunc.GetComponentInChildren<UISprite>(base.gameObject, "Message_bg_01", false);
		this.profileImage = SundriesFunc.GetComponentInChildren<UITexture>(base.gameObject, "RefImage", false);
		this.btnAnswer = SundriesFunc.GetComponentInChildren<UIImageButton>(base.gameObject, "Button_Answer", false);
		this.imgbtnRewards = SundriesFunc.GetComponentInChildren<UIImageButton>(base.gameObject, "Button_Rewards", false);
		this.mgoItemRoot = SundriesFunc.FindChildObject(base.gameObject, "Item_root");
		this.mgoItemSelectRoot = SundriesFunc.FindChildObject(base.gameObject, "itemselect_root");
		// Searched under mgoItemRoot rather than the panel root, so it relies on the Item_root
		// lookup just above.
		this.mgoItemCountRoot = SundriesFunc.FindChildObject(this.mgoItemRoot, "Item_Count_root");
		this.mgoNotItemRoot = SundriesFunc.FindChildObject(base.gameObject, "NotItem_Root");
		// The stack count label sits on the count root itself and is filled only for non-wealth
		// items whose count is above 1.
		this.mlblItemStackCount = SundriesFunc.GetComponent<UILabel>(this.mgoItemCountRoot);
		// Default state before any post data: item area shown, no-item area and detail popup
		// hidden, grade line off.
		DnGUITools.SetActiveEnabled(this.mgoItemRoot, true, true, false);
		DnGUITools.SetActiveEnabled(this.mgoNotItemRoot, false, true, false);
		NGUITools.SetActive(this.mgoItemSelectRoot, false);
		this.mItemLine.enabled = false;
		// With no PostTask or no entry for postID, the panel keeps these defaults and the authored
		// label texts.
		if (Task<PostTask>.Instance == null || !Task<PostTask>.Instance.dicPost.ContainsKey(this.postID))
		{
			return;
		}
		DnPost dnPost = Task<PostTask>.Instance.dicPost[this.postID];
		// A sender id of zero or below shows the sender name as plain text, the local account
		// shows a fixed string in place of a name, and any other account gets a clickable link.
		if (dnPost.m_nSenderAccountUnique <= 0L)
		{
			this.mSender.text = string.Format(Singleton<UIStringMng>.Instance.GetString(0x455), Task<PostTask>.Instance.GetSenderName(dnPost));
		}
		else if (dnPost.m_nSenderAccountUnique == Singleton<PmNetworkManager>.Instance.AccountUnique)
		{
			this.mSender.text = string.Format(Singleton<UIStringMng>.Instance.GetString(0x455), Singleton<UIStringMng>.Instance.GetString(0x16A3));
		}
		else
		{
			// Wraps the account id and sender name in XMLString markup so that parsing yields link
			// info for that account.
			string senderSource = string.Format("{0}{1}{2}", XMLString.MakeBeginUIString(0x455), XMLString.MakeAccount(dnPost.m_nSenderAccountUnique, Task<PostTask>.Instance.GetSenderName(dnPost)), XMLString.MakeEndUIString());
			XMLString senderString = new XMLString(senderSource);
			// If parsing yields no link info, the sender label is left with its authored text and
			// no link is made.
			if (senderString.listParseInfo.Count > 0)
			{
				this.mSender.text = senderString.ParseString;
				// The link object is parented to this panel at the sender label's position;
				// OnDisable destroys it.
				this.accountHyperLinkObj = new GameObject("Hyperlink");
				this.accountHyperLinkObj.layer = LayerMask.NameToLayer("gui");
				this.accountHyperLinkObj.transform.parent = base.transform;
				this.accountHyperLinkObj.transform.position = this.mSender.transform.position;
				this.accountHyperLinkObj.transform.localScale = Vector3.one;
				Hyperlink_Account hyperlinkAccount = this.accountHyperLinkObj.AddComponent<Hyperlink_Account>();
				hyperlinkAccount.SetInfo(senderString.listParseInfo[0]);
				SundriesFunc.GenerationLinkedCollision(this.mSender, null, senderString, senderString.listParseInfo[0], this.accountHyperLinkObj);
				BoxCollider linkCollider = this.accountHyperLinkObj.GetComponent<BoxCollider>();
				if (linkCollider != null)
				{
					// Shifts the collider center 30 units along negative Z from where
					// GenerationLinkedCollision placed it.
					linkCollider.center = linkCollider.center - Vector3.forward * 30f;
				}
			}
		}
		this.mTime.text = string.Format("{0} : {1}", Singleton<UIStringMng>.Instance.GetString(0x456), DnDate.ToString(dnPost.m_nSendTime));
		string text = string.Empty;
		// If the message fails to parse, Start stops here: sender and time are already set, but
		// the message, reply button and reward area keep their defaults.
		try
		{
			text = XMLString.Parse(NetworkUtility.CharToString(dnPost.m_szMessage));
		}
		catch (Exception)
		{
			return;
		}
		this.mMessage.text = text;
		// Hides reply when the sender id is zero or below, when the sender is the local account,
		// or when the reward is unclaimed and the include type is not 1. Example: include type 3,
		// unclaimed, from another player hides it, while the same post once claimed keeps it.
		if ((dnPost.m_nIncludeType != 1 && !dnPost.m_IsGet) || dnPost.m_nSenderAccountUnique <= 0L || dnPost.m_nSenderAccountUnique == Singleton<PmNetworkManager>.Instance.AccountUnique)
		{
			NGUITools.SetActive(this.btnAnswer.gameObject, false);
		}
		// Unclaimed posts fill the reward area by include type; claimed posts hide both the
		// rewards button and the item area.
		if (!dnPost.m_IsGet)
		{
			switch ((DnPost.eINCLUDE_TYPE)dnPost.m_nIncludeType)
			{
			// Cash, gold, exp, key and star share one pattern: hide the stack count, show the
			// wealth icon instead of the item icon, and print the amount from the matching post
			// field.
			case DnPost.eINCLUDE_TYPE.CASH:
				NGUITools.SetActive(this.mgoItemCountRoot, false);
				this.mItemName.text = DnGameAttribute.WealthType2String(WealthType.Cash);
				this.mItemCount.text = dnPost.m_nCash.ToString();
				if (null != this.mItemIcon)
				{
					this.mItemIcon.enabled = false;
				}
				if (null != this.mCashGoldExpIcon)
				{
					this.mCashGoldExpIcon.enabled = true;
					this.mCashGoldExpIcon.spriteName = DnGameAttribute.GetWealthTypeIconName(WealthType.Cash);
				}
				break;
			case DnPost.eINCLUDE_TYPE.GOLD:
				NGUITools.SetActive(this.mgoItemCountRoot, false);
				this.mItemName.text = DnGameAttribute.WealthType2String(WealthType.Gold);
				this.mItemCount.text = dnPost.m_nGold.ToString();
				if (null != this.mItemIcon)
				{
					this.mItemIcon.enabled = false;
				}
				if (null != this.mCashGoldExpIcon)
				{
					this.mCashGoldExpIcon.enabled = true;
					this.mCashGoldExpIcon.spriteName = DnGameAttribute.GetWealthTypeIconName(WealthType.Gold);
				}
				break;
			case DnPost.eINCLUDE_TYPE.EXP:
				NGUITools.SetActive(this.mgoItemCountRoot, false);
				this.mItemName.text = DnGameAttribute.WealthType2String(WealthType.Exp);
				this.mItemCount.text = dnPost.m_nEXP.ToString();
				if (null != this.mItemIcon)
				{
					this.mItemIcon.enabled = false;
				}
				if (null != this.mCashGoldExpIcon)
				{
					this.mCashGoldExpIcon.enabled = true;
					this.mCashGoldExpIcon.spriteName = DnGameAttribute.GetWealthTypeIconName(WealthType.Exp);
				}
				break;
			case DnPost.eINCLUDE_TYPE.ITEM:
			{
				if (null != this.mCashGoldExpIcon)
				{
					this.mCashGoldExpIcon.enabled = false;
				}
				// The item table row for the attached item id drives the icon, grade color and
				// name below.
				THitem item = Singleton<DnTableMng>.Instance.GetItem<THitem>(dnPost.m_kItemNet.ItemID, false);
				if (null != this.mItemIcon)
				{
					this.mItemIcon.enabled = true;
					this.mItemIcon.atlas = DnGUITools.GetUIAtlas(item._AtlasName);
					this.mItemIcon.spriteName = item._IconName;
					// The grade line is turned on only inside the icon null check, so it stays off
					// when there is no icon.
					this.mItemLine.enabled = true;
					this.mItemLine.color = DnGameAttribute.GetItemGradeColor((DnItem.ItemGrade)item._ItemGrade);
				}
				this.mItemName.text = Singleton<UIStringMng>.Instance.GetString(item._Name);
				this.mItemName.color = DnGameAttribute.GetItemGradeColor((DnItem.ItemGrade)item._ItemGrade);
				// Wealth-type items print their count in the count label. Other items show a stack
				// number only above one: a count of 3 shows "3", and a count of 1 hides the stack
				// root.
				if (DnItem.IsWealth((DnItem.ItemType)item._ItemType))
				{
					NGUITools.SetActive(this.mgoItemCountRoot, false);
					this.mItemCount.text = dnPost.m_kItemNet.Count.ToString();
				}
				else
				{
					if (1 < dnPost.m_kItemNet.Count)
					{
						this.mlblItemStackCount.text = dnPost.m_kItemNet.Count.ToString();
					}
					else
					{
						NGUITools.SetActive(this.mgoItemCountRoot, false);
					}
					// For equipment, the first ';'-separated entry of the item class is parsed as
					// an int actor type and its name is appended to the count label. For example,
					// class "2;5" appends the name for actor type 2.
					if (DnItem.IsEquipItem((DnItem.ItemType)item._ItemType))
					{
						string itemClass = item._Class;
						string[] array = itemClass.Split(new char[]
						{
							';'
						});
						this.mItemCount.text = string.Format("{0} {1}", this.mItemCount.text, DnGameAttribute.ActorType2String((DnActorState.ActorType)int.Parse(array[0])));
					}
				}
				bool isTempItem = false;
				// The detail popup needs a DnItem. If none exists with this serial, a temporary
				// one is built from the post data and destroyed right after SetItem has used it.
				DnItem dnItem = DnItem.FindFromUniqueID(dnPost.m_kItemNet.SerialID);
				if (null == dnItem)
				{
					dnItem = DnItem.Create(dnPost.m_kItemNet, false);
					isTempItem = true;
				}
				ItemDetailInfo componentInChildren = SundriesFunc.GetComponentInChildren<ItemDetailInfo>(this.mgoItemSelectRoot.gameObject, "ItemDetailInfo_root", true);
				DnItem parts = DnActor.s_LocalActor.PartsBody.GetParts(dnItem);
				componentInChildren.SetItem(dnItem, parts);
				if (isTempItem)
				{
					UnityEngine.Object.DestroyImmediate(dnItem.gameObject);
				}
				break;
			}
			case DnPost.eINCLUDE_TYPE.KEY:
				NGUITools.SetActive(this.mgoItemCountRoot, false);
				this.mItemName.text = DnGameAttribute.WealthType2String(WealthType.Key);
				this.mItemCount.text = dnPost.m_nKey.ToString();
				if (null != this.mItemIcon)
				{
					this.mItemIcon.enabled = false;
				}
				if (null != this.mCashGoldExpIcon)
				{
					this.mCashGoldExpIcon.enabled = true;
					this.mCashGoldExpIcon.spriteName = DnGameAttribute.GetWealthTypeIconName(WealthType.Key);
				}
				break;
			case DnPost.eINCLUDE_TYPE.STAR:
				NGUITools.SetActive(this.mgoItemCountRoot, false);
				this.mItemName.text = DnGameAttribute.WealthType2String(WealthType.Star);
				this.mItemCount.text = dnPost.m_nStar.ToString();
				if (null != this.mItemIcon)
				{
					this.mItemIcon.enabled = false;
				}
				if (null != this.mCashGoldExpIcon)
				{
					this.mCashGoldExpIcon.enabled = true;
					this.mCashGoldExpIcon.spriteName = DnGameAttribute.GetWealthTypeIconName(WealthType.Star);
				}
				break;
			// Any include type not listed above hides the reward area and the rewards button.
			default:
				this.RewardsItemHidden();
				break;
			}
		}
		else
		{
			NGUITools.SetActive(this.imgbtnRewards.gameObject, false);
			this.RewardsItemHidden();
		}
	}

	private void Update()
	{
		// Pressing over the item icon shows the detail popup in place of the message text, and
		// releasing restores the text. Only include type 5 reacts, and only when the ray from the
		// UI camera hits the icon's BoxCollider within 100 units.
		if (Input.GetMouseButtonDown(0))
		{
			DnPost dnPost = Task<PostTask>.Instance.dicPost[this.postID];
			if (dnPost.m_nIncludeType != 5)
			{
				return;
			}
			BoxCollider component = SundriesFunc.GetComponent<BoxCollider>(this.mItemIcon.gameObject);
			if (null == component)
			{
				return;
			}
			RaycastHit raycastHit;
			Ray ray = Singleton<UIMng>.Instance.UICamera.ScreenPointToRay(Input.mousePosition);
			if (!component.Raycast(ray, out raycastHit, 100f))
			{
				return;
			}
			NGUITools.SetActive(this.mgoItemSelectRoot, true);
			this.mItemPostTextBackground.enabled = false;
			this.mMessage.enabled = false;
		}
		// Checked after the press block, so a press and release in the same frame opens and then
		// closes the popup.
		if (Input.GetMouseButtonUp(0) && this.mgoItemSelectRoot.gameObject.active)
		{
			NGUITools.SetActive(this.mgoItemSelectRoot, false);
			this.mItemPostTextBackground.enabled = true;
			this.mMessage.enabled = true;
		}
	}

	private void OnClose()
	{
		// Clears the selection in whichever list hosts this panel: PostUI when it is instanced and
		// active, otherwise FarmBaseUI if present.
		if (PostUI._IS_INSTANCED && PostUI.Instance.gameObject.activeSelf)
			PostUI.Instance.PostBoxUnSelect();
		else if (FarmBaseUI.Instance != null)
			FarmBaseUI.Instance.PostBoxUnSelect();
	}

	private void OnAnswer()
	{
		Debug.Log("OnAnswer()");
		DnPost dnPost = Task<PostTask>.Instance.dicPost[this.postID];
		if (null != PostRewardUI.Instance)
		{
			// Passes the sender's nickname and account id to the reply window, then closes this
			// detail panel.
			PostRewardUI.Instance.Open(true, NetworkUtility.CharToString(dnPost.m_szSenderNickName), dnPost.m_nSenderAccountUnique);
		}
		this.OnClose();
	}

	private void OnDelete()
	{
		Debug.Log("OnDelete()");
		// Only sends the delete request; this handler does not close the panel.
		Task<PostTask>.Instance.RequestPostDelete(this.postID, true);
	}

	private void OnEnable()
	{
		// The same event name is handed to the message box in OnRewards, tying its button to
		// OpenInventory.
		EtMessenger.AddListener("OpenInventory", new Callback(this.OpenInventory));
	}

	private void OnDisable()
	{
		// Removes the sender hyperlink object that Start created.
		if (this.accountHyperLinkObj != null)
		{
			UnityEngine.Object.DestroyImmediate(this.accountHyperLinkObj);
		}
		EtMessenger.RemoveListener("OpenInventory", new Callback(this.OpenInventory));
	}

	private void OpenInventory()
	{
		CharacterUI.Instance.Open(CharacterUI.Type._Inventory, DnActor.s_LocalActor, false, true, true);
	}

	private void OnRewards()
	{
		DnPost dnPost = Task<PostTask>.Instance.dicPost[this.postID];
		// For include type 5 with a full inventory, a dialog offering the inventory is shown
		// instead of claiming; otherwise the claim for this post id is sent to PostTask.
		if (dnPost.m_nIncludeType == 5 && Task<PlayerTask>.Instance.Inventory.IsInventoryFull)
		{
			MessageBoxUI.ShowCustom(string.Empty, Singleton<UIStringMng>.Instance.GetString(0x13BD), Singleton<UIStringMng>.Instance.GetString(0x13BE), "OpenInventory");
		}
		else
		{
			Task<PostTask>.Instance.OnSendGetItem(this.postID);
		}
	}

	/// <summary>
	/// Swaps the item root for the no-item root and deactivates the rewards button, looked up again
	/// by name rather than through imgbtnRewards.
	/// </summary>
	public void RewardsItemHidden()
	{
		DnGUITools.SetActiveEnabled(this.mgoItemRoot, false, true, false);
		DnGUITools.SetActiveEnabled(this.mgoNotItemRoot, true, true, false);
		UIImageButton componentInChildren = SundriesFunc.GetComponentInChildren<UIImageButton>(base.gameObject, "Button_Rewards", false);
		if (null != componentInChildren)
		{
			componentInChildren.gameObject.SetActiveRecursively(false);
		}
	}
}
