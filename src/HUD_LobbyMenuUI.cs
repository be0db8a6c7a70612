/*
 * Runs an expandable lobby menu. A toggle button slides a group of menu buttons up with a bounce
 * and fades in a backing blind, and closing plays both in reverse. Each frame, Update polls
 * GameUIGuide flags and counters to flash button tweens and to show alarm dots: on the open button
 * while the group is closed, and on each button while it is open. Menu windows register through
 * Close_OpenBtn, so opening one closes the other registered ones and collapses the group; Close
 * shuts a fixed set of windows except one named window. Button visibility is read from and saved
 * to UIMng by button name. Awake caches every child reference that later methods use without null
 * checks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BehaviorStructure;
using Character;

public class HUD_LobbyMenuUI : MonoBehaviour
{
    /// <summary>
    /// Set in Awake. While it is still null, the Instance getter asks UIMng to load this UI by
    /// _MY_NAME, then returns whatever this field holds after that call.
    /// </summary>
    private static HUD_LobbyMenuUI m_Instance;

    //! ì±ì´ ê°ì§ê³  ìë ê²ì UI

    private DnVillageFrame			mVillageFrame;

    /// <summary>
    /// Root of the sliding group. Its local position moves between the position saved in Awake and
    /// the raised position set by the open tweens.
    /// </summary>
    GameObject                      m_Btns;

    /// <summary>
    /// Child "BtnObjs", whose local scale is reset to 1 each time the group opens.
    /// </summary>
    GameObject                      m_BtnsWithoutBlind;

    UIImageButton                   m_OpenBtn;

    /// <summary>
    /// Update enables this again every frame while the open button object is active itself.
    /// </summary>
    BoxCollider                     m_OpenBtn_Collider1;



    GameObject                      m_ArrowIcon;

    /// <summary>
    /// Whether the button group is expanded. Only SetOpenBtn changes it, and it starts false.
    /// </summary>
    bool                            m_Open;

    GameObject m_goMissionAlarmPoint;
    /// <summary>
    /// Copy of the mission count. Update writes it only while the group is open and the mission dot
    /// is showing.
    /// </summary>
    int m_nAlarmPoint;

    GameObject m_goMCAlarmPoint;
    /// <summary>
    /// Copy of the monster collection count, kept the same way as m_nAlarmPoint.
    /// </summary>
    int m_nMCAlarmPoint;

    GameObject m_goCharInfoAlarmPoint;
    GameObject m_goSkillAlarmPoint;
    GameObject m_goWorkshopAlarmPoint;
    GameObject m_goFriendAlarmPoint;

    /// <summary>
    /// Dot on the open button. It shows while the group is closed and any visible button has a
    /// positive count.
    /// </summary>
    GameObject m_goOpenAlarmPoint;

    TweenColorAllChild m_CharInfoTween;
    TweenColorAllChild m_MisstionTween;
    TweenColorAllChild m_MonsterCollectTween;
    TweenColorAllChild m_SkillTween;
    TweenColorAllChild m_WorkshopTween;

    /// <summary>
    /// Flags last passed to SetTweenFlag for each button. A tween is changed only when its
    /// GameUIGuide flag differs from these, not every frame.
    /// </summary>
    bool m_bCharInfoEffect = false;
    bool m_bMissionEffect = false;
    bool m_bMonsterCollectEffect = false;
    bool m_bSkillEffect = false;

    //! Setting btn
    UIImageButton btSetting;

    //Open Btn Effect
    TweenColorAllChild      m_OpenBtnTween;
    /// <summary>
    /// Same change guard as the per-button flags above, but for the open button's flash tween.
    /// </summary>
    bool                    m_bOpenBtnEffect = false;

    //! Btns
    List<UIImageButton>     lstBtns;

    //! Button Group's original pos
    Vector3                 m_vecBtnGroupOriginPos;

    //! BackBlind
    UISprite                m_sprBlind;

    //! ì´ì  UI List
    List<LobbyMenuUI>       mLobbyMenuList = new List<LobbyMenuUI>();


    public static string _MY_NAME = "HUD_LobbyMenuUI";   
    static bool FirstTime = true;

    /// <summary>
    /// True once Awake has stored an instance. Unlike Instance, reading it never triggers a load
    /// through UIMng.
    /// </summary>
    public static bool _IS_INSTANCED{get{return (m_Instance != null);}}
    public static HUD_LobbyMenuUI Instance { 
        get 
        {
            // Lazy load. It only runs when UIMng exists, so without UIMng the getter returns null.
            if (m_Instance == null && Singleton<UIMng>.Instance != null)
                Singleton<UIMng>.Instance.LoadDeactiveUI(_MY_NAME);

            return m_Instance; 
        } 
    }

    public bool IsOpen
    {
        get { return m_Open; }
    }

    // ì´ì  ì´ì ë¡ëë UIì ê°ì
    public int CurOpenMenuUICount
    {
        get { return mCurOpenMenuUICount; }
    }

    /// <summary>
    /// Running total kept by SetCurOpenMenuUICount deltas. Start sets it to 0.
    /// </summary>
    int mCurOpenMenuUICount = 0;

    /// <summary>
    /// Adds nCount to the total instead of assigning it, so callers pass a positive or negative
    /// delta. For example, a total of 1 plus -1 gives 0. Dropping below 0 only logs an error and
    /// keeps the negative value.
    /// </summary>
    public void SetCurOpenMenuUICount(int nCount)
    {
        mCurOpenMenuUICount += nCount;

        if (mCurOpenMenuUICount < 0)
        {
            Debug.LogError("LobbyMenu CurOpenMenuUICount Error");
        }
    }

    // ì¤ë¹ íë ¹ìë¤ ì´ë¦
    string[] m_arryLobbyMenuName = 
    { 
"CharacterInfoUI", "ItemInfoUI", "SkillTreeUI", "DefaultSkillTreeItemView", "SkillTreeItemView", "MissionListUI", "MonsterCollectionUI", "MonsterCollectionInfoUI", "CraftInfoUI", "CraftResultUI"
    };

    // Use this for initialization
    void Awake()
    {
        // Stored before the child lookups, so Instance and _IS_INSTANCED see this object from the
        // start of Awake.
        m_Instance = this;
        
        // A missing VillageFrame only logs a message, and mVillageFrame stays null.
        GameObject goVillageFrame = GameObject.Find("VillageFrame");
        if(goVillageFrame)
            mVillageFrame = SundriesFunc.GetComponent<DnVillageFrame>(goVillageFrame);
        else
            Debug.Log("[HUD_LobbyMenuUI2] VillageFrame Not find");

        m_Btns = SundriesFunc.FindChildObject(gameObject, "Btns");
        m_BtnsWithoutBlind = SundriesFunc.FindChildObject(m_Btns, "BtnObjs");
        m_OpenBtn = SundriesFunc.GetComponentInChildren<UIImageButton>(gameObject, "OpenBtn", false);
        m_OpenBtn_Collider1 = SundriesFunc.GetComponent<BoxCollider>(m_OpenBtn.gameObject);
        // Collects every UIImageButton under Btns. SetOpenBtn and the ForceActivate methods use
        // this list to show or hide buttons by name.
        lstBtns = SundriesFunc.GetComponentsInChildren<UIImageButton>(m_Btns, null, false);
        // Saved before any tween moves the group, so closing can slide it back to exactly this
        // spot.
        m_vecBtnGroupOriginPos = m_Btns.transform.localPosition;

        m_ArrowIcon = SundriesFunc.FindChildObject(gameObject, "ArrowIcon");

        // Every alarm dot starts hidden; only Update turns them on.
        m_goOpenAlarmPoint = SundriesFunc.FindChildObject(gameObject, "OpenBtnAlarmPoint");
        NGUITools.SetActive(m_goOpenAlarmPoint, false);

        GameObject goMission = SundriesFunc.FindChildObject(gameObject, "Button_Mission");
        // Each dot is the "AlarmPoint" child of its button. Update uses transform.parent to get
        // the button and its name for the UIMng visibility checks.
        m_goMissionAlarmPoint = SundriesFunc.FindChildObject(goMission, "AlarmPoint");
        NGUITools.SetActive(m_goMissionAlarmPoint, false);

        GameObject goMC = SundriesFunc.FindChildObject(gameObject, "Button_MonsterCollection");
        m_goMCAlarmPoint = SundriesFunc.FindChildObject(goMC, "AlarmPoint");
        NGUITools.SetActive(m_goMCAlarmPoint, false);

        GameObject goChar = SundriesFunc.FindChildObject(gameObject, "Button_Char");
        m_goCharInfoAlarmPoint = SundriesFunc.FindChildObject(goChar, "AlarmPoint");
        NGUITools.SetActive(m_goCharInfoAlarmPoint, false);

        GameObject goSkill = SundriesFunc.FindChildObject(gameObject, "Button_Skill");
        m_goSkillAlarmPoint = SundriesFunc.FindChildObject(goSkill, "AlarmPoint");
        NGUITools.SetActive(m_goSkillAlarmPoint, false);

        GameObject goWorkshop = SundriesFunc.FindChildObject(gameObject, "Button_Workshop");
        m_goWorkshopAlarmPoint = SundriesFunc.FindChildObject(goWorkshop, "AlarmPoint");
        NGUITools.SetActive(m_goWorkshopAlarmPoint, false);

        // Flash tweens start disabled, and only SetTweenFlag changes them later.
        m_CharInfoTween = SundriesFunc.GetComponentInChildren<TweenColorAllChild>(gameObject, "Button_Char", false);
        m_CharInfoTween.enabled = false;
        m_MisstionTween = SundriesFunc.GetComponentInChildren<TweenColorAllChild>(gameObject, "Button_Mission", false);
        m_MisstionTween.enabled = false;
        m_MonsterCollectTween = SundriesFunc.GetComponentInChildren<TweenColorAllChild>(gameObject, "Button_MonsterCollection", false);
        m_MonsterCollectTween.enabled = false;
        m_SkillTween = SundriesFunc.GetComponentInChildren<TweenColorAllChild>(gameObject, "Button_Skill", false);
        m_SkillTween.enabled = false;
        m_WorkshopTween = SundriesFunc.GetComponentInChildren<TweenColorAllChild>(gameObject, "Button_Workshop", false);
        m_WorkshopTween.enabled = false;
      
        btSetting = SundriesFunc.GetComponentInChildren<UIImageButton>(gameObject, "Button_Setting", true);

        m_OpenBtnTween = SundriesFunc.GetComponentInChildren<TweenColorAllChild>(gameObject, "OpenBtn", false);
        m_OpenBtnTween.enabled = false;

        // The blind starts fully transparent and inactive. SetOpenBtn activates it and fades it to
        // half alpha.
        m_sprBlind = SundriesFunc.GetComponentInChildren<UISprite>(gameObject, "BackBlind", false);
        m_sprBlind.alpha = 0.0f;
        m_sprBlind.gameObject.SetActive(false);

        // m_Open is still false here, so the arrow gets a z rotation of 180. SetOpenBtn uses 0 for
        // open and 180 for closed.
        Vector3 angles = m_ArrowIcon.transform.localRotation.eulerAngles;
        if (m_Open)
        {
            m_ArrowIcon.transform.localRotation = Quaternion.Euler(new Vector3(angles.x, angles.y, 0.0f));
        }
        else
        {
            m_ArrowIcon.transform.localRotation = Quaternion.Euler(new Vector3(angles.x, angles.y, 180.0f));
        }
    }

    // Use this for initialization
        void Start()
    {
        mCurOpenMenuUICount = 0;
    }

    void Update()
    {
        //! Main ë©ë´ - ì°¾ê¸°        

        bool bCharInfo			= false;
        bool bMission			= false;
        bool bMonsterCollect    = false;
        bool bSkill             = false;

        // Polled every frame, and each one drives one button's flash tween.
        bCharInfo				= GameUIGuide.GetCharInfoFlag();
        bMission				= GameUIGuide.GetMissionFlag();
        bMonsterCollect         = GameUIGuide.GetMonsterCollectFlag();
        bSkill                  = GameUIGuide.GetSkillFlag();

        // The open button flashes only while the group is closed and at least one flag is set. For
        // example, bMission true with m_Open false gives true, but opening the group turns the
        // flash off on the next frame.
        bool bAlarmOpenBtn = (( bCharInfo || bMission || bMonsterCollect || bSkill ) && m_Open == false );
        if ( m_bOpenBtnEffect != bAlarmOpenBtn )
        {
            GameUIGuide.SetTweenFlag(m_OpenBtnTween , bAlarmOpenBtn , 1 );
            m_bOpenBtnEffect = bAlarmOpenBtn;
        }

        int missionPoint = GameUIGuide.sMissionCount;
        int mcPoint = GameUIGuide.sMonsterCollectCount;
        int charInfoPoint = GameUIGuide.sNewInvenItemCount;
        int skillPoint = GameUIGuide.sNewSkillCount;
        int postPoint = GameUIGuide.sPostCount;
        int workshopPoint = GameUIGuide.sNewWorkshopCount;

        bool bAlarmHUD_LobbyMenu = false;
        // Closed-state dot rule: some button is visible according to UIMng, looked up by its name,
        // and has a positive count. For example, a mission count of 3 with Button_Mission visible
        // shows the dot.
        if (m_Open == false &&
            ((Singleton<UIMng>.Instance.CheckButtonIsVisible(m_goMissionAlarmPoint.transform.parent.gameObject.name) && missionPoint > 0) ||
             (Singleton<UIMng>.Instance.CheckButtonIsVisible(m_goMCAlarmPoint.transform.parent.gameObject.name) && mcPoint > 0) ||
             (Singleton<UIMng>.Instance.CheckButtonIsVisible(m_goCharInfoAlarmPoint.transform.parent.gameObject.name) && charInfoPoint > 0) ||
             (Singleton<UIMng>.Instance.CheckButtonIsVisible(m_goSkillAlarmPoint.transform.parent.gameObject.name) && skillPoint > 0) ||
             (Singleton<UIMng>.Instance.CheckButtonIsVisible(m_goWorkshopAlarmPoint.transform.parent.gameObject.name) && workshopPoint > 0)))
        {
            bAlarmHUD_LobbyMenu = true;
        }

        // Activates the dot recursively only when its state differs. The line after it then
        // applies the state again, gated on the open button being active, so a hidden open button
        // never shows its dot.
        if (bAlarmHUD_LobbyMenu != m_goOpenAlarmPoint.gameObject.active)
        {
            m_goOpenAlarmPoint.gameObject.SetActiveRecursively(bAlarmHUD_LobbyMenu);
        }

        DnGUITools.SetActive(m_goOpenAlarmPoint.gameObject, bAlarmHUD_LobbyMenu && DnGUITools.IsActive(m_OpenBtn.gameObject));

        if (m_OpenBtn.gameObject.activeSelf)
            m_OpenBtn_Collider1.enabled = true;


        // While open, each button's dot follows its own count, and a button whose object is
        // inactive always has its dot hidden. Mission and monster collection dots change only on a
        // state transition; the character, skill and workshop dots are set every frame.
        if (m_Open)
        {
            if (m_goMissionAlarmPoint.transform.parent.gameObject.active)
            {
                if (m_goMissionAlarmPoint.active)
                {
                    if (m_nAlarmPoint != missionPoint)
                    {
                        m_nAlarmPoint = missionPoint;
                    }

                    // With the dot already showing, a count of 0 or less hides it. With the dot
                    // hidden, the branch below shows it once the count turns positive.
                    if (0 >= missionPoint)
                    {
                        NGUITools.SetActive(m_goMissionAlarmPoint, false);
                    }
                }
                
                else if (0 < missionPoint)
                {
                    NGUITools.SetActive(m_goMissionAlarmPoint, true);
                }         
            }
            else
            {
                NGUITools.SetActive(m_goMissionAlarmPoint, false);
            }
            if (m_goMCAlarmPoint.transform.parent.gameObject.active)
            {
                if (m_goMCAlarmPoint.active)
                {
                    if (m_nMCAlarmPoint != mcPoint)
                    {
                        m_nMCAlarmPoint = mcPoint;
                    }

                    if (0 >= mcPoint)
                    {
                        NGUITools.SetActive(m_goMCAlarmPoint, false);
                    }
                }

                else if (0 < mcPoint)
                {
                    NGUITools.SetActive(m_goMCAlarmPoint, true);
                }
            }
            else
            {
                NGUITools.SetActive(m_goMCAlarmPoint, false);
            }

            if (m_goCharInfoAlarmPoint.transform.parent.gameObject.active)
            {
                if (charInfoPoint > 0)
                {
                    NGUITools.SetActive(m_goCharInfoAlarmPoint, true);
                }
                else
                {
                    NGUITools.SetActive(m_goCharInfoAlarmPoint, false);
                }
            }            
            else
            {
                NGUITools.SetActive(m_goCharInfoAlarmPoint, false);
            }

            if (m_goSkillAlarmPoint.transform.parent.gameObject.active)
            {
                if (skillPoint > 0)
                {
                    NGUITools.SetActive(m_goSkillAlarmPoint, true);
                }
                else
                {
                    NGUITools.SetActive(m_goSkillAlarmPoint, false);
                }
            }
            else
            {
                NGUITools.SetActive(m_goSkillAlarmPoint, false);
            }

            if (m_goWorkshopAlarmPoint.transform.parent.gameObject.activeSelf)
            {
                if (workshopPoint > 0)
                {
                    NGUITools.SetActive(m_goWorkshopAlarmPoint, true);
                }
                else
                {
                    NGUITools.SetActive(m_goWorkshopAlarmPoint, false);
                }
            }
            else
            {
                NGUITools.SetActive(m_goWorkshopAlarmPoint, false);
            }

            // Per-button flash tweens update only in this open branch. While the group is closed
            // they keep whatever state they last had.
            if (m_bCharInfoEffect != bCharInfo)
            {
                GameUIGuide.SetTweenFlag(m_CharInfoTween, bCharInfo, 5);
                m_bCharInfoEffect = bCharInfo;
            }

            if (m_bMissionEffect != bMission)
            {
                GameUIGuide.SetTweenFlag(m_MisstionTween, bMission, 5);
                m_bMissionEffect = bMission;
            }

            if (m_bMonsterCollectEffect != bMonsterCollect)
            {
                GameUIGuide.SetTweenFlag(m_MonsterCollectTween, bMonsterCollect, 5);
                m_bMonsterCollectEffect = bMonsterCollect;
            }

            if (m_bSkillEffect != bSkill)
            {
                GameUIGuide.SetTweenFlag(m_SkillTween, bSkill, 5);
                m_bSkillEffect = bSkill;
            }
        }
    }

    // ë¤ë¥¸ UIë¥¼ ì¼¤ë ì´ì  ë©ë´ë¥¼ ë«ë¤.
    public void Close_OpenBtn(LobbyMenuUI kLobbyMenu)
    {
        // A non-null caller is added to the list once. Every other registered menu whose object is
        // active is then closed, and the group collapses. With null, nothing is added and every
        // active registered menu is closed.
        if(null != kLobbyMenu)
        {
            if(mLobbyMenuList.Contains(kLobbyMenu) == false)
            {
                mLobbyMenuList.Add(kLobbyMenu);
            }
        }

        for (int i = 0; i < mLobbyMenuList.Count; ++i)
        {
            if (mLobbyMenuList[i] != kLobbyMenu)
            {
                if (mLobbyMenuList[i].gameObject.activeSelf)
                {
                    mLobbyMenuList[i].Close();
                }
            }
        }

        SetOpenBtn(false);
    }

    // ì´ì  ë©ë´ ì´ê¸°
    public void Open_OpenBtn()
    {
        // Opens the group; it does nothing if the group is already open.
        SetOpenBtn(true);
    }

    void OnOpenBtn()
    {
        // Toggles between open and closed.
        SetOpenBtn(!m_Open);        
    }

    void OnCloseButtonGroup()
    {
		// Collapses the group; it does nothing if it is already closed.
		SetOpenBtn(false);
    }

    void SetOpenBtn(bool bOpen)
    {
        // Returning on an unchanged state keeps repeated calls from restarting the tweens midway.
        if (m_Open == bOpen)
	        return;

        m_Open = bOpen;
      
        if (m_Open)
        {
            m_BtnsWithoutBlind.gameObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

            for (int i = 0; i < lstBtns.Count; ++i)
            {
                // Each button's visibility is read from UIMng by name again on every open. Because
                // of this, changes saved while the group was closed take effect here.
                DnGUITools.SetActive(lstBtns[i].gameObject, Singleton<UIMng>.Instance.CheckButtonIsVisible(lstBtns[i].name));
            }
      
            // First stage of the open: rise to (0, 40, 0) over 0.2 s with ease-in. OnStartBounce
            // then chains the bounce down to the group's resting position.
            TweenPosition tweenBZ = TweenPosition.Begin(m_Btns, 0.2f, new Vector3(0.0f, 40.0f, 0.0f));
            tweenBZ.method = UITweener.Method.EaseIn;
            tweenBZ.onFinished = OnStartBounce;

            m_sprBlind.gameObject.SetActive(true);
            // The blind is activated before its fade, so it can fade from alpha 0 to 0.5 over 0.2
            // s.
            TweenAlphaAllChild tweenAlpha = TweenAlphaAllChild.Begin(m_sprBlind.gameObject, 0.2f, 0.0f, 0.5f);
            tweenAlpha.onFinished = OnDoneTweenAlpha;
        }
        else
        {
                      
            // Closing moves the group back to its saved position over 0.3 s. The blind fades from
            // 0.5 to 0, and OnDisappearBlind deactivates it at the end.
            TweenPosition tweenBZ = TweenPosition.Begin(m_Btns, 0.3f, m_vecBtnGroupOriginPos);
            tweenBZ.method = UITweener.Method.EaseOut;
            tweenBZ.onFinished = OnDoneTweenPos;

            TweenAlphaAllChild tweenAlpha = TweenAlphaAllChild.Begin(m_sprBlind.gameObject, 0.3f, 0.5f, 0.0f);
            tweenAlpha.onFinished = OnDisappearBlind; 
        }

        Vector3 angles = m_ArrowIcon.transform.localRotation.eulerAngles;
        if(m_Open)
        {
            m_ArrowIcon.transform.localRotation = Quaternion.Euler( new Vector3(angles.x, angles.y, 0.0f));
        }
        else
        {
            m_ArrowIcon.transform.localRotation = Quaternion.Euler(new Vector3(angles.x, angles.y, 180.0f)); 
        }
    }

    void OnDisappearBlind(UITweener tween)
    {
        // Removes the fade component before deactivating the blind, so the next SetOpenBtn call
        // starts a fresh fade.
        SundriesFunc.RemoveComponent<TweenAlphaAllChild>(tween.gameObject);
        m_sprBlind.gameObject.SetActive(false);
    }

    void OnStartBounce(UITweener tween)
    {
        // Second stage of the open: a 0.3 s bounce to local zero. The open group therefore rests
        // at zero, not at the (0, 40, 0) peak.
        TweenPosition tweenBZ = TweenPosition.Begin(m_Btns, 0.3f, Vector3.zero);
        tweenBZ.method = UITweener.Method.BounceIn;
        tweenBZ.onFinished = OnDoneTweenPos;
    }

    void OnDoneTweenPos(UITweener tween)
    {
        // Removes the finished position tween from the object it ran on.
        SundriesFunc.RemoveComponent<TweenPosition>(tween.gameObject);
    }

    void OnDoneTweenAlpha(UITweener tween)
    {
        SundriesFunc.RemoveComponent<TweenAlphaAllChild>(tween.gameObject);
    }


    void DisableBtns()
    {

    }

    void OnClickChar()
    {
        // Does nothing while the altar window exists and is active.
        if (EnterAltarOfDragonUI._IS_INSTANCED && EnterAltarOfDragonUI.Instance.gameObject.active)
            return;

        CharInfoUI.Instance.OpenWithCategory(CharInfoUI.CATEGORY_TYPE.CATEGORY_TYPE_All);
    }

    void OnClickMonsterCollection()
    {
        MonsterCollectionUI.Instance.Open();
    }

    void OnClickMission()
    {
        // The mission list opens only in the village scene; in other scenes the click is ignored.
        if (DnMainFrame.sceneType == DnMainFrame.SceneType.village)
            MissionListUI.Instance.Open(true, DnAchievement.ePERIOD.NONE);
    }

    void OnClickSkill()
    {
          SkillTreeUI.Instance.Open(); 
    }

    void OnClickWorkshop()
    {
        MonoSingleton<UIManager>.instance.OpenUI(UIList.Craft_MainUI);
    }

    void OnClickSetting()
    {
        SettingUI.Instance.Open();
    }

    void OnClickRank()
    {
        RankUI.Instance.Open();
    }

    public void OnUpateNewMark()
    {

    }

    public void EnableOpenBtn(bool bEnable)
    {
    }

    public void SetVisibleOpenBtn(bool bVisible)
    {
        // Shows or hides the open button and saves that state in UIMng under the button's name.
        DnGUITools.SetActive(m_OpenBtn.gameObject, bVisible);

        Singleton<UIMng>.Instance.SaveButtonIsVisible(m_OpenBtn.name, bVisible);
    }

    public void ForceActivateButton(string strButtonName)
    {
        // Only the first button whose name matches is changed. Its visible state is always saved,
        // but it is shown right away only while the group is open. Otherwise the next open applies
        // the saved state through SetOpenBtn.
        if (0 < lstBtns.Count)
        {
            foreach (UIImageButton button in lstBtns)
            {
                if (button.name.Equals(strButtonName))
                {
                    if (m_Open)
                    {
                        DnGUITools.SetActive(button.gameObject, true);
                    }

                    Singleton<UIMng>.Instance.SaveButtonIsVisible(button.name, true);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Unlike ForceActivateButton, this applies the new state to every button right away, even
    /// while the group is closed, and saves each one.
    /// </summary>
    public void ForceActivateAllButtons(bool bVisible)
    {
        if (0 < lstBtns.Count)
        {
            foreach (UIImageButton button in lstBtns)
            {
                DnGUITools.SetActive(button.gameObject, bVisible);

                Singleton<UIMng>.Instance.SaveButtonIsVisible(button.name, bVisible);
            }
        }
    }

    public void Close(string strExceptUI = "")
    {
        // Each window is closed only if it is loaded, not named by strExceptUI, still exists and
        // is open. Windows use different close calls: OpenUI(false), OnBack, Open(false, ...) or
        // OnClose.
        if (CharInfoUI._IS_INSTANCED && CharInfoUI._MY_NAME != strExceptUI && CharInfoUI.Instance && CharInfoUI.Instance.gameObject.activeSelf)
        {
            CharInfoUI.Instance.Close();
        }

        if (ItemInfoUI._IS_INSTANCED && ItemInfoUI._MY_NAME != strExceptUI && ItemInfoUI.Instance && ItemInfoUI.Instance.gameObject.activeSelf)
        {
            ItemInfoUI.Instance.Close();
        }

        if (SkillTreeUI._IS_INSTANCED && SkillTreeUI._MY_NAME != strExceptUI && SkillTreeUI.Instance && SkillTreeUI.Instance.gameObject.activeSelf)
        {
            SkillTreeUI.Instance.Close();
        }

        if (SkillTreeSkillGetUI._IS_INSTANCED && SkillTreeSkillGetUI._MY_NAME != strExceptUI && SkillTreeSkillGetUI.Instance && SkillTreeSkillGetUI.Instance.IsOpend())
        {
            SkillTreeSkillGetUI.Instance.Close();
        }

        if (SkillTreeSkillLevelUI._IS_INSTANCED && SkillTreeSkillLevelUI._MY_NAME != strExceptUI && SkillTreeSkillLevelUI.Instance && SkillTreeSkillLevelUI.Instance.IsOpend())
        {
            SkillTreeSkillLevelUI.Instance.Close();
        }

        if (MonsterCollectionUI._IS_INSTANCED && MonsterCollectionUI._MY_NAME != strExceptUI && MonsterCollectionUI.Instance && MonsterCollectionUI.Instance.gameObject.activeSelf)
        {
            MonsterCollectionUI.Instance.Close();
        }

        if (MonsterCollectionInfoUI._IS_INSTANCED && MonsterCollectionInfoUI._MY_NAME != strExceptUI && MonsterCollectionInfoUI.Instance && MonsterCollectionInfoUI.Instance.gameObject.activeSelf)
        {
            MonsterCollectionInfoUI.Instance.Close();
        }

        if (FriendListUI._IS_INSTANCED && FriendListUI._MY_NAME != strExceptUI && FriendListUI.Instance && FriendListUI.Instance.gameObject.activeSelf)
        {
            FriendListUI.Instance.OpenUI(false);
        }

        if (PostUI._IS_INSTANCED && PostUI._MY_NAME != strExceptUI && PostUI.Instance && PostUI.Instance.gameObject.activeSelf)
        {
            PostUI.Instance.OnBack();
        }

        if (MissionListUI._IS_INSTANCED && MissionListUI._MY_NAME != strExceptUI && MissionListUI.Instance && MissionListUI.Instance.gameObject.activeSelf)
        {
            MissionListUI.Instance.Open(false, DnAchievement.ePERIOD.NONE);
        }

        if (RankUI._IS_INSTANCED && RankUI._MY_NAME != strExceptUI && RankUI.Instance && RankUI.Instance.gameObject.activeSelf)
        {
            RankUI.Instance.Close();
        }

        if (SettingUI._IS_INSTANCED && SettingUI._MY_NAME != strExceptUI && SettingUI.Instance && SettingUI.Instance.gameObject.activeSelf)
        {
            SettingUI.Instance.OnClose();
        }

        // After the windows close, the group collapses as well if it was open.
        if (m_Open) SetOpenBtn(false);     
    }


    public bool IsLobbyMenuUI(string strUIName)
    {
        // True for this object's own name or any name in m_arryLobbyMenuName. Matching is exact
        // and case-sensitive.
        if (name.Equals(strUIName))
            return true;

        for (int i = 0; i < m_arryLobbyMenuName.Length; ++i )
        {
          if(m_arryLobbyMenuName[i].Equals(strUIName))
              return true;
        }
        return false;
    }
}
