/*
 * Drives one stage button on a dungeon stage-select screen. Awake caches child widgets by name and
 * hides the boss group. Init takes a dungeon table row and the parent theme UI and works out the
 * clear rank and lock state. Disp then pushes that state into the lock sprite, the normal or boss
 * button, the stars, the clear mark, the name label and the special-reward icon. Init must run
 * before Disp, because Disp reads the row and state that Init stores. Clicking a locked stage can
 * show a timed team-level tooltip instead of opening the stage-info UI.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;

public class SelectStage_Mini : MonoBehaviour
{
    //============================================================//
    // inspector
    //============================================================//
    private UISprite mBtnBackSprite;
    private UISprite m_sprClear;
    private UISprite m_sprLock;
    private UIImageButton m_btnNormal;

    // ボス
    private GameObject m_objBoss;
    private BoxCollider m_colBoss;
    private UIImageButton m_btnBoss;

    // ステージ名
    private UILabel mStageNameLabel;
    // 特別報酬
    private UISprite spacialRewardSprite;

    /// <summary>
    /// Two star sprites, found in Awake as Spr_StageStar1 and Spr_StageStar2. Index 0 follows this
    /// stage's clear rank, and index 1 follows whether the linked elite stage is cleared.
    /// </summary>
    private UISprite[] mStarSpites = new UISprite[2];
    public GameObject starBox;

    /// <summary>
    /// Format string with one {0} slot, which Init fills with the row's _TeamLevel.
    /// </summary>
    string strTeamLevelLimitFormat = Singleton<UIStringMng>.Instance.GetString(12176);  // "開放可能レベル：{0}"

    //============================================================//
    // member
    //============================================================//
    private EnterDungeonThemeUIRE mEnterDungeonThemeUI;
    private THdungeonset mDungeonsetItem;
    private DungeonClearInfo mDungeonClearinfo;

    // ステージ状態.
    public enum eStageState
    {
        Locked = 0, // ロック.
        Clear,      // クリア.
        Enter,      // 入場可能.
    };

    private eStageState mStageState;

    public enum eDungeonType
    {
        Normal = 0, // 通常.
        Boss,       // ボス.
    };

    private eDungeonType mDungeonType;
    private SelectStage_Mini.eDiffcult mDiffcult;
    /// <summary>
    /// Clear rank read in Init, or 0 when the stage has no clear info; Disp lights the first star
    /// only at 3 or more.
    /// </summary>
    private int mClearRank;

    GameObject m_objTeamLevelLimitTooltip;
    UILabel m_lblTeamLevelLimit;

    //============================================================//
    // 関数
    //============================================================//
    private void Awake()
    {
        // 初期化.
        mStageState = eStageState.Locked;
        mDungeonType = eDungeonType.Normal;
        mDiffcult = SelectStage_Mini.eDiffcult.Normal;
        mClearRank = 0;

        // Each FindChildObject result in Awake is used without a check. The prefab must therefore
        // contain BG_Normal, Spr_StageStar1, Spr_StageStar2, Lbl_StageName and Contents_Frame.
        GameObject Element = SundriesFunc.FindChildObject(gameObject, "BG_Normal");
        mBtnBackSprite = Element.GetComponent<UISprite>();
        m_sprClear = SundriesFunc.GetComponentInChildren<UISprite>(gameObject, "Spr_Clear", false);
        m_sprLock = SundriesFunc.GetComponentInChildren<UISprite>(gameObject, "Spr_Lock", false);
        m_btnNormal = SundriesFunc.GetComponent<UIImageButton>(gameObject);
        if (m_btnNormal)
            m_btnNormal.enabled = true;
        
        // ボスボタンを取得.
        m_btnBoss = SundriesFunc.GetComponentInChildren<UIImageButton>(gameObject, "Group_Boss", false);
        if(m_btnBoss != null){
            m_btnBoss.enabled = false;
        }
        m_objBoss = SundriesFunc.FindChildObject(gameObject, "Group_Boss");
        if(m_objBoss != null){
            m_objBoss.SetActive(false);
            m_colBoss = SundriesFunc.GetComponent<BoxCollider>(m_objBoss);
            if(m_colBoss != null){
                m_colBoss.enabled = false;
            }
        }

        for(int i = 0; i < mStarSpites.Length; ++i)
        {
            Element = SundriesFunc.FindChildObject(gameObject, string.Format("Spr_StageStar{0}", i + 1));
            mStarSpites[i] = Element.GetComponent<UISprite>();
            mStarSpites[i].enabled = false;
        }

        // ステージ名ラベル.
        Element = SundriesFunc.FindChildObject(gameObject, "Lbl_StageName");
        mStageNameLabel = Element.GetComponent<UILabel>();
        spacialRewardSprite = SundriesFunc.GetComponentInChildren<UISprite>(gameObject, "Spr_SpacialReward", false);
        // チームレベル制限 Tooltip
        m_objTeamLevelLimitTooltip = SundriesFunc.FindChildObject(gameObject, "Contents_Frame");
        m_lblTeamLevelLimit = SundriesFunc.GetComponentInChildren<UILabel>(m_objTeamLevelLimitTooltip, "Lbl_Text", false);
        // The tooltip stays hidden until ShowTooltip shows it for a few seconds.
        m_objTeamLevelLimitTooltip.SetActive(false);
    }

    // 初期化.
    public void Init(THdungeonset dungeonsetItem, EnterDungeonThemeUIRE getEnterDungeonThemeUI)
    {
        mEnterDungeonThemeUI = getEnterDungeonThemeUI;
        mDungeonsetItem = dungeonsetItem;
        
        // ステージクリア状態を取得.
        mDungeonClearinfo = Task<DungeonTask>.Instance.GetDungeonClearInfo(mDungeonsetItem.TableID);
        if (mDungeonClearinfo == null)
        {
            mClearRank = 0;
        } else
        {
            mClearRank = mDungeonClearinfo.m_nClearRank;
        }

        // ステージの状態を設定する.
        SetState();

        if (m_lblTeamLevelLimit)
        {
            m_lblTeamLevelLimit.text = String.Format(strTeamLevelLimitFormat, mDungeonsetItem._TeamLevel);
        }
    }

    // 描画.
    public void Disp()
    {
        // Clear and Enter both unlock and enable the buttons. Only Enter also hands this stage's
        // transform to the theme UI's SetEffect.
        if (mStageState == eStageState.Clear)
        {
            m_sprLock.enabled = false;
            if (m_btnNormal)
                m_btnNormal.enabled = true;
            if (m_btnBoss)
                m_btnBoss.enabled = true;
        }
        else if (mStageState == eStageState.Locked)
        {
            m_sprLock.enabled = true;
            if (m_btnNormal)
            {
                m_btnNormal.enabled = false;
                // The button image is refreshed right after the button is disabled.
                m_btnNormal.UpdateImage();
            }
            if (m_btnBoss)
            {
                m_btnBoss.enabled = false;
                m_btnBoss.UpdateImage();
            }
        }
        else if (mStageState == eStageState.Enter)
        {
            m_sprLock.enabled = false;
            mEnterDungeonThemeUI.SetEffect(this.transform);
            if (m_btnNormal)
                m_btnNormal.enabled = true;
            if (m_btnBoss)
                m_btnBoss.enabled = true;
        }

        // Only one of the two buttons stays active, chosen by the type SetState derived from
        // _Boss.
        if (mDungeonType == eDungeonType.Normal)
        {
            this.m_btnNormal.gameObject.SetActive(true);
            this.m_btnBoss.gameObject.SetActive(false);
        }
        else if (mDungeonType == eDungeonType.Boss)
        {
            this.m_btnNormal.gameObject.SetActive(false);
            this.m_btnBoss.gameObject.SetActive(true);
            if(null != m_objBoss){
                m_objBoss.SetActive(true);
                if(null != m_colBoss){
                    // A locked boss stage keeps the collider that Awake disabled.
                    if(mStageState != eStageState.Locked){
                        m_colBoss.enabled = true;
                    }
                }
            }
        }

        // Elite themes hide the whole star box.
        if (Task<DungeonTask>.Instance.IsEliteDungeon(mDungeonsetItem._Theme))
        {
            this.starBox.SetActive(false);
        }
        else
        {
            this.starBox.SetActive(true);
        }

        mBtnBackSprite.MakePixelPerfect();

        for (int i = 0; i < mStarSpites.Length; ++i)
        {
            mStarSpites[0].enabled = mClearRank >= 3;
        }

        // 이 던전의 엘리트 던전을 받아옵니다.
        THdungeonset targetDungeon = Singleton<DnTableMng>.Instance.GetItem<THdungeonset>(mDungeonsetItem.TableID + 1000000, false);
        if (targetDungeon != null)
        {
            mStarSpites[1].enabled = Task<DungeonTask>.Instance.IsClearStage(targetDungeon.TableID);
        }

        DungeonClearInfo clearInfo = targetDungeon != null ? Task<DungeonTask>.Instance.GetDungeonClearInfo(targetDungeon.TableID) : null;
        // The clear mark needs both the first star (clear rank 3 or more) and at least 10 recorded
        // clears of the elite stage. For example, rank 3 with 9 elite clears leaves the mark
        // hidden.
        if (mStarSpites[0].enabled == true && clearInfo != null && clearInfo.m_nEliteDungeonClearCnt >= 10)
        {
            m_sprClear.enabled = true;
        }
        else
        {
            m_sprClear.enabled = false;
        }

        // ステージ名.
        string[] stageNo = Singleton<UIStringMng>.Instance.GetString(mDungeonsetItem._Name).Split(new char[] { ' ' });
        // Only the second space-separated word of the localized name is shown, so "A B C" shows
        // "B". A name without a space leaves the label text untouched. Boss stages get a red
        // label.
        if (stageNo.Length > 1)
        {
            mStageNameLabel.text = string.Format(stageNo[1]);
            mStageNameLabel.color = mDungeonType == eDungeonType.Boss ? Color.red : Color.white;
        }

        // 特別報酬.
        bool isSpacialReward = mDungeonsetItem._SpecialReward > 0;
        spacialRewardSprite.enabled = isSpacialReward;
        if (isSpacialReward)
        {
            spacialRewardSprite.spriteName = DnGameAttribute.GetSpacialRewardSpriteName(mDungeonsetItem._SpecialReward);
        }
    }

    // ステージの状態を設定する.
    private void SetState()
    {
        // Derives the dungeon type from _Boss and the stage state from the dungeon task. For boss
        // rows it also sets every boss button sprite.
        int dungeonTableID = mDungeonsetItem.TableID;

        // ボスダンジョンかどうか.
        if (mDungeonsetItem._Boss > 0)
        {
            mDungeonType = eDungeonType.Boss;

            string disableddSpriteName = string.Empty;
            // Each even-numbered boss image gets the preceding odd number as its disabled sprite,
            // so an image containing Button_Boss_04 disables to Button_Boss_03. An image matching
            // none of the four gets an empty suffix.
            if (mDungeonsetItem._Image.Contains("Button_Boss_02"))
            {
                disableddSpriteName = "01";
            }
            else if (mDungeonsetItem._Image.Contains("Button_Boss_04"))
            {
                disableddSpriteName = "03";
            }
            else if (mDungeonsetItem._Image.Contains("Button_Boss_06"))
            {
                disableddSpriteName = "05";
            }
            else if (mDungeonsetItem._Image.Contains("Button_Boss_08"))
            {
                disableddSpriteName = "07";
            }

            m_btnBoss.normalSprite = mDungeonsetItem._Image;
            m_btnBoss.hoverSprite = mDungeonsetItem._Image;
            m_btnBoss.pressedSprite = mDungeonsetItem._Image;
            m_btnBoss.disabledSprite = "Button_Boss_" + disableddSpriteName;
        }
        else
        {
            mDungeonType = eDungeonType.Normal;
        }

        // ロックされているかどうか.
        if (Task<DungeonTask>.Instance.IsClearStage(dungeonTableID) == true)
        {
            mStageState = eStageState.Clear;
        }
        else if (Task<DungeonTask>.Instance.CanEnterStage(dungeonTableID) == true)
        {
            mStageState = eStageState.Enter;
        }
        else
        {
            mStageState = eStageState.Locked;
        }
    }

    // レイドDungeonかどうかを返します。
    bool IsRaidDungeon()
    {
        return (mDungeonsetItem._MonsterBookID > 0);
    }

    void OnClickDungeonOpen()
    {
        // A locked stage never opens the info UI. The tooltip appears only when the team level is
        // below the row's requirement; otherwise the click does nothing.
        if (mStageState == eStageState.Locked)
        {
            if (mDungeonsetItem._TeamLevel > Task<PlayerTask>.Instance.TeamLevel)
            {
                StopCoroutine("ShowTooltip");
                StartCoroutine(ShowTooltip(m_objTeamLevelLimitTooltip));
            }
            return;
        }

        MonoSingleton<UIManager>.instance.OpenUI(UIList.EnterDungeonStageInfoUIRE);
        EnterDungeonStageInfoUIRE.Instance.Init(mDungeonsetItem.TableID);
    }

    IEnumerator ShowTooltip(GameObject Obj, float fDuration = 3.0f)
    {
        // Shows the object for fDuration seconds (3 by default), then hides it again.
        Obj.SetActive(true);
        yield return new WaitForSeconds(fDuration);
        Obj.SetActive(false);
    }

    public enum eDiffcult
    {
        Normal,
        Eliete,
    }
}
