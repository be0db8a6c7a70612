/*
 * Controls a side menu HUD made of a show-all checkbox, inventory and skill buttons, and an alarm
 * badge. Awake caches the children and publishes Instance. ShowSideMenu shows or hides the
 * buttons, but a hide request while the checkbox is checked first unchecks it, and OnToggleShowAll
 * then finishes the hide. Update compares the alarm total with the previous one, pulsing the badge
 * on an increase and returning it to scale 1 after 2 seconds. The click handlers open character
 * windows for the local actor.
 */
using System;
using UnityEngine;
using BehaviorStructure;
using ClientStructure;


public class HUD_MainMenuUI : MonoBehaviour
{
    private UICheckbox              chkbtnShowAll;
    private UIImageButton           btnInventory, btnSkill;
    private UILabel                 alarmCount;
    private UISprite                alarmBack;
    private TweenScale              TScale;
    private GameObject              mainAlarmRoot;

    private int                     nPrevTotalAlarmCount;
    private float                   fAlarmActiveTime;
    /// <summary>
    /// Set when a hide request had to uncheck the checkbox first, so OnToggleShowAll knows to
    /// complete that hide.
    /// </summary>
    private bool                    closeAfterHide = false;

    /// <summary>
    /// Assigned in Awake, so it stays null until this object has woken.
    /// </summary>
    public static HUD_MainMenuUI      Instance = null;
    // Use this for initialization
    void Awake()
    {
        chkbtnShowAll = SundriesFunc.GetComponentInChildren<UICheckbox>(gameObject, "Button_ShowAll", true);
        btnInventory = SundriesFunc.GetComponentInChildren<UIImageButton>(gameObject, "Button_Inventory", true);
        btnSkill = SundriesFunc.GetComponentInChildren<UIImageButton>(gameObject, "Button_SkillInfo", true);
        mainAlarmRoot = SundriesFunc.FindChildObject(gameObject, "AlarmRoot");

        Transform alarmRoot = SundriesFunc.GetComponentInChildren<Transform>(gameObject, "AlarmRoot", false);
        alarmBack = SundriesFunc.GetComponentInChildren<UISprite>(alarmRoot.gameObject, "Back", false);
        alarmCount = SundriesFunc.GetComponentInChildren<UILabel>(alarmRoot.gameObject, "Count", false);
        TScale = SundriesFunc.GetComponent<TweenScale>(alarmRoot.gameObject);

        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        closeAfterHide = false;

        // The badge starts hidden and its scale tween disabled; Update turns them on when the
        // count changes.
        if (alarmBack)
            alarmBack.enabled = false;
        if (alarmCount)
            alarmCount.enabled = false;
        if (TScale)
            TScale.enabled = false;
    }

    public bool IsShowToggle()
    {
        return this.chkbtnShowAll.isChecked;
    }

    public void ResetShowAll()
    {
        if (chkbtnShowAll.isChecked)
        {
            chkbtnShowAll.isChecked = false;
        }
    }

    public void ShowSideMenu(bool show = true, bool forceAll = false)
    {
        // If the checkbox is checked, hiding is deferred: it is unchecked instead, and the
        // callback hides the buttons later with forceAll.
        if (!show && chkbtnShowAll.isChecked)
        {
            closeAfterHide = true;
            chkbtnShowAll.isChecked = false;
            return;
        }

        // The inventory and skill buttons are only touched when forceAll is set; the checkbox
        // follows show every time.
        if (forceAll)
        {
            NGUITools.SetActive(btnInventory.gameObject, show);
            NGUITools.SetActive(btnSkill.gameObject, show);
        }
        NGUITools.SetActive(chkbtnShowAll.gameObject, show);
    }

    void OnEnable()
    {
     
    }

    // Update is called once per frame
    void Update()
    {
        // Nothing runs until a local actor exists.
        if (DnActor.s_LocalActor == null)
            return;

        int nNewAlarmCnt = 0;

        int nNewAlarmTotal = nNewAlarmCnt;

        // The badge refreshes only while the checkbox is active. Otherwise the stored total is
        // left unchanged, so the same change is caught on a later frame.
        if (nPrevTotalAlarmCount != nNewAlarmTotal)
        {
            if (chkbtnShowAll.gameObject.active)
            {
                alarmBack.enabled = (nNewAlarmTotal == 0) ? false : true;
                alarmCount.enabled = (nNewAlarmTotal == 0) ? false : true;
                alarmCount.text = nNewAlarmTotal.ToString();

                // An increase starts a ping-pong pulse from the current scale to 1.2 and resets
                // the timer.
                if (nPrevTotalAlarmCount < nNewAlarmTotal)
                {
                    TScale.style = UITweener.Style.PingPong;
                    TScale.from = TScale.cachedTransform.localScale;
                    TScale.to = new Vector3(1.2f, 1.2f, 1.2f);
                    TScale.Play(true);

                    fAlarmActiveTime = 0.0f;
                }

                nPrevTotalAlarmCount = nNewAlarmTotal;
            }
        }

        if (TScale.enabled)
        {
            fAlarmActiveTime += Time.deltaTime;
            // Once the pulse has run more than 2 seconds, the tween switches to a single play back
            // to scale 1.
            if (2.0f < fAlarmActiveTime)
            {
                TScale.style = UITweener.Style.Once;
                TScale.from = TScale.cachedTransform.localScale;
                TScale.to = new Vector3(1.0f, 1.0f, 1.0f);
                TScale.Play(true);
            }
        }
    }

    void OnClickCharacterInfo()
    {
		CharacterUI.Instance.Open(CharacterUI.Type._CharacterInfo, DnActor.s_LocalActor, true, false, true);
    }

    void OnClickSkill()
    {
		CharacterUI.Instance.Open(CharacterUI.Type._Skill, DnActor.s_LocalActor, true, false, true);
    }

    void OnClickInventory()
    {
		CharacterUI.Instance.Open(CharacterUI.Type._Inventory, DnActor.s_LocalActor, true, false, true);
    }

    void OnToggleShowAll(bool bChecked)
    {
        // The alarm root is hidden while the checkbox is checked and shown when it is unchecked.
        mainAlarmRoot.SetActiveRecursively(!bChecked);

        if (!bChecked)
        {         
            // Unchecking broadcasts "CharcterUI_Close" and does not require a listener. It then
            // finishes any hide that ShowSideMenu deferred.
            EtMessenger.Broadcast("CharcterUI_Close", MessengerMode.DONT_REQUIRE_LISTENER);

            if (closeAfterHide)
            {
                ShowSideMenu(false, true);
                closeAfterHide = false;
            }
        }
    }

    public void EnableShowAllButton(bool bEnable)
    {
        // Only toggles the checkbox collider when one exists, so a missing collider is skipped.
        if (this.chkbtnShowAll.collider)
            this.chkbtnShowAll.collider.enabled = bEnable;
    }

    void OnCharacter()
    {
        CharInfoUI.Instance.OpenWithCategory(CharInfoUI.CATEGORY_TYPE.CATEGORY_TYPE_All);
    }

    void OnSkillCard()
    {
        SkillCardUI.Instance.Open();
    }
}
