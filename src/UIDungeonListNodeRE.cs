/*
 * List entry for one dungeon set row. SetNestInfo stores the row, takes the first
 * semicolon-separated monster ID as the boss, and fills the limit label. For title dungeons that
 * label shows the second name word of the stage required for entry; for others it shows an
 * inactive notice or the team level. The entry is locked and grayed when the row is inactive or
 * the task refuses entry, and the background image is then set. RefreshDisplay colours the key
 * cost and needs SetNestInfo to have stored a row first.
 */
using System;
using System.Text;
using UnityEngine;
using Util.Common.Plugins;
using DataTable;
using AssetLoader;
using Interest;
using Network;
using Util.TimeUtil;

public class UIDungeonListNodeRE : UIDragPanelContents
{
    protected THdungeonset DeungeonInfo;

    public UILabel BossName;
    public UILabel LimitLabel;

    public UILabel CostValue;

    public UISprite BackgroundPic;
    public UISprite m_sprLock;

    public int dungeonSetTableID;

    protected string strBossName;

    protected override void Awake()
    {
        base.Awake();
    }

    public virtual void SetNestInfo(THdungeonset tableInfo)
    {
        if (tableInfo == null)
        {
            return;
        }
        DeungeonInfo = tableInfo;
        dungeonSetTableID = tableInfo.TableID;

        string[] monsterTableID = DeungeonInfo._MonsterID.Split(new char[] { ';' }); // DungeonList.tbl
        // Only the first ID is used, and a non-numeric entry throws from Convert.ToInt32.
        int monsterID = Convert.ToInt32(monsterTableID[0]);

        THmonster monTable = Singleton<DnTableMng>.Instance.GetItem<THmonster>(monsterID, false);
        if (monTable == null)
        {
            Debug.LogError("Can't find MonsterId : " + monsterID);
            // A missing monster stops here, leaving the labels, lock, cost and background as they
            // were.
            return;
        }

        strBossName = Singleton<UIStringMng>.Instance.GetString(monTable._Name);

        THdungeonset thDung = Singleton<DnTableMng>.Instance.GetItem<THdungeonset>(DeungeonInfo.TableID, false);

        if (thDung != null)
        {
            bool isTitle = false;
            // Only TITLE dungeons show the entry requirement; every other type takes the
            // inactive-or-team-level branch.
            if (thDung._DungeonType == (byte)THdungeonset.DUNGEON_TYPE.TITLE)
            {
                isTitle = true;
            }
            if (thDung._DungeonType == (byte)THdungeonset.DUNGEON_TYPE.ELITE)
            {
                isTitle = false;
            }

            if (isTitle)
            {
                THdungeonset enterTh = Singleton<DnTableMng>.Instance.GetItem<THdungeonset>(DeungeonInfo._EnterClearID, false);
                if (enterTh != null)
                {
                    string str = Singleton<UIStringMng>.Instance.GetString(enterTh._Name);
                    string[] fs = str.Split(new char[] { ' ' });

                    // For a one-word stage name the label keeps its previous text.
                    if (fs.Length > 1)
                    {
                        LimitLabel.text = Singleton<UIStringMng>.Instance.GetStringFormat(479, fs[1]);
                    }
                }
            }
            else
            {
                if (!DeungeonInfo._Active)
                {
                    LimitLabel.text = Singleton<UIStringMng>.Instance.GetString(5516);
                }
                else
                {
                    LimitLabel.text = Singleton<UIStringMng>.Instance.GetStringFormat(1869, thDung._TeamLevel);
                }
            }
        }

        bool canEnter = false;

        // Inactive rows are always locked without asking the task.
        if (DeungeonInfo._Active)
        {
            canEnter = Task<DungeonTask>.Instance.CanEnterStage(DeungeonInfo.TableID);
        }

        if (canEnter)
        {
            m_sprLock.enabled = false;
            BackgroundPic.color = Color.white;
        }
        else
        {
            m_sprLock.enabled = true;
            BackgroundPic.color = Color.gray;
        }

        RefreshDisplay();

        BackgroundPic.spriteName = DeungeonInfo._Image;
    }

    public void RefreshDisplay()
    {
        int nKeyCount = Task<TimeCountTask>.Instance.GetCurrentCount(eTIME_COUNT.KEY);
        int nNeedKeyCount = DeungeonInfo._KeyCount;

        CostValue.text = nNeedKeyCount.ToString();
        // Holding exactly the needed keys counts as enough, so 5 of 5 is white and 4 of 5 is red.
        CostValue.color = nKeyCount >= nNeedKeyCount ? Color.white : Color.red;
    }
}
