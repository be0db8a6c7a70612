/*
 * Draws one stage button on a dungeon theme map. Init takes the dungeon table row and the parent
 * theme UI, reads the clear rank from the dungeon task and derives type and state in SetState.
 * Disp, which must run after Init, picks the button sprite, scale, color, stars, name and reward
 * icon from that state. It also adds the entry effect and key animation to an enterable stage and
 * shows boss monsters on boss stages. Clicks on locked stages are ignored; other stages open the
 * stage info panel.
 */
using System;
using UnityEngine;

public class SelectStage : MonoBehaviour
{
    public enum eStageState
    {
        Locked,
        Clear,
        Enter
    }

    public enum eDungeonType
    {
        Normal,
        Boss
    }

    public enum eDiffcult
    {
        Normal,
        Eliete
    }

    private UISprite mBtnBackSprite;

    private UILabel mStageNameLabel;

    private UISprite mKeySprite;

    private UISprite spacialRewardSprite;

    /// <summary>
    /// Filled in Awake from children "Star1" to "Star3"; mClearRank decides how many are lit.
    /// </summary>
    private UISprite[] mStarSpites = new UISprite[3];

    public GameObject starBox;

    private EnterDungeonThemeUI mEnterDungeonThemeUI;

    private THdungeonset mDungeonsetItem;

    private DungeonClearInfo mDungeonClearinfo;

    private SelectStage.eStageState mStageState;

    private SelectStage.eDungeonType mDungeonType;

    private SelectStage.eDiffcult mDiffcult;

    private int mClearRank;

    /// <summary>
    /// Tint for unlocked elite stages; locked elite stages keep whatever color the sprite already
    /// has.
    /// </summary>
    private static Color ELITE_COLOR = new Color(1f, 0.663f, 0.663f, 1f);

    private static Color NORMAL_COLOR = Color.white;

    private void Awake()
    {
        this.mStageState = SelectStage.eStageState.Locked;
        this.mDungeonType = SelectStage.eDungeonType.Normal;
        this.mDiffcult = SelectStage.eDiffcult.Normal;
        this.mClearRank = 0;
        GameObject gameObject = SundriesFunc.FindChildObject(base.gameObject, "BackSprite");
        this.mBtnBackSprite = gameObject.GetComponent<UISprite>();
        for (int i = 0; i < this.mStarSpites.Length; i++)
        {
            gameObject = SundriesFunc.FindChildObject(base.gameObject, string.Format("Star{0}", i + 1));
            this.mStarSpites[i] = gameObject.GetComponent<UISprite>();
        }
        gameObject = SundriesFunc.FindChildObject(base.gameObject, "StageLabel");
        this.mStageNameLabel = gameObject.GetComponent<UILabel>();
        this.mKeySprite = SundriesFunc.GetComponentInChildren<UISprite>(base.gameObject, "KeySprite", false);
        this.spacialRewardSprite = SundriesFunc.GetComponentInChildren<UISprite>(base.gameObject, "SpacialRewardSprite", false);
    }

    public void Init(THdungeonset dungeonsetItem, EnterDungeonThemeUI getEnterDungeonThemeUI)
    {
        this.mEnterDungeonThemeUI = getEnterDungeonThemeUI;
        this.mDungeonsetItem = dungeonsetItem;
        this.mDungeonClearinfo = Task<DungeonTask>.Instance.GetDungeonClearInfo(this.mDungeonsetItem.TableID);
        // A stage with no clear record counts as rank 0, so no stars are lit.
        if (this.mDungeonClearinfo == null)
        {
            this.mClearRank = 0;
        }
        else
        {
            this.mClearRank = this.mDungeonClearinfo.m_nClearRank;
        }
        this.SetState();
    }

    public void Disp()
    {
        this.mKeySprite.enabled = false;
        // The sprite name pairs dungeon type with state: 01 is locked, 02 enterable and 03
        // cleared, with a "Boss" infix for boss stages.
        if (this.mDungeonType == SelectStage.eDungeonType.Normal)
        {
            if (this.mStageState == SelectStage.eStageState.Clear)
            {
                this.mBtnBackSprite.spriteName = "EnterD_BT_03";
            }
            else if (this.mStageState == SelectStage.eStageState.Locked)
            {
                this.mBtnBackSprite.spriteName = "EnterD_BT_01";
            }
            else if (this.mStageState == SelectStage.eStageState.Enter)
            {
                this.mEnterDungeonThemeUI.SetEffect(base.transform);
                this.mBtnBackSprite.spriteName = "EnterD_BT_02";
                // Only normal enterable stages get the bouncing key; boss stages get the effect
                // but no key.
                this.KeyAni();
            }
        }
        else if (this.mDungeonType == SelectStage.eDungeonType.Boss)
        {
            if (this.mStageState == SelectStage.eStageState.Clear)
            {
                this.mBtnBackSprite.spriteName = "EnterD_BT_Boss_03";
            }
            else if (this.mStageState == SelectStage.eStageState.Locked)
            {
                this.mBtnBackSprite.spriteName = "EnterD_BT_Boss_01";
            }
            else if (this.mStageState == SelectStage.eStageState.Enter)
            {
                this.mEnterDungeonThemeUI.SetEffect(base.transform);
                this.mBtnBackSprite.spriteName = "EnterD_BT_Boss_02";
            }
            this.mBtnBackSprite.transform.localScale = new Vector3(110f, 110f, 1f);
            // The table's monster id field is a ';'-separated list, passed whole to the boss
            // viewer when that viewer exists.
            string[] array = this.mDungeonsetItem._MonsterID.Split(new char[]
            {
                ';'
            });
            if (StageBossVeiwUI.Instance != null)
            {
                StageBossVeiwUI.Instance.CreateBossMonster(base.transform, array);
            }
        }
        if (Task<DungeonTask>.Instance.IsEliteDungeon(this.mDungeonsetItem._Theme))
        {
            if (this.mStageState != SelectStage.eStageState.Locked)
            {
                this.mBtnBackSprite.color = SelectStage.ELITE_COLOR;
            }
            // Elite stages never show stars, whatever their clear rank.
            this.starBox.SetActive(false);
        }
        else
        {
            this.mBtnBackSprite.color = SelectStage.NORMAL_COLOR;
            this.starBox.SetActive(true);
        }
        this.mBtnBackSprite.MakePixelPerfect();
        // Runs after MakePixelPerfect, so stages that are not enterable draw at 80 percent of
        // pixel size, for example 100 by 100 becomes 80 by 80, which makes the enterable stage
        // stand out.
        if (this.mStageState != SelectStage.eStageState.Enter)
        {
            Vector3 localScale = this.mBtnBackSprite.transform.localScale;
            localScale.x *= 0.8f;
            localScale.y *= 0.8f;
            this.mBtnBackSprite.transform.localScale = localScale;
        }
        for (int i = 0; i < this.mStarSpites.Length; i++)
        {
            // Star i is lit when the clear rank exceeds i, so rank 2 lights Star1 and Star2 and
            // leaves Star3 off.
            this.mStarSpites[i].enabled = (this.mClearRank > i);
        }
        if (this.mStageState != SelectStage.eStageState.Locked)
        {
            // Only the second space-separated word of the localized name is shown. With a one-word
            // name the label keeps its earlier text.
            string[] nameWords = Singleton<UIStringMng>.Instance.GetString(this.mDungeonsetItem._Name).Split(new char[]
            {
                ' '
            });
            if (nameWords.Length > 1)
            {
                this.mStageNameLabel.text = string.Format(nameWords[1], new object[0]);
            }
        }
        else
        {
            this.mStageNameLabel.enabled = false;
        }
        // Any positive special reward id shows its matching sprite; 0 or less hides the icon.
        bool hasSpecialReward = this.mDungeonsetItem._SpecialReward > 0;
        this.spacialRewardSprite.enabled = hasSpecialReward;
        if (hasSpecialReward)
        {
            this.spacialRewardSprite.spriteName = DnGameAttribute.GetSpacialRewardSpriteName(this.mDungeonsetItem._SpecialReward);
        }
    }

    private void SetState()
    {
        int tableID = this.mDungeonsetItem.TableID;
        // Any positive _Boss value makes this a boss stage.
        if (this.mDungeonsetItem._Boss > 0)
        {
            this.mDungeonType = SelectStage.eDungeonType.Boss;
        }
        else
        {
            this.mDungeonType = SelectStage.eDungeonType.Normal;
        }
        // Clear is tested before Enter, so a cleared stage never takes the Enter state even when
        // it could be entered.
        if (Task<DungeonTask>.Instance.IsClearStage(tableID))
        {
            this.mStageState = SelectStage.eStageState.Clear;
        }
        else if (Task<DungeonTask>.Instance.CanEnterStage(tableID))
        {
            this.mStageState = SelectStage.eStageState.Enter;
        }
        else
        {
            this.mStageState = SelectStage.eStageState.Locked;
        }
    }

    private bool IsRaidDungeon()
    {
        // A stage counts as a raid when its _MonsterBookID is positive.
        return this.mDungeonsetItem._MonsterBookID > 0;
    }

    private void OnClick()
    {
        if (this.mStageState == SelectStage.eStageState.Locked)
        {
            return;
        }
        // The panel is opened first and only then initialized with this stage's table id.
        MonoSingleton<UIManager>.instance.OpenUI(UIList.EnterDungeonStageInfoUIRE);
        EnterDungeonStageInfoUIRE.Instance.Init(this.mDungeonsetItem.TableID);
    }

    private void KeyAni()
    {
        this.mKeySprite.enabled = true;
        // Begin sets the tween target to the current position. Setting "from" 35 units higher with
        // PingPong makes the key bob between the two points every 0.8 seconds.
        TweenPosition tweenPosition = TweenPosition.Begin(this.mKeySprite.gameObject, 0.8f, this.mKeySprite.transform.localPosition);
        Vector3 localPosition = this.mKeySprite.transform.localPosition;
        localPosition.y += 35f;
        tweenPosition.from = localPosition;
        tweenPosition.style = UITweener.Style.PingPong;
    }
}
