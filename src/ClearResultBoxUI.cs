/*
 * Drives the result-box screen shown after a dungeon clear. Awake finds the child widgets and
 * prices the retry pick. Open resets and starts the box event held by ClearResultBoxParent, and
 * EndEvent later shows the buttons that fit the current scene. Button handlers do nothing while
 * the parent's mEvent_Ing is set. Most of them store a ReserveEnter_UI target before OnGoVillage
 * hands off to DungeonClearResultUI and closes this UI. In the dragon road scene, a touch label
 * and canGoNextUI gate the step to DL_NextStageRewardViewUI.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ClearResultBoxUI : GeneralUI
{
    public delegate void AltarCallBack();

    private UIImageButton mOneMoreBtn;

    private ClearResultBoxParent mBoxParent;

    private UILabel mOnemorePriceLabel;

    private List<DnItemNet> List = new List<DnItemNet>();

    private GameObject mBtns;

    private UILabel mDescLabel;

    /// <summary>
    /// Compared with DnMainFrame.sceneType to choose the dragon road flow in EndEventByTime and
    /// OnNextStep.
    /// </summary>
    private DnMainFrame.SceneType dragonSceneType = DnMainFrame.SceneType.dragonroad;

    private UILabel mOnmoreDescLabel;

    private UILabel mTouchLabel;
    public GameObject mAlarmPoint;
    public GameObject mButtonStage;
    public UIImageButton mButtonRetryStage;
    public UIImageButton mButtonNextStage;

    public GameObject mAltarBtn;

    /// <summary>
    /// Run once by OnAltarNext after the UI closes, then set to null so a later call does not run
    /// it again.
    /// </summary>
    public AltarCallBack AltarCB;

    /// <summary>
    /// Set one second after the box event ends in the dragon road scene and cleared by CloseUI;
    /// OnNextStep does nothing while it is false.
    /// </summary>
    private bool canGoNextUI;

    protected override void Awake()
    {
        base.Awake();
        this.mBoxParent = this.gameObject.GetComponentInChildren<ClearResultBoxParent>("ClearResultBoxParent", true);
        this.mBoxParent.SetRootUI(this);
        this.mOneMoreBtn = this.gameObject.GetComponentInChildren<UIImageButton>("OneMoreBtn", true);
        this.mOnemorePriceLabel = this.mOneMoreBtn.gameObject.GetComponentInChildren<UILabel>("PriceLabel", true);
        // The price is read once from the current dungeon row, and the label turns red when cash
        // is below it: cash 40 against price 50 gives red, cash 50 gives white.
        this.mOnemorePriceLabel.text = string.Format("{0}", this.GetResultBoxRetryBoxPrice());
        if (Task<PlayerTask>.Instance.Inventory.Cash < (long)this.GetResultBoxRetryBoxPrice())
        {
            this.mOnemorePriceLabel.color = Color.red;
        }
        else
        {
            this.mOnemorePriceLabel.color = Color.white;
        }
        this.mBtns = SundriesFunc.FindChildObject(this.gameObject, "Btn");
        this.mBtns.gameObject.SetActive(false);
        this.mDescLabel = this.gameObject.GetComponentInChildren<UILabel>("DescLabel", true);
        // The UI stays hidden until Open is called.
        this.gameObject.SetActive(false);
        this.mAltarBtn.gameObject.SetActive(false);
        this.mOnmoreDescLabel = this.gameObject.GetComponentInChildren<UILabel>("MoreDescLabel", true);
        this.mTouchLabel = this.gameObject.GetComponentInChildren<UILabel>("TouchScreenLabel", true);
        this.mTouchLabel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Keeps the button container active but toggles each of its direct children, so passing false
    /// shows the container with every button hidden.
    /// </summary>
    private void VisibleBtnForDragonRoad(bool value)
    {
        this.mBtns.SetActive(true);
        int childCount = this.mBtns.transform.childCount;
        for (int i = 0; i < childCount; i++)
        {
            Transform child = this.mBtns.transform.GetChild(i);
            child.gameObject.SetActive(value);
        }
    }

    /// <summary>
    /// Copies the array into a new list, which throws if kItemList is null. It then resets the
    /// parent's drop index before handing over the list and the index.
    /// </summary>
    public void SetDropItemList(DnItemNet[] kItemList, int nDropItemIndex)
    {

        List<DnItemNet> item = new List<DnItemNet>();
        item.AddRange(kItemList);

        this.mBoxParent.SetDropIndexInit();
        this.mBoxParent.SetDropItemList(item, nDropItemIndex);
    }

    /// <summary>
    /// Shows the UI with the buttons and the altar button hidden, then restarts the box parent.
    /// Next is disabled when CanEnterStage rejects the current table ID plus one, so ID 1005 checks
    /// 1006; SetButtonEnableByVillageEvent can enable it again later.
    /// </summary>
    public void Open(bool isElite = false)
    {
        this.gameObject.SetActive(true);
        this.mBtns.gameObject.SetActive(false);
        this.mAltarBtn.gameObject.SetActive(false);
        this.mBoxParent.Init();
        this.mBoxParent.StartEvent();
        if(!Task<DungeonTask>.Instance.CanEnterStage((int)Task<DungeonTask>.Instance.DungeonTableID + 1))
        {
            this.mButtonNextStage.isEnabled = false;
            this.mButtonNextStage.enabled = false;
        }
    }

    /// <summary>
    /// Sends the pick request when cash covers the retry price or when no PlayerTask instance
    /// exists. Otherwise the village scene opens the cash shortage box for that price, and other
    /// scenes show message string 5221.
    /// </summary>
    private void OnOneMore()
    {
        if (Task<PlayerTask>.Instance == null || Task<PlayerTask>.Instance.Inventory.IsEnoughCash(this.GetResultBoxRetryBoxPrice()))
        {
            this.SendOneMoreSelect();
        }
        else if (DnMainFrame.sceneType == DnMainFrame.SceneType.village)
        {
            CashStoreNotEnoughMessageBox cashStoreNotEnoughMessageBox = MonoSingleton<UIManager>.instance.OpenUI(UIList.CashStoreNotEnoughMessageBox) as CashStoreNotEnoughMessageBox;
            cashStoreNotEnoughMessageBox.Set(PurchaseType.DragonStone, this.GetResultBoxRetryBoxPrice(), string.Empty);
        }
        else
        {
            MessageBoxUI.Show(Singleton<UIStringMng>.Instance.GetString(5221));
        }
    }

    /// <summary>
    /// Turns off the one-more button component before forwarding the drop index to the box parent.
    /// </summary>
    public void OneMore(int nDropIndex)
    {
        this.mOneMoreBtn.enabled = false;
        this.mBoxParent.OnOneMore(nDropIndex);
    }

    public void Select()
    {
        this.mDescLabel.gameObject.SetActive(false);
    }

    public void EndEvent()
    {
        // Defers showing the buttons to a coroutine, so they appear 0.7 seconds after this call.
        base.StartCoroutine(this.EndEventByTime());
    }

    private IEnumerator EndEventByTime()
    {
        yield return new WaitForSeconds(0.7f);
        // The altar scene shows only the altar button, and dragon road shows the container with
        // its children hidden. Other scenes show all buttons and refresh next stage through
        // SetButtonEnableByVillageEvent.
        if (DnMainFrame.sceneType == DnMainFrame.SceneType.altarofdragon)
        {
            this.mAltarBtn.gameObject.SetActive(true);
        }
        else if (DnMainFrame.sceneType == this.dragonSceneType)
        {
            this.VisibleBtnForDragonRoad(false);
        }
        else
        {
            this.mBtns.gameObject.SetActive(true);
            this.SetButtonEnableByVillageEvent();
        }

        // The checks below only ever disable buttons, so they override whatever
        // SetButtonEnableByVillageEvent enabled just before.
        THdungeonset dungeonSet = Singleton<DnTableMng>.Instance.GetItem<THdungeonset>(Task<DungeonTask>.Instance.DungeonTableID, false);
        if(dungeonSet != null)
        {
            // For dungeon type 2, a RAID count of zero or less disables both retry and next, and
            // next is also disabled when the following table ID cannot be entered.
            if(dungeonSet._DungeonType == 2)
            {
                int curCnt = Task<TimeCountTask>.Instance.GetCurrentCount(eTIME_COUNT.RAID);
                if(curCnt <= 0)
                {
                    this.mButtonRetryStage.isEnabled = false;
                    this.mButtonRetryStage.enabled = false;
                    this.mButtonNextStage.isEnabled = false;
                    this.mButtonNextStage.enabled = false;
                }
                if(!Task<DungeonTask>.Instance.CanEnterStage((int)Task<DungeonTask>.Instance.DungeonTableID + 1))
                {
                    this.mButtonNextStage.isEnabled = false;
                    this.mButtonNextStage.enabled = false;
                }
            }
            else if(dungeonSet._DungeonType == 5)
            {
                if(dungeonSet == null)
                {
                    this.mButtonNextStage.isEnabled = false;
                    this.mButtonNextStage.enabled = false;
                }

                // For type 5, next is checked only when the current ID is below the value
                // GetMinOrMaxStageIDInThemeID gives for this theme with false. Within that range,
                // next is disabled when the following ID cannot be entered or has no table row.
                if(dungeonSet.TableID < Task<DungeonTask>.Instance.GetMinOrMaxStageIDInThemeID(dungeonSet._Theme, false))
                {
                    if(!Task<DungeonTask>.Instance.CanEnterStage(dungeonSet.TableID + 1))
                    {
                        this.mButtonNextStage.isEnabled = false;
                        this.mButtonNextStage.enabled = false;
                    }

                    THdungeonset comparedSet = Singleton<DnTableMng>.Instance.GetItem<THdungeonset>(dungeonSet.TableID + 1, false);
                    if(comparedSet == null)
                    {
                        this.mButtonNextStage.isEnabled = false;
                        this.mButtonNextStage.enabled = false;
                    }
                }
            }
        }

        // In dragon road, the touch label and canGoNextUI wait one more second, so OnNextStep is
        // ignored for about 1.7 seconds after EndEvent.
        if (DnMainFrame.sceneType == this.dragonSceneType)
        {
            yield return new WaitForSeconds(1f);
            this.mTouchLabel.gameObject.SetActive(true);
            this.canGoNextUI = true;
        }
        yield break;
    }

    /// <summary>
    /// Sets no ReserveEnter_UI target itself, so any earlier value stays in place.
    /// </summary>
    public void OnButtonVillage()
    {
        if (this.mBoxParent.mEvent_Ing)
        {
            return;
        }
        this.OnGoVillage();
    }

    private void OnButtonStage()
    {
        if (this.mBoxParent.mEvent_Ing)
        {
            return;
        }
        THdungeonset item = Singleton<DnTableMng>.Instance.GetItem<THdungeonset>(Task<DungeonTask>.Instance.DungeonTableID, false);
        // Dungeon types outside these five cases leave ReserveEnter_UI unchanged before leaving.
        switch ((eDUNGEON_TYPE)item._DungeonType)
        {
            case eDUNGEON_TYPE.NORMAL:
            case eDUNGEON_TYPE.ELITE:
                DnGameAttribute.ReserveEnter_UI = DnGameAttribute.Reserve_OpenUI.WorldMap;
                break;
            case eDUNGEON_TYPE.RAID:
                DnGameAttribute.ReserveEnter_UI = DnGameAttribute.Reserve_OpenUI.Raid;
                break;
            case eDUNGEON_TYPE.NEST:
                DnGameAttribute.ReserveEnter_UI = DnGameAttribute.Reserve_OpenUI.NestList;
                break;
        }
        this.OnGoVillage();
    }

    private void OnButtonRetryStage()
    {
        if (this.mBoxParent.mEvent_Ing)
        {
            return;
        }
        Debug.Log("Click Retry Button");

        DnGameAttribute.ReserveEnter_UI = DnGameAttribute.Reserve_OpenUI.SelectParty;
        this.OnGoVillage();
    }

    private void OnEnterNextDungeon()
    {
        // Returns without leaving when the next table ID has no row; otherwise it reserves
        // NextStage.
        if (Singleton<DnTableMng>.Instance.GetItem<THdungeonset>(Task<DungeonTask>.Instance.DungeonTableID + 1, false) == null)
        {
            return;
        }
        DnGameAttribute.ReserveEnter_UI = DnGameAttribute.Reserve_OpenUI.NextStage;
        this.OnGoVillage();
    }

    public void SendOneMoreSelect()
    {
        DnReqSystemDungeonResultItem dnReqSystemDungeonResultItem = new DnReqSystemDungeonResultItem();
        dnReqSystemDungeonResultItem.m_nDungeonUnique = Task<DungeonTask>.Instance.DungeonUnique;
        // The selected reward index is sent one-based, so a parent drop index of 0 goes out as 1.
        dnReqSystemDungeonResultItem.m_nSelectedRewardIdx = (byte)(this.mBoxParent.mDropIndex + 1);
        Singleton<PmNetworkManager>.Instance.SendWebPacket(2, 18, 0, new object[]
        {
            dnReqSystemDungeonResultItem
        });
    }

    /// <summary>
    /// DungeonClearResultUI carries out the village transition, and CloseUI then clears canGoNextUI
    /// and closes this UI.
    /// </summary>
    public void OnGoVillage()
    {
        DungeonClearResultUI.Instance.OnGoVillage();
        this.CloseUI();
    }

    private void CloseUI()
    {
        this.canGoNextUI = false;
        this.OnClose();
    }

    public void SetButtonEnableByVillageEvent()
    {
        bool hasVillageEvent = false;
        // The alarm point stays off when OperatorTask has no instance or reports no achieved
        // VillageLobby event.
        if (Task<OperatorTask>.Instance != null && Task<OperatorTask>.Instance.CheckAchieveEvent(OperatorTask.eEventNotifyType.VillageLobby))
        {
            hasVillageEvent = true;
        }

        if(this.mAlarmPoint != null)
        {
            DnGUITools.SetActive(this.mAlarmPoint, hasVillageEvent);
        }

        // Next is enabled only when the next table ID has a row and DnTeamLevelSystem admits the
        // team level to it; unlike Open, this can also re-enable the button.
        bool isUnlockNext = Singleton<DnTableMng>.Instance.GetItem<THdungeonset>(Task<DungeonTask>.Instance.DungeonTableID + 1, false) != null 
                            && DnTeamLevelSystem.IsDungeonEnter(Task<DungeonTask>.Instance.DungeonTableID + 1, (int)Task<PlayerTask>.Instance.TeamLevel);
        if(this.mButtonNextStage)
        {
            this.mButtonNextStage.enabled = isUnlockNext;
            this.mButtonNextStage.isEnabled = isUnlockNext;
        }
    }

    public int GetResultBoxRetryBoxPrice()
    {
        // Returns 0 with no DungeonTask instance and 99999999 when the current dungeon has no row;
        // otherwise it returns the row's _PickingAgain_Cash.
        if(Task<DungeonTask>.Instance == null)
        {
            return 0;
        }

        int nValue = Task<DungeonTask>.Instance.DungeonTableID;
        THdungeonset dungeonset = Singleton<DnTableMng>.Instance.GetItem<THdungeonset>(nValue, false);
        if (dungeonset == null)
        {
            return 99999999;
        }
        return dungeonset._PickingAgain_Cash;
    }

    void OnAltarNext()
    {
        this.CloseUI();
        if (AltarCB != null)
        {
            AltarCB();
            AltarCB = null;
        }
    }

    void OnNextStep()
    {
        // Acts only in dragon road, once the delay flag is set and no box event runs. It opens the
        // next reward view, then clears this UI from the manager's stack.
        if (this.mBoxParent.mEvent_Ing || DnMainFrame.sceneType != dragonSceneType || !this.canGoNextUI)
        {
            Debug.LogWarning("이벤트 or 다른 씬타입 or 딜레이");
            return;
        }
        Debug.LogWarning("다음 UI 호출");
        DL_NextStageRewardViewUI nextUI = MonoSingleton<UIManager>.instance.OpenUI(UIList.DL_NextStageRewardViewUI) as DL_NextStageRewardViewUI;
        nextUI.Open();
        MonoSingleton<UIManager>.instance.StackClearAndDestoryUI(UIList.ClearResultBoxUI);
    }
}
