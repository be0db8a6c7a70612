/*
 * Runs the farm structure panel: a tab strip built from table data plus one content grid whose
 * items depend on the focused tab (growing, shop decorations, paint, basket, NPCs, mail,
 * characters). OpenUI reads a ';'-separated list of tab ids for the structure, CreateTapBtnData
 * builds one checkbox per tab, and Refresh queues a focus change that Update applies by sending
 * "OnActivate<TabName>" to this object. Each OnActivate handler configures the page gauge and
 * buttons, switches the shared grid through ChangeRootGrid, and calls a Refresh method that
 * rebuilds the grid or cleans up on deactivation. Closing is deferred too: mCloseUI is checked in
 * Update, the tween plays backwards, and OnPositionAniFinished tears everything down.
 */
using UnityEngine;
using System.Collections.Generic;

public class FarmBaseUI : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it stays null until this component has awoken; PostBoxUnSelect searches
    /// under Instance rather than this object.
    /// </summary>
    public static FarmBaseUI Instance = null;
    public FarmTabType.TabType CurrentFocusTab
    {
        get { return mCurrentFocusTab; }
    }

    /// <summary>
    /// Lazily falls back to the grid for the current focus tab when none is chosen yet. For the
    /// Info tab ChangeRootGrid assigns no grid, so this can still return null.
    /// </summary>
    UIGrid rootGrid
    {
        get
        {
            if (null == mrootGrid)
            {
                Debug.Log("Failed!! mrootGrid == null!!");
                ChangeRootGrid(CurrentFocusTab);
            }

            return mrootGrid;
        }
    }

    /// <summary>
    /// Write-only switch for other code: true asks Update to play the closing tween on the next
    /// frame, false cancels a close request that has not been handled yet.
    /// </summary>
    public bool FarmBaseUIClose
    {
        set
        {
            mCloseUI = value;
        }
    }

    /// <summary>
    /// Points at one of mSmallGrid, mMailGrid or mBigGrid, chosen by ChangeRootGrid; every Refresh
    /// method fills whichever grid this holds at the time.
    /// </summary>
    UIGrid mrootGrid = null;                                        // 상황에따라 분류 바뀜
    UIGrid mSmallGrid = null;
    UIGrid mMailGrid = null;                                        // 우편창 grid는 별도 처리
    UIGrid mBigGrid = null;
    /// <summary>
    /// Parent of the tab checkboxes; its parent must carry a UIDraggablePanel, which each tab item
    /// and ResetPosition call reach through transform.parent.
    /// </summary>
    UIGrid mrootTabGrid = null;                                     // 항상 고정됨. 
    UILabel mTitle = null;
    /// <summary>
    /// Pending refresh request written by Refresh and consumed by Update on the next frame,
    /// together with mRefreshFocusTab.
    /// </summary>
    bool mRefreshGrid = false;
    /// <summary>
    /// Tab types built for the current structure, in the order of the table string; Refresh checks
    /// focus requests against it and OnDisable runs per-tab cleanup for each entry, not only the
    /// focused one.
    /// </summary>
    List<FarmTabType.TabType> mlistKeepTabType = new List<FarmTabType.TabType>();
    FarmTabType.TabType mRefreshFocusTab;
    FarmTabType.TabType mCurrentFocusTab;
    UISlider mSliderSlot = null;
    UISprite mSprMaxGauge = null;
    UILabel mLblSlotPage = null;
    UILabel mLblInvenFull = null;
    UIImageButton mbtnExtension = null;
    UIImageButton mBtnDelete = null;
    UnityEngine.Transform mTfSlotGauge = null;
    UIImageButton mimgbtnAllTakeItem = null;

    bool mCloseUI = false;
  
    /// <summary>
    /// Last object broadcast through the "SelectFarmGridItem" message; cleared whenever a tab
    /// refresh runs, and read by OnDelete and the NPC removal confirmation.
    /// </summary>
    object mSelectedGridItem = null;

    /// <summary>
    /// Its forward play opens the panel; backward play closes it, and OnPositionAniFinished reacts
    /// when it reaches the start.
    /// </summary>
    TweenPosition mtpRoot = null;
    public GameObject mgoFarmInfoUI = null;

    /// <summary>
    /// Structure the panel was opened for; the Market, Paint, ShoppingBasket, GrowPlant and NpcList
    /// paths read it, and it is reset to null when the closing tween finishes.
    /// </summary>
    [HideInInspector]
    public DnStructureBase	mStructure = null;

    //==============================================================================================================================
    // Interface
    //==============================================================================================================================
    public void OpenUI(DnStructureBase structure, DnStructureBase.TabGroupType keTabGroupType = DnStructureBase.TabGroupType.Function)
    {
        // Reopening the same Nourish structure returns early, leaving the current tabs and focus
        // as they are; structure must not be null because its Type is read below.
        DnStructureBase structureSave = mStructure;
        mStructure = structure;

        if (mStructure == structureSave &&
            null != mStructure &&
            mStructure.Type == DnStructureBase.StructureType.Nourish)
            return;

        // When the panel is already showing, the focused tab gets its deactivate call first so it
        // can close popups or restore state before the tabs are rebuilt. NpcEmploy has no handler
        // in this class and is left as it is.
        if (gameObject.active == true)
        {
            switch (mCurrentFocusTab)
            {
                case FarmTabType.TabType.GrowPlant:
					OnActivateGrowPlant(false);
                    break;
                case FarmTabType.TabType.GrowMineral:
					OnActivateGrowMineral(false);
                    break;
                case FarmTabType.TabType.Market:            // 상점 진입.
                    OnActivateMarket(false);
                    break;
                case FarmTabType.TabType.NpcList:
					OnActivateNpcList(false);
                    break;
                case FarmTabType.TabType.NpcEmploy:
                    // keep
                    break;
                case FarmTabType.TabType.PostRead:
                    OnActivatePostRead(false);
                    break;

                case FarmTabType.TabType.PostSend:                          // 우편 보내기.
                    OnActivatePostSend(false);
                    break;

                case FarmTabType.TabType.Paint:
                    OnActivatePaint(false);
                    break;

                case FarmTabType.TabType.ShoppingBasket:
                    OnActivateShoppingBasket(false);
                    break;

                case FarmTabType.TabType.CharacterList:
                    OnActivateCharacterList(false);
                    break;
            }
        }

		// Tab ids come from a ';'-separated table string; a trailing separator gives an empty last
		// entry, which CreateTapBtnData skips. For example "1;2;" yields ["1","2",""]. Structure
		// types other than House and Nourish leave this null.
		string[] szFarmTabIndexs = null;
		switch (structure.Type)
		{
			case DnStructureBase.StructureType.House:
				THhouse thHouse = Singleton<DnTableMng>.Instance.GetItem<THhouse>(mStructure.ClassID);
				switch (keTabGroupType)
				{
					case DnStructureBase.TabGroupType.Deco: 		{ szFarmTabIndexs = thHouse._FarmDecoTabType.Split(';'); } break;
					case DnStructureBase.TabGroupType.Function: { szFarmTabIndexs = thHouse._FarmFunctionTabType.Split(';'); } break;
				}
				break;

			case DnStructureBase.StructureType.Nourish:
				THnourish thNourish = Singleton<DnTableMng>.Instance.GetItem<THnourish>(mStructure.ClassID);
				if (thNourish == null)
				{
					Debug.Log("GetHouseTable OR GNourishTable Failed!!");
				}
				else
				{
					szFarmTabIndexs = thNourish._FarmTabType.Split(';');
				}
				break;
		}
		
        // With no id list (table row missing or an unhandled structure type) the existing tab
        // strip stays in place.
        if (szFarmTabIndexs != null)
        {
            CreateTapBtnData(szFarmTabIndexs);
        }

        // The tween is played forward before activation, and mCloseUI is reset so a close queued
        // earlier in the same frame does not hide the panel again.
        mtpRoot.Play(true);
        NGUITools.SetActive(gameObject, true);
        mCloseUI = false;
    }

    /// <summary>
    /// Variant that takes a house table id directly; it does not touch mStructure, so tabs that
    /// read the structure use whatever was set before.
    /// </summary>
    public void OpenUI(int structureID, DnStructureBase.TabGroupType keTabGroupType = DnStructureBase.TabGroupType.Function)
    {
        if (gameObject.active == true)
        {
            switch (mCurrentFocusTab)
            {
                case FarmTabType.TabType.GrowPlant:
					OnActivateGrowPlant(false);
                    break;
                case FarmTabType.TabType.GrowMineral:
					OnActivateGrowMineral(false);
                    break;
                case FarmTabType.TabType.Market:            // 상점 진입.
                    OnActivateMarket(false);
                    break;
                case FarmTabType.TabType.NpcList:
					OnActivateNpcList(false);
                    break;
                case FarmTabType.TabType.NpcEmploy:
                    // keep
                    break;
                case FarmTabType.TabType.PostRead:
                    OnActivatePostRead(false);
                    break;

                case FarmTabType.TabType.PostSend:                          // 우편 보내기.
                    OnActivatePostSend(false);
                    break;

                case FarmTabType.TabType.Paint:
                    OnActivatePaint(false);
                    break;

                case FarmTabType.TabType.ShoppingBasket:
                    OnActivateShoppingBasket(false);
                    break;

                case FarmTabType.TabType.CharacterList:
                    OnActivateCharacterList(false);
                    break;
            }
        }

		string[] szFarmTabIndexs = null;
		// Always treated as a house row, whatever the id refers to.
		THhouse thHouse = Singleton<DnTableMng>.Instance.GetItem<THhouse>(structureID);
		switch (keTabGroupType)
		{
			case DnStructureBase.TabGroupType.Deco: 		{ szFarmTabIndexs = thHouse._FarmDecoTabType.Split(';'); } break;
			case DnStructureBase.TabGroupType.Function: 	{ szFarmTabIndexs = thHouse._FarmFunctionTabType.Split(';'); } break;
		}
		
        if (szFarmTabIndexs != null)
        {
            CreateTapBtnData(szFarmTabIndexs);
        }

        mtpRoot.Play(true);
        NGUITools.SetActive(gameObject, true);
        mCloseUI = false;
    }

    /// <summary>
    /// Rebuilds the tab strip from table ids and then queues focus on the first tab created. The
    /// tab item's name is the enum name, and both the checkbox callback name and Update's lookup
    /// depend on that match.
    /// </summary>
    void CreateTapBtnData(string[] szFarmTapIndexs)
    {
        EtTable table = Singleton<DnTableMng>.Instance.GetTable("farmtabtype");
        if (table == null)
        {
            Debug.Log("GetFarmTabType Failed!!");
            return;
        }

        // Cleared before building so Refresh and OnDisable only see the tabs of the new structure.
        mlistKeepTabType.Clear();
		
        // Destroys the old tabs without sending deactivate messages (bOpen true), then returns the
        // tab prefab with the grid cell size already taken from its collider.
        GameObject goPrefabFarmTabItem = RefreshTabPanel(true);

        // A single tab is still created so focus and Update's lookup work, but its widgets are
        // hidden further down.
        bool onlyOneTab = (szFarmTapIndexs.Length == 1);
        int index = 0;
        foreach (string value in szFarmTapIndexs)
        {
            // A null prefab makes every entry skip, which leaves mlistKeepTabType empty.
            if (goPrefabFarmTabItem == null || string.IsNullOrEmpty(value))
            {
                continue;
            }

            // Each entry must be an integer string, because int.Parse throws on anything else.
            index = int.Parse(value);
            THfarmtabtype farmtabType = table.GetItem<THfarmtabtype>(index);
            if (farmtabType == null)
            {
                continue;
            }

            GameObject goFarmTabItem = NGUITools.AddChild(mrootTabGrid.gameObject, goPrefabFarmTabItem);
            // For example a row whose _TabType is NpcList gives the name "NpcList", the callback
            // "OnActivateNpcList", and the name Update compares against.
            goFarmTabItem.name = ((FarmTabType.TabType)farmtabType._TabType).ToString();
            
            goFarmTabItem.GetComponent<UIDragPanelContents>().draggablePanel =
                mrootTabGrid.transform.parent.GetComponent<UIDraggablePanel>();
            goFarmTabItem.transform.localScale = goPrefabFarmTabItem.transform.localScale;
            
            UICheckbox checkbox = SundriesFunc.GetComponentInChildren<UICheckbox>(goFarmTabItem, "Checkbox");
            UISprite sprActive = SundriesFunc.GetComponentInChildren<UISprite>(checkbox.gameObject, "icon_active");
            UISprite sprInactive = SundriesFunc.GetComponentInChildren<UISprite>(checkbox.gameObject, "icon_Inactive");
            UILabel labelTemp = SundriesFunc.GetComponentInChildren<UILabel>(checkbox.gameObject, "Label_Title");

            // The checkboxes share mrootTabGrid as radio root, so checking one unchecks its
            // siblings, and each toggle is sent to this object under the method name built on the
            // next lines.
            checkbox.eventReceiver = gameObject;
            checkbox.radioButtonRoot = mrootTabGrid.transform;
            // This name must match an OnActivate method in this class; with no match, SendMessage
            // in Update (DontRequireReceiver) fails silently.
            checkbox.functionName = "OnActivate" + goFarmTabItem.name;
            labelTemp.text = Singleton<UIStringMng>.Instance.GetString(farmtabType._Name);
			
            SundriesFunc.ChangeSpriteIcon(sprActive, farmtabType._ActiveIconName, 0, true);
            SundriesFunc.ChangeSpriteIcon(sprInactive, farmtabType._InactiveIconName, 0, true);

		

            // Set on every pass, so after the loop it holds the last tab's name until the focused
            // tab's Refresh writes its own title.
            if (null != mTitle)
            {
                mTitle.text = Singleton<UIStringMng>.Instance.GetString(farmtabType._Name);
            }

			// The "active" panel stays disabled until Update focuses this tab.
			UIPanel uiPanel = SundriesFunc.GetComponentInChildren<UIPanel>(checkbox.gameObject, "active");
            if (null != uiPanel)
            {
                uiPanel.enabled = false;
            }

            // Disabling every widget hides the single tab visually while its checkbox still drives
            // the content.
            if (onlyOneTab == true)
            {
                List<UIWidget> listWidget = SundriesFunc.GetComponentsInChildren<UIWidget>(goFarmTabItem);
                foreach (UIWidget widget in listWidget)
                {
                    widget.enabled = false;
                }
            }

            // Repositions after every added tab so the draggable panel bounds follow the growing
            // strip.
            mrootTabGrid.Reposition();
            mrootTabGrid.transform.parent.GetComponent<UIDraggablePanel>().ResetPosition();

            mlistKeepTabType.Add((FarmTabType.TabType)farmtabType._TabType);
			
        }
		
        // Refresh only queues the request; the first tab's OnActivate handler runs in the next
        // Update.
        if (mlistKeepTabType.Count > 0)
        {
            Refresh(mlistKeepTabType[0]);
        }
    }


    /// <summary>
    /// Only sets the close flag; the tween and cleanup happen in later frames.
    /// </summary>
    public void CloseUI()
    {
        OnClose();
    }

    //==============================================================================================================================
    // Unity
    //==============================================================================================================================
    void Awake()
    {
        // Widgets are found by child name, so renaming these objects in the prefab breaks the
        // panel.
        mtpRoot = SundriesFunc.GetComponent<TweenPosition>(gameObject);

        mSmallGrid = SundriesFunc.GetComponentInChildren<UIGrid>(gameObject, "UIGrid_small");
        mBigGrid = SundriesFunc.GetComponentInChildren<UIGrid>(gameObject, "UIGrid_big");
        mMailGrid = SundriesFunc.GetComponentInChildren<UIGrid>(gameObject, "UIGrid_mail");
        mrootTabGrid = SundriesFunc.GetComponentInChildren<UIGrid>(gameObject, "UIGrid_Tab");
        // Sorted so tabs lay out by object name, which is the tab enum name.
        mrootTabGrid.sorted = true;
        mTitle = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "Label_Title");

        mSliderSlot = SundriesFunc.GetComponentInChildren<UISlider>(gameObject, "Progress Bar");
        mSprMaxGauge = SundriesFunc.GetComponentInChildren<UISprite>(gameObject, "Item Gauge Max");
        mLblSlotPage = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "Slot Number");
        mLblInvenFull = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "Label_InvenFull");

        mBtnDelete = SundriesFunc.GetComponentInChildren<UIImageButton>(gameObject, "Item_Del");
        mTfSlotGauge = SundriesFunc.GetComponentInChildren<UnityEngine.Transform>(gameObject, "SlotGauge");

        mbtnExtension = SundriesFunc.GetComponentInChildren<UIImageButton>(gameObject, "Btn_AddExtension");

        mimgbtnAllTakeItem = SundriesFunc.GetComponentInChildren<UIImageButton>(gameObject, "Item_Download");
        // The take-all mail button stays hidden until ChangeRootGrid shows it for the mail tabs.
        NGUITools.SetActive(mimgbtnAllTakeItem.gameObject, false);

        EnableTrash(false);

        // Assigned last, after every widget reference is cached.
        Instance = this;
    }

    /// <summary>
    /// Handler for the panel's close control; it only flags the close for Update.
    /// </summary>
    void OnClose()
    {
        mCloseUI = true;
    }

    /// <summary>
    /// The shared extension button means different things per tab: NPC purchase box, character
    /// creation event, or opening the mail reward window after clearing the post selection.
    /// </summary>
    void OnExtension()
    {
        switch (mCurrentFocusTab)
        {
            case FarmTabType.TabType.NpcList:             // NPC구매 버튼으로 변경.
                if (NPCMessageBox02.Instance)
                {
                    NPCMessageBox02.Instance.Open(true);
                }
                break;

            case FarmTabType.TabType.CharacterList:
                Task<VillageTask>.Instance.currentFSM.SendEvent("CREATE_CHARACTER");
                break;

            case FarmTabType.TabType.PostRead:
            case FarmTabType.TabType.PostSend:
                PostBoxUnSelect();
                if (!PostRewardUI.Instance.gameObject.active)
                {
                    PostRewardUI.Instance.Open(true, null, 0);
                }
                break;
        }
    }

    /// <summary>
    /// Acts on the grid item selected through the "SelectFarmGridItem" message; with nothing
    /// selected, or the wrong kind of object, each case just breaks.
    /// </summary>
    void OnDelete()
    {
        switch (mCurrentFocusTab)
        {
            case FarmTabType.TabType.NpcList:             // NPC 해고
                DnNpc npc = mSelectedGridItem as DnNpc;
                if (npc == null)
                { break; }
                DnNpcState npcState = npc.State as DnNpcState;
                if (null == npcState)
                { break; }

                // Only an NPC that is not in the Working state gets the dismissal confirmation;
                // the answer arrives in OnRemoveNpcMessageBoxResult.
                if (npcState.npcState != DnNpcState.NpcState.Working)
                {
                    MessageBoxUI.Show(string.Empty, string.Format(Singleton<UIStringMng>.Instance.GetString(5244), npc.State.Name), MessageBoxUI.MessageBoxType.OK_CANCEL, new MessageBoxUI.OnReturnCallBack(OnRemoveNpcMessageBoxResult));
                }
                else
                {
                    THfarmelement nourshi_3 = Singleton<DnTableMng>.Instance.GetItem<THfarmelement>(npcState.SubordinationNourishClassID);
                    if (null == nourshi_3)
                        break;                                    
                }
                break;

            // Sends a delete request for the selected post; the grid is rebuilt later by
            // OnRecvPostDelete.
            case FarmTabType.TabType.PostRead:             // 우편 삭제.
                DnPost post = mSelectedGridItem as DnPost;
                if (post == null)
                { break; }


                Task<PostTask>.Instance.RequestPostDelete(post.m_nPostID, true);

                break;

            case FarmTabType.TabType.CharacterList:
                break;
        }
    }

    /// <summary>
    /// Listener for "SelectFarmGridItem", registered in OnEnable and removed in OnDisable.
    /// </summary>
    void OnSelectGridItem(object selectObject)
    {
        mSelectedGridItem = selectObject;
    }

    /// <summary>
    /// Reads mSelectedGridItem again when the dialog closes, so if a tab refresh has cleared the
    /// selection in the meantime nothing is removed.
    /// </summary>
    void OnRemoveNpcMessageBoxResult(MessageBoxUI.MessageBoxReturnType eReturnType, object objParam)
    {
        if (eReturnType == MessageBoxUI.MessageBoxReturnType.OK)
        {
            DnNpc npc = mSelectedGridItem as DnNpc;
            if (npc == null)
            {
                return;
            }

            DnNpcState npcState = npc.State as DnNpcState;
            if (null == npcState)
            {
                return;
            }


            // 요새구하느라 작업중일 경우. 일단 그놈한테 작업취소시킨다        
            if (null != npcState.SubordinationElement)
            {
                // A pending grow task on the NPC's element is cancelled before the removal request
                // is sent.
                npcState.SubordinationElement.ParentNourish.RequestGrowCancel();
            }
            

            Singleton<DnWorkerNpcMng>.Instance.RequestRemoveNpc(npc.UniqueID);
        }
    }

    //==============================================================================================================================
    //global
    //==============================================================================================================================
    public void Refresh(FarmTabType.TabType focusTab = FarmTabType.TabType.None)
    {
		// An unknown tab falls back to the first kept tab, so this requires at least one tab to
		// have been built.
		if (mlistKeepTabType.Contains(focusTab) == false)
		{
			Debug.LogWarning(string.Format("Find FocusTab Failed!! FocusTab : {0}", focusTab));
			focusTab = mlistKeepTabType[0];
		}

        // Deferred: nothing changes until Update's next run, so several calls in one frame
        // collapse into the last requested tab.
        mRefreshGrid = true;
        mRefreshFocusTab = focusTab;
    }

    //==============================================================================================================================

    void Update()
    {
        // Recomputed every frame from the current selection.
        mBtnDelete.enabled = mSelectedGridItem == null ? false : true;

        // Applies a queued Refresh: clears the selection, checks the matching tab and calls its
        // OnActivate handler with true.
        if (mRefreshGrid == true)
        {
            mSelectedGridItem = null;
            
            string objectName = mRefreshFocusTab.ToString();

            // The checkbox sits one level below the tab item, so its parent's name is the tab enum
            // name set in CreateTapBtnData.
            List<UICheckbox> list = SundriesFunc.GetComponents<UICheckbox>(mrootTabGrid.gameObject, false);
            foreach (UICheckbox checkBox in list)
            {
                // If no tab matches, the flag is still cleared below and mCurrentFocusTab keeps
                // its old value.
                if (checkBox.transform.parent.name == objectName)
                {
                    checkBox.isChecked = true;

                    UIPanel uiPanel = SundriesFunc.GetComponentInChildren<UIPanel>(checkBox.gameObject, "active");
                    if (null != uiPanel)
                    {
                        uiPanel.enabled = true;
                    }
                    
                    // Invokes "OnActivate<TabName>" with true on this object; mCurrentFocusTab is
                    // set after the handler, though each handler also sets it itself.
                    checkBox.eventReceiver.SendMessage(checkBox.functionName, true, SendMessageOptions.DontRequireReceiver);
                    mCurrentFocusTab = mRefreshFocusTab;
                    break;
                }
            }

            mRefreshGrid = false;
        }

        // Deferred close: the tween runs backwards and OnPositionAniFinished deactivates the panel
        // once it reaches the start.
        if (mCloseUI == true)
        {
            mCloseUI = false;

            // Cameras switched by tabs (structure view, NPC, rest area) are returned to the farm
            // camera over one second.
            mtpRoot.Play(false);
            
            // Ui 닫을때..
            // 카메라 변경상태 이면..
            if (DnCamera.IsActive<DnStructureViewCamera>() == true ||
                DnCamera.IsActive<DnNpcCamera>() == true ||
                DnCamera.IsActive<DnRestAreaCamera>())
            {
                DnCamera.SetActive<DnFarmCamera>(DnCamera.ActiveCameraEffect.MovePosition, 1.0f);
            }
        }
    }

    /// <summary>
    /// Listener registration must stay paired with the removals at the end of OnDisable.
    /// </summary>
    void OnEnable()
    {
        // 콜백 등록 테스트
        EtMessenger<object>.AddListener("SelectFarmGridItem", OnSelectGridItem);
        EtMessenger.AddListener("AllTakeItemInventory", OnAllTakeItemInventory);
    }

    /// <summary>
    /// Cleanup runs for every tab built for the structure, because a tab may have opened a popup or
    /// edit mode even when it is not the focused one.
    /// </summary>
    void OnDisable()
    {
        foreach (FarmTabType.TabType tabType in mlistKeepTabType)
        {
            switch (tabType)
            {
                // All three deco-related tabs share the same teardown: leave edit mode, reset
                // unbought paint colors and close the deco button popup.
                case FarmTabType.TabType.Market:
                case FarmTabType.TabType.Paint:
                case FarmTabType.TabType.ShoppingBasket:
                    // With no structure set there is no house, and only the deco popup is closed.
                    DnHouseBase house = (null != mStructure) ? mStructure.GetBaseHouse() : null;
                    if (house != null)
                    {
                        house.ToggleEditMode(false, -1);
                        house.ReSetDisposeCashItemPaintColor();
                    }

                    if (null != HouseDecoButtonUI.Instance)
                    {
                        HouseDecoButtonUI.Instance.Open(false, null);
                    }
                    break;

                // The grow tabs only hide the farm info window.
                case FarmTabType.TabType.GrowPlant:
                case FarmTabType.TabType.GrowMineral:
                    DnGUITools.SetActive(mgoFarmInfoUI, false);
                    break;

                case FarmTabType.TabType.PostRead:
                case FarmTabType.TabType.PostSend:
                    if (null != PostRewardUI.Instance)
                    {
                        // The reward window is left open while it is in its reward state.
                        if (PostRewardUI.Instance.bRewardState == false)
                        {
                            PostRewardUI.Instance.Open(false, null, 0);
                        }

                    }
                    break;

                case FarmTabType.TabType.NpcList:
                    if (null != NPCMessageBox02.Instance)
                    {
                        NPCMessageBox02.Instance.Open(false);
                    }
                    break;
            }
        }

        // 콜백 등록 제거
        EtMessenger<object>.RemoveListener("SelectFarmGridItem", OnSelectGridItem);
        // Removing the listeners here means the panel ignores selection and take-all messages
        // while it is inactive.
        EtMessenger.RemoveListener("AllTakeItemInventory", OnAllTakeItemInventory);
    }










    //---------------------------------------------------------------------------
    // 페이지관련 처리
    void EnableModifyElement(bool enablePage, bool enableAdd, bool enableTrash)
    {
        // Each tab passes its own trio, e.g. PostRead (true, true, true) and PostSend (false,
        // false, false).
        EnablePage(enablePage);
        EnableAdd(enableAdd);
        EnableTrash(enableTrash);
    }

    /// <summary>
    /// Shows or hides the whole slot gauge group; UpdatePage later chooses between the normal and
    /// full displays.
    /// </summary>
    void EnablePage(bool enable)
    {
        // Activates the slider's object tree, not just the component, so its children follow.
        mSliderSlot.gameObject.SetActiveRecursively(enable);
        mSprMaxGauge.enabled = enable;
        mLblSlotPage.enabled = enable;
        mLblInvenFull.enabled = enable;
    }

    /// <summary>
    /// Only the UIImageButton component is toggled; whether the button's object is shown is decided
    /// in ChangeRootGrid.
    /// </summary>
    void EnableAdd(bool enable)
    {
        mbtnExtension.enabled = enable;
    }

    /// <summary>
    /// Draws the slot gauge for cur items out of max; max -1 means no limit, and checkMax enables
    /// the full display. Every call in this class passes checkMax false, so the full branch is not
    /// reached from here.
    /// </summary>
    void UpdatePage(int cur, int max, bool checkMax = true)
    {
        // Full display, e.g. cur 5 with max 5 and checkMax true: the max sprite and full label
        // replace the slider and page text.
        if (checkMax == true && max != -1 && cur >= max)
        {
            // 꽉찼음.
            mSprMaxGauge.enabled = true;
            mLblInvenFull.enabled = true;
            mSliderSlot.enabled = false;
            mLblSlotPage.enabled = false;
        }
        else
        {
            mSprMaxGauge.enabled = false;
            mLblInvenFull.enabled = false;
            mSliderSlot.enabled = true;
            mLblSlotPage.enabled = true;

            // With no usable max the bar is drawn full: max -1 shows "3" for cur 3, max 0 shows
            // "3/0".
            if (max <= 0)
            {
                mSliderSlot.sliderValue = 1.0f;
                if (max < 0)
                {
                    mLblSlotPage.text = cur.ToString();
                }
                else
                {
                    mLblSlotPage.text = string.Format("{0}/{1}", cur, max);
                }
            }
            else
            {
                // Fill fraction cur/max, e.g. cur 3, max 10 gives 0.3 and "3/10"; cur above max
                // gives a value over 1.
                float pervalue = (1.0f / ((float)max)) * cur;
                mSliderSlot.sliderValue = pervalue;

                mLblSlotPage.text = string.Format("{0}/{1}", cur, max);
            }
        }
    }

    /// <summary>
    /// Awake calls this with false so the delete button starts disabled; Update recomputes its
    /// state every frame.
    /// </summary>
    void EnableTrash(bool bEnable)
    {
        mBtnDelete.enabled = bEnable;
    }

    //---------------------------------------------------------------------------
    // 탭버튼 눌렀을때 처리
    void OnActivateGrowPlant(bool bChecked)
    {
        // Every OnActivate handler follows the same order: set the gauge and buttons, record
        // focus, switch grids, then call the tab's Refresh with the same flag so that false runs
        // its cleanup path.
        if (bChecked == true)
        {
            EnableModifyElement(true, false, false);
            mCurrentFocusTab = FarmTabType.TabType.GrowPlant;
            ChangeRootGrid(mCurrentFocusTab);
        }
        RefreshGrowList(bChecked);
    }

    /// <summary>
    /// Same layout as GrowPlant; RefreshGrowList is shared and decides its content from the
    /// structure type.
    /// </summary>
    void OnActivateGrowMineral(bool bChecked)
    {
        if (bChecked == true)
        {
            EnableModifyElement(true, false, false);
            mCurrentFocusTab = FarmTabType.TabType.GrowMineral;
            ChangeRootGrid(mCurrentFocusTab);
        }
        RefreshGrowList(bChecked);
    }

    /// <summary>
    /// The only big-list tab with trash enabled, for dismissing the selected NPC.
    /// </summary>
    void OnActivateNpcList(bool bChecked)
    {
        if (bChecked == true)
        {
            EnableModifyElement(true, false, true);
            mCurrentFocusTab = FarmTabType.TabType.NpcList;
            ChangeRootGrid(mCurrentFocusTab);
        }
        RefreshNpcList(bChecked);
    }

    /// <summary>
    /// Deactivation is passed on to RefreshMarket, which leaves edit mode and closes the deco
    /// popup.
    /// </summary>
    void OnActivateMarket(bool bChecked)
    {
        if (bChecked == true)
        {
            EnableModifyElement(true, false, false);
            mCurrentFocusTab = FarmTabType.TabType.Market;
            ChangeRootGrid(mCurrentFocusTab);
        }
        RefreshMarket(bChecked);
    }

    /// <summary>
    /// Mail reading enables the page gauge, the extension button and trash for deleting the
    /// selected post.
    /// </summary>
    void OnActivatePostRead(bool bChecked)
    {
        if (bChecked == true)
        {
            EnableModifyElement(true, true, true);
            mCurrentFocusTab = FarmTabType.TabType.PostRead;
            ChangeRootGrid(mCurrentFocusTab);
        }
        RefreshPostRead(bChecked);
    }

    /// <summary>
    /// The writing view hides the gauge and both action buttons.
    /// </summary>
    void OnActivatePostSend(bool bChecked)
    {
        if (bChecked == true)
        {
            EnableModifyElement(false, false, false);      // 편지쓰기 류
            mCurrentFocusTab = FarmTabType.TabType.PostSend;
            ChangeRootGrid(mCurrentFocusTab);
        }
        RefreshPostSend(bChecked);
    }
    
    /// <summary>
    /// Paint shares the big grid and the cash item cells with Market.
    /// </summary>
    void OnActivatePaint(bool bChecked)
    {
        if (bChecked == true)
        {
            EnableModifyElement(true, false, false);
            mCurrentFocusTab = FarmTabType.TabType.Paint;
            ChangeRootGrid(mCurrentFocusTab);
        }
        RefreshPaint(bChecked);
    }

    /// <summary>
    /// Shows the preview basket in the big grid with the page gauge on.
    /// </summary>
    void OnActivateShoppingBasket(bool bChecked)
    {
        if (bChecked == true)
        {
            EnableModifyElement(true, false, false);        
            mCurrentFocusTab = FarmTabType.TabType.ShoppingBasket;
            ChangeRootGrid(mCurrentFocusTab);
        }
        RefreshShoppingBasket(bChecked);
    }

    /// <summary>
    /// Extension is enabled by EnableModifyElement and then disabled again on the line below, after
    /// ChangeRootGrid has made its object visible.
    /// </summary>
    void OnActivateCharacterList(bool bChecked)
    {
        if (bChecked == true)
        {
            EnableModifyElement(true, true, true);
            mCurrentFocusTab = FarmTabType.TabType.CharacterList;
            ChangeRootGrid(mCurrentFocusTab);            
            mbtnExtension.enabled = false;
        }
        RefreshCharacterList(bChecked);
    }

    /// <summary>
    /// Removes every tab item and returns the tab prefab, or null if the tab grid or prefab is
    /// missing.
    /// </summary>
    GameObject RefreshTabPanel(bool bOpen = true)
    {
        if (null == mrootTabGrid)
        {
            return null;
        }

        // The count is read once, and GetChild(0) is used because DestroyImmediate removes each
        // child at once, shifting the next one to index 0.
        int nCount = mrootTabGrid.transform.GetChildCount();
        for (int i = 0; i < nCount; ++i)
        {
            UnityEngine.Transform tfObject = mrootTabGrid.transform.GetChild(0);
            // When closing (bOpen false), the checked tab first receives its OnActivate call with
            // false so it can undo its state before it is destroyed.
            if (bOpen == false)
            {
                UICheckbox check = SundriesFunc.GetComponent<UICheckbox>(tfObject.gameObject);
                if (check)
                {
                    if (check.isChecked)
                    {
                        SendMessage(check.functionName, false, SendMessageOptions.DontRequireReceiver);
                    }
                }
            }

            GameObject.DestroyImmediate(tfObject.gameObject);
        }


        GameObject goPrefabFarmTabItem = Singleton<EtResMng>.Instance.Load<GameObject>("UI/FarmTabItem");
        if (null == goPrefabFarmTabItem)
        {
            return null;
        }
                
        // The cell size is twice the collider extents, e.g. extents (60, 20) give 120 by 40 cells.
        BoxCollider box = SundriesFunc.GetComponent<BoxCollider>(goPrefabFarmTabItem);
        if (null != box)
        {
            mrootTabGrid.cellWidth = box.extents.x * 2.0f;            
            mrootTabGrid.cellHeight = box.extents.y * 2.0f;
        }        

        return goPrefabFarmTabItem;
    }

    /// <summary>
    /// Needs mStructure set, because its Type is read once the tab is checked.
    /// </summary>
    void RefreshGrowList(bool bChecked)
    {
        if (bChecked == false)
        {
            return;
        }

        // Nourish structures fill the grid with what they grow. Other structures get an empty grid.
        if (mStructure.Type != DnStructureBase.StructureType.Nourish)
        {
            SundriesFunc.RefreshGridPanel(rootGrid, string.Empty);
        }
        else
        {
            ((DnNourishBase)mStructure).FillGrowList(rootGrid);
        }

        // After filling, the grid is laid out and the scroll position reset so the list starts at
        // the top.
        rootGrid.Reposition();
        rootGrid.transform.parent.GetComponent<UIDraggablePanel>().ResetPosition();
    }

    /// <summary>
    /// Requires a house behind the structure; without one, both the activate and the deactivate
    /// paths do nothing.
    /// </summary>
    void RefreshMarket(bool bChecked)
    {
        DnHouseBase house = (null != mStructure) ? mStructure.GetBaseHouse() : null;
        if (house == null)
        {
            return;
        }

        // Deactivating leaves edit mode and closes the deco popup opened below.
        if (bChecked == false)
        {
            house.ToggleEditMode(false, -1);
            
            if (null != HouseDecoButtonUI.Instance)
            {
                HouseDecoButtonUI.Instance.Open(false, null);
            }
            return;
        }

        // Shows a one-second line message formatted with the house name.
        LineMessage.Show(string.Format(Singleton<UIStringMng>.Instance.GetString(6163), house.Name), 1.0f);


        // 상점버튼 하단에 데코버튼들
        SundriesFunc.RefreshGridPanel(rootGrid, string.Empty);

        THfarmtabtype farmTabType = Singleton<DnTableMng>.Instance.GetItem<THfarmtabtype>(4);
        if (null != mTitle && farmTabType != null)
        {
            mTitle.text = Singleton<UIStringMng>.Instance.GetString(farmTabType._Name);
        }

        HouseDecoButtonUI.Instance.Open(true, house);

        // The first call cleared the grid; this one supplies the prefab used for each cash item
        // cell.
        GameObject goPrefabItem = SundriesFunc.RefreshGridPanel(rootGrid, "UI/CashItem");

        CashTask cashTask = Singleton<TaskManager>.Instance.GetTask<CashTask>();

        List<int> groupIDList = new List<int>();        // 리스트에 추가 되는지 검사.

        int nHasIndex = 0;
        // Decorations can share a group id, e.g. groups [3, 3, 5] query the shop for group 3 once
        // and group 5 once.
        foreach (DnHouseBase.DecoInfo info in house.DecoList)
        {
            // The list is only a seen-set for this loop; it is dropped after the page update.
            if (groupIDList.Contains(info.groupID))
            {
                // 이미 리스트에 있음.
                continue;
            }
            else
            {
                groupIDList.Add(info.groupID);
            }


            List<CashTask.CashItemInfo> finditemlist = cashTask.FindDecoCashItemInfo(info.groupID);
            
            foreach (CashTask.CashItemInfo item in finditemlist)
            {

                GameObject goItem = NGUITools.AddChild(mrootGrid.gameObject, goPrefabItem);
                goItem.name = item.name;

                goItem.GetComponent<UIDragPanelContents>().draggablePanel =
                    rootGrid.transform.parent.GetComponent<UIDraggablePanel>();
                goItem.transform.localScale = goPrefabItem.transform.localScale;

                // 아이콘 리스트 추가.
                CashItemItem gridItem = SundriesFunc.GetComponent<CashItemItem>(goItem.gameObject);
                gridItem.houseBase = house;
                gridItem.item = item;

                nHasIndex += 1;             // base가 null되는일은없으니깐 차감은없다.
            }



        }

        // With max -1 the gauge shows only the number of cells and a full bar.
        UpdatePage(nHasIndex, -1, false);

        

        groupIDList = null;

        rootGrid.Reposition();
        rootGrid.transform.parent.GetComponent<UIDraggablePanel>().ResetPosition();
    }

    /// <summary>
    /// Shares Market's cell setup but lists shop items of the Paint category instead of deco
    /// groups.
    /// </summary>
    void RefreshPaint(bool bChecked)
    {
        DnHouseBase house = (null != mStructure) ? mStructure.GetBaseHouse() : null;
        if (house == null)
        {
            return;
        }

        // Unlike Market, deactivation here only closes the popup and does not leave edit mode.
        if (bChecked == false)
        {
            if (null != HouseDecoButtonUI.Instance)
            {
                HouseDecoButtonUI.Instance.Open(false, null);
            }
            return;
        }

        SundriesFunc.RefreshGridPanel(rootGrid, string.Empty);

        // The popup is opened only if it is not already showing, e.g. when switching straight from
        // Market.
        if (HouseDecoButtonUI.Instance.gameObject.active != true)
        {
            HouseDecoButtonUI.Instance.Open(true, house);
        }
        
                
        THfarmtabtype farmTabType = Singleton<DnTableMng>.Instance.GetItem<THfarmtabtype>(9);
        if (null != mTitle && farmTabType != null)
        {
            mTitle.text = Singleton<UIStringMng>.Instance.GetString(farmTabType._Name);
        }

        GameObject goPrefabItem = SundriesFunc.RefreshGridPanel(rootGrid, "UI/CashItem");
        
        CashTask cashTask = Singleton<TaskManager>.Instance.GetTask<CashTask>();
        // The count of this list is what UpdatePage shows.
        List<CashTask.CashItemInfo> finditemlist = cashTask.FindCashItemInfo(DnShop_Common.Category.Paint);
        foreach (CashTask.CashItemInfo item in finditemlist)
        {            
            GameObject goItem = NGUITools.AddChild(mrootGrid.gameObject, goPrefabItem);
            goItem.name = item.name;

            goItem.GetComponent<UIDragPanelContents>().draggablePanel =
                rootGrid.transform.parent.GetComponent<UIDraggablePanel>();
            goItem.transform.localScale = goPrefabItem.transform.localScale;

            // 아이콘 리스트 추가.
            CashItemItem gridItem = SundriesFunc.GetComponent<CashItemItem>(goItem.gameObject);
            gridItem.houseBase = house;
            gridItem.item = item;
        }

        UpdatePage(finditemlist.Count, -1, false);

        rootGrid.Reposition();
        rootGrid.transform.parent.GetComponent<UIDraggablePanel>().ResetPosition();
    }

    /// <summary>
    /// Deactivation returns to the structure view camera when a structure is set and closes the NPC
    /// purchase box.
    /// </summary>
    void RefreshNpcList(bool bChecked)
    {
        if (bChecked == false)
        {
            // Double negation uses the object's boolean conversion.
            if (!!mStructure)
            {
                DnCamera.SetActive<DnStructureViewCamera>(DnCamera.ActiveCameraEffect.MovePosition, 1.0f);
            }

            if (null != NPCMessageBox02.Instance)
            {
                NPCMessageBox02.Instance.Open(false);
            }
            return;
        }

        SundriesFunc.RefreshGridPanel(rootGrid, string.Empty);
        // Sorted by object name, which is the padded index built below.
        rootGrid.sorted = true;

        THfarmtabtype farmTabType = Singleton<DnTableMng>.Instance.GetItem<THfarmtabtype>(5);
        if (null != mTitle && farmTabType != null)
        {
            mTitle.text = Singleton<UIStringMng>.Instance.GetString(farmTabType._Name);
        }

        VillageTask villageTask = Singleton<TaskManager>.Instance.GetTask<VillageTask>();

        GameObject goPrefabNpcItem = SundriesFunc.RefreshGridPanel(rootGrid, "UI/NpcItem");

        // 아이템 리스트 생성       // WorkerNpcMng에서 리스트를 가저옴. 강화 컬렉션 등 사유가 필요 할 수도 있으니까.
        int curIndex = Singleton<DnWorkerNpcMng>.Instance.npcList.Count;
		// Counted separately by bornType and written back to the worker manager after the loop.
		int nLocalNpcCount = 0;
        int nSystemNpcCount = 0;
        foreach (DnWorkerNpcMng.workerNpcInfo npcInfo in Singleton<DnWorkerNpcMng>.Instance.npcList)
        {
                // 내 마을씬 상황이 아니면 패쓰
            if (npcInfo.accountUniqueID != villageTask.CurrentVillageAccountUnique)
            {
                continue;
            }

            GameObject goItem = NGUITools.AddChild(mrootGrid.gameObject, goPrefabNpcItem);
            // Names are right-aligned to three characters and counted down from the list size,
            // e.g. three listed NPCs become "  3", "  2", "  1", so the sorted grid orders them by
            // reversed list position up to 999 entries. NPCs from other villages are skipped and
            // use no number.
            goItem.name = string.Format("{0,3:D}", curIndex--);       // NPC

            goItem.GetComponent<UIDragPanelContents>().draggablePanel =
                rootGrid.transform.parent.GetComponent<UIDraggablePanel>();
            goItem.transform.localScale = goPrefabNpcItem.transform.localScale;

            // 아이콘 리스트 추가.
            NpcItem gridItem = SundriesFunc.GetComponent<NpcItem>(goItem.gameObject);
            gridItem.npc = npcInfo.npc;

            // bornType 1 counts as a system NPC; every other value counts as local.
            if (npcInfo.bornType == 1)
            {
                ++nSystemNpcCount;
            }
            else
            {
                ++nLocalNpcCount;        // 갯수.
            }
        }

        // Side effect: the manager's current counts are set from what this village's list holds.
        Singleton<DnWorkerNpcMng>.Instance.nCurrWorkerNpcCount = nLocalNpcCount;
        Singleton<DnWorkerNpcMng>.Instance.SystemWorkerNpcCount = nSystemNpcCount;

        // E.g. 2 local and 1 system NPC with a maximum of 5 show "3/5" and a 0.6 bar.
        UpdatePage(nLocalNpcCount + nSystemNpcCount, Singleton<DnWorkerNpcMng>.Instance.nWorkerNpcMaxCount, false);

        rootGrid.Reposition();
        rootGrid.transform.parent.GetComponent<UIDraggablePanel>().ResetPosition();
    }

    /// <summary>
    /// Posts arrive later through OnRecvPostList; this only prepares the mail grid and starts the
    /// wait indicator.
    /// </summary>
    void RefreshPostRead(bool bChecked)
    {
        if (bChecked == false)
        {
            // The sort flags are set on the mail grid only while this tab is checked and reset
            // when it is unchecked.
            rootGrid.sorted = false;
            rootGrid.inveressort = false;
            return;
        }
        
        // Sorting by name in reverse, with names built from the send time, lists the newest posts
        // first.
        rootGrid.sorted = true;
        rootGrid.inveressort = true;
        
        SundriesFunc.RefreshGridPanel(rootGrid, string.Empty);

        THfarmtabtype farmTabType = Singleton<DnTableMng>.Instance.GetItem<THfarmtabtype>(7);
        if (null != mTitle && farmTabType != null)
        {
            mTitle.text = Singleton<UIStringMng>.Instance.GetString(farmTabType._Name);
        }
        
        // Placeholder "0/0" with a full bar until the post list arrives.
        UpdatePage(0, 0, false);

        SundriesFunc.StartWaitIndicator(rootGrid, false);

        rootGrid.Reposition();
        rootGrid.transform.parent.GetComponent<UIDraggablePanel>().ResetPosition();
    }

    /// <summary>
    /// Appends a received batch of posts to the current grid and updates the gauge from the post
    /// task's totals.
    /// </summary>
    protected void OnRecvPostList(DnPost[] postList)
    {
        GameObject goPrefabPost = SundriesFunc.RefreshGridPanel(rootGrid, "UI/PostBoxItem", false);

        SundriesFunc.EndWaitIndicator(rootGrid);

        // The scroll position is reset only when the grid was empty, so appending a later page
        // keeps the user's position.
        bool resetPosition = rootGrid.transform.GetChildCount() <= 0 ? true : false;

        foreach (DnPost post in postList)
        {
            GameObject goPost = NGUITools.AddChild(mrootGrid.gameObject, goPrefabPost);
            // The name encodes the send time so the sorted mail grid orders posts by date.
            goPost.name = "Post_" + DnDate.ToString(post.m_nSendTime);

            goPost.GetComponent<UIDragPanelContents>().draggablePanel =
                mrootGrid.transform.parent.GetComponent<UIDraggablePanel>();

            // 아이콘 리스트 추가.
            PostReadItem gridItem = SundriesFunc.GetComponent<PostReadItem>(goPost.gameObject);
            gridItem.post = post;
        }

        mrootGrid.Reposition();
        if (resetPosition == true)
        {
            mrootGrid.transform.parent.GetComponent<UIDraggablePanel>().ResetPosition();
        }

        // Loaded versus total posts, e.g. 20 of 45 gives "20/45" and a bar near 0.44.
        UpdatePage(Task<PostTask>.Instance.dicPost.Count, Task<PostTask>.Instance.totalPostCount, false);
    }

    /// <summary>
    /// On the PostRead tab, starts the wait indicator again when the post task is not already
    /// waiting for a reply.
    /// </summary>
    void OnUpdatePage()
    {
        switch (mCurrentFocusTab)
        {
            case FarmTabType.TabType.PostRead:
                // Skipped while a request is pending so the indicator is not started twice.
                if(!Task<PostTask>.Instance.requestWait)                
                {
                    SundriesFunc.StartWaitIndicator(rootGrid, false);
                }
                break;
        }
    }

    /// <summary>
    /// The writing view has no grid content; only the title is set and the grid cleared.
    /// </summary>
    void RefreshPostSend(bool bChecked)
    {
        if (bChecked == false)
        {
            return;
        }
        THfarmtabtype farmTabType = Singleton<DnTableMng>.Instance.GetItem<THfarmtabtype>(8);
        if (null != mTitle && farmTabType != null)
        {
            mTitle.text = Singleton<UIStringMng>.Instance.GetString(farmTabType._Name);
        }
        SundriesFunc.RefreshGridPanel(rootGrid, string.Empty);

        rootGrid.Reposition();
        rootGrid.transform.parent.GetComponent<UIDraggablePanel>().ResetPosition();
    }

    /// <summary>
    /// Rebuilds the whole mail list from the post task's cached posts after a deletion.
    /// </summary>
    public void OnRecvPostDelete(long nPostID)
    {
        // 목록다시 받아옴
        SundriesFunc.RefreshGridPanel(rootGrid, string.Empty);
        // The grid is cleared first, so this call sees an empty grid and resets the scroll
        // position.
        OnRecvPostList(Task<PostTask>.Instance.GetPostList());
    }

    /// <summary>
    /// Lists the house's preview decoration ids as cash item cells.
    /// </summary>
    void RefreshShoppingBasket(bool bChecked)
    {
        if (null == mStructure)
        {
            Debug.LogWarning("Failed!! mStructure == null!!!");
            return;
        }

        if (bChecked == false)
        {
            return;
        }

        // Unlike Market and Paint, the structure null check comes first and logs a warning.
        DnHouseBase house = mStructure.GetBaseHouse();
        if (house == null)
        {
            return;
        }

        // 리스트목록 리스트
        List<int> previewList = house.PreviewDecoTargetItemIDs;

        THfarmtabtype farmTabType = Singleton<DnTableMng>.Instance.GetItem<THfarmtabtype>(10);
        if (null != mTitle && farmTabType != null)
        {
            mTitle.text = Singleton<UIStringMng>.Instance.GetString(farmTabType._Name);
        }

        GameObject goPrefabItem = SundriesFunc.RefreshGridPanel(rootGrid, "UI/CashItem");

        CashTask cashTask = Singleton<TaskManager>.Instance.GetTask<CashTask>();
        // Ids without a Deco entry in the cash shop get no cell.
        foreach (int previewitemid in previewList)
        {
            CashTask.CashItemInfo item = cashTask.GetCashItemInfo(DnShop_Common.Category.Deco, previewitemid);
            if (item == null)
            {
                continue;
            }

            GameObject goItem = NGUITools.AddChild(mrootGrid.gameObject, goPrefabItem);
            goItem.name = item.name;

            goItem.GetComponent<UIDragPanelContents>().draggablePanel =
                rootGrid.transform.parent.GetComponent<UIDraggablePanel>();
            goItem.transform.localScale = goPrefabItem.transform.localScale;

            // 아이콘 리스트 추가.
            CashItemItem gridItem = SundriesFunc.GetComponent<CashItemItem>(goItem.gameObject);
            gridItem.houseBase = house;
            gridItem.item = item;
        }

        // The gauge shows the number of preview ids with no maximum.
        UpdatePage(previewList.Count, -1, false);

        rootGrid.Reposition();
        rootGrid.transform.parent.GetComponent<UIDraggablePanel>().ResetPosition();
    }

    /// <summary>
    /// Clears the grid even on deactivation, unlike the other list tabs.
    /// </summary>
    void RefreshCharacterList(bool bChecked)
    {
        SundriesFunc.RefreshGridPanel(rootGrid, string.Empty);

        if (bChecked == false)
        {
            return;
        }

        THfarmtabtype farmTabType = Singleton<DnTableMng>.Instance.GetItem<THfarmtabtype>(11);
        if (null != mTitle && farmTabType != null)
        {
            mTitle.text = Singleton<UIStringMng>.Instance.GetString(farmTabType._Name);
        }

        GameObject goPrefabCharacterItem = SundriesFunc.RefreshGridPanel(rootGrid, "UI/CharacterSlotItem");

        // 아이템 리스트 생성.
        // 내캐릭터, 다른 마을 캐릭터 ( Npc 제외한 마을의 유저들 ) 2가지 경우
        List<DnActorBaseNet> listActor = null;
        // In the player's own village the account's characters are listed, otherwise the other
        // players present in the village.
        if (Task<VillageTask>.Instance.IsMyVillage)
        {
            listActor = Task<PlayerTask>.Instance.listCharacters;
        }
        else
        {
            listActor = Task<VillageTask>.Instance.listOtherVillagePlayers;
        }
        

        foreach (DnActorBaseNet actorBasicNet in listActor )
        {
            GameObject goItem = NGUITools.AddChild(mrootGrid.gameObject, goPrefabCharacterItem);
            // Cells are named by actor type string, not by unique id.
            goItem.name = DnGameAttribute.ActorType2String((DnActorState.ActorType)actorBasicNet.ClassID);

            goItem.GetComponent<UIDragPanelContents>().draggablePanel =
                mrootGrid.transform.parent.GetComponent<UIDraggablePanel>();
            goItem.transform.localScale = goPrefabCharacterItem.transform.localScale;

            // 아이콘 리스트 추가.
            CharacterSlotItem gridItem = SundriesFunc.GetComponent<CharacterSlotItem>(goItem.gameObject);
            gridItem.SetInfo(actorBasicNet);
        }

        // E.g. 2 characters give "2/5" and a 0.4 bar.
        UpdatePage(listActor.Count, 5, false);

        rootGrid.Reposition();
        rootGrid.transform.parent.GetComponent<UIDraggablePanel>().ResetPosition();

        // Switches to the rest area camera; closing the panel returns to the farm camera from
        // Update.
        DnCamera.SetActive<DnRestAreaCamera>(DnCamera.ActiveCameraEffect.MovePosition, 1.0f);
    }
    
    /// <summary>
    /// Marks every character cell whose actor has the given unique id as selected; cells are not
    /// deselected here.
    /// </summary>
    public void SelectCharacterListItem(long uniqueID)
    {
        UnityEngine.Transform tfGrid = rootGrid.transform;
        int nChildCount = tfGrid.GetChildCount();
        for (int i = 0; i < nChildCount; ++i)
        {
            UnityEngine.Transform child = tfGrid.GetChild(i);
            CharacterSlotItem slotitem = SundriesFunc.GetComponent<CharacterSlotItem>(child.gameObject);
            // Children without a character slot component are skipped.
            if (null == slotitem)
            {
                continue;
            }

            if (slotitem.currentActor.CharacterUnique == uniqueID)
            {
                DnObjectCheckBox objCheck = SundriesFunc.GetComponent<DnObjectCheckBox>(child.gameObject);
                objCheck.CheckState = DnObjectCheckBox.ECheckState.eSelect;
            }
        }
    }


    /// <summary>
    /// Clears the previous grid, then picks the grid for the tab and shows or hides the delete
    /// button, slot gauge, extension button and take-all button to match.
    /// </summary>
    void ChangeRootGrid(FarmTabType.TabType eTabType)
    {
        // The old grid is emptied so switching tabs leaves no stale cells behind.
        if (null != mrootGrid)
        {
            SundriesFunc.RefreshGridPanel(mrootGrid, string.Empty);
        }
    
        switch (eTabType)
        {
            // Info keeps whatever grid was assigned before, which has just been cleared.
            case FarmTabType.TabType.Info:
                break;

            case FarmTabType.TabType.PostRead:
            case FarmTabType.TabType.PostSend:
                {
                    // Mail tabs use their own grid and turn the extension button's icon into the
                    // delete icon.
                    mrootGrid = mMailGrid;
                    NGUITools.SetActive(mBtnDelete.gameObject, true);
                    NGUITools.SetActive(mTfSlotGauge.gameObject, true);
                    NGUITools.SetActive(mbtnExtension.gameObject, true);
                    NGUITools.SetActive(mimgbtnAllTakeItem.gameObject, true);
                    UISprite spr = SundriesFunc.GetComponentInChildren<UISprite>(mbtnExtension.gameObject, "icon");
                    spr.enabled = false;
                    spr = SundriesFunc.GetComponentInChildren<UISprite>(mbtnExtension.gameObject, "DeleteIcon");
                    spr.enabled = true;
                }
                break;

            case FarmTabType.TabType.NpcList:
                {
                    // NPC list uses the small grid with the normal extension icon;
                    // EnableAdd(false) then disables the button component.
                    mrootGrid = mSmallGrid;
                    NGUITools.SetActive(mBtnDelete.gameObject, true);
                    NGUITools.SetActive(mTfSlotGauge.gameObject, true);
                    NGUITools.SetActive(mbtnExtension.gameObject, true);
                    NGUITools.SetActive(mimgbtnAllTakeItem.gameObject, false);

                    UISprite spr = SundriesFunc.GetComponentInChildren<UISprite>(mbtnExtension.gameObject, "DeleteIcon");
                    spr.enabled = false;
                    spr = SundriesFunc.GetComponentInChildren<UISprite>(mbtnExtension.gameObject, "icon");
                    spr.enabled = true;

                    EnableAdd(false);
                }
                break;

            case FarmTabType.TabType.GrowPlant:
            case FarmTabType.TabType.GrowMineral:
            case FarmTabType.TabType.Market:
            case FarmTabType.TabType.Paint:
            case FarmTabType.TabType.ShoppingBasket:
            case FarmTabType.TabType.CharacterList:
                {
                    mrootGrid = mBigGrid;
                    NGUITools.SetActive(mBtnDelete.gameObject, false);
                    NGUITools.SetActive(mTfSlotGauge.gameObject, false);
                    // In the big grid the extension button is only shown for the character list.
                    NGUITools.SetActive(mbtnExtension.gameObject, eTabType == FarmTabType.TabType.CharacterList);
                    NGUITools.SetActive(mimgbtnAllTakeItem.gameObject, false);
                }
                break;

            // Unlisted tabs log and fall back to the big grid with every action button hidden.
            default:
                {
                    Debug.Log( string.Format( "Failed!! FarmTabType {0}", eTabType) );
                    mrootGrid = mBigGrid;
                    NGUITools.SetActive(mBtnDelete.gameObject, false);
                    NGUITools.SetActive(mTfSlotGauge.gameObject, false);
                    NGUITools.SetActive(mbtnExtension.gameObject, false);
                    NGUITools.SetActive(mimgbtnAllTakeItem.gameObject, false);
                }
                break;
        }
    }

    /// <summary>
    /// Tween callback; only the reverse run (factor at or below 0) completes a close, and a
    /// finished open is ignored.
    /// </summary>
    void OnPositionAniFinished(UITweener tween)
    {
        // Deactivates first, which runs OnDisable's per-tab cleanup and listener removal.
        if (0.0f >= tween.tweenFactor)
        {
            NGUITools.SetActive(gameObject, false);

            // With false, the checked tab is told to deactivate before all tabs are destroyed.
            RefreshTabPanel(false);
            SundriesFunc.RefreshGridPanel(rootGrid, string.Empty);

            // Cleared last, after the tab cleanup that may still read the structure.
            mStructure = null;
        }
    }

    /// <summary>
    /// Take-all button handler; asks the post task to collect the mail items.
    /// </summary>
    void OnAllTakeItem()
    {
        // 우편 요청.
        Task<PostTask>.Instance.OnRequestAutoGetItem();
    }

    /// <summary>
    /// Listener for "AllTakeItemInventory": closes this panel and opens the inventory of the local
    /// actor.
    /// </summary>
    void OnAllTakeItemInventory()
    {

        // Closing is deferred, so the inventory opens while this panel is still showing.
        CloseUI();
        CharacterUI.Instance.Open(CharacterUI.Type._Inventory, DnActor.s_LocalActor, false, true,true);
    }

    /// <summary>
    /// Unchecks the first checked post box under the panel, leaving no post selected.
    /// </summary>
    public void PostBoxUnSelect()
    {
        List<DragPanelCheckBox> list = SundriesFunc.GetComponents<DragPanelCheckBox>(Instance.gameObject, false);
        foreach (DragPanelCheckBox panel in list)
        {
            if (panel.isChecked == true)
            {
                panel.isChecked = false;
                // Stops after one, since at most one box is expected to be checked.
                break;
            }
        }
    }
}
