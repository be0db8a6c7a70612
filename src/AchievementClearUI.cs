/*
 * Shows a popup for a cleared achievement with its name, reward icon and reward amount. Callers go
 * through Instance, which asks UIMng to load the UI by _MY_NAME when no instance exists yet. Awake
 * registers the object as the singleton and caches its widgets. SetAchievementData then fills
 * those widgets, and Open toggles visibility.
 */
using UnityEngine;

public class AchievementClearUI : MonoBehaviour
{
    // ======================================================================
    // PUBLIC MEMBER
    public static string _MY_NAME = "AchievementClear_UI";

    /// <summary>
    /// Only reports whether Awake has registered an instance and, unlike Instance, never asks UIMng
    /// to load anything.
    /// </summary>
    public static bool _IS_INSTANCED
    {
        get { return m_Instance != null; }
    }

    public static AchievementClearUI Instance
    {
        get
        {
            // The load is requested only when UIMng exists, and the getter returns m_Instance
            // whether or not that load set it, so callers can still get null.
            if (m_Instance == null && Singleton<UIMng>.Instance != null)
            {
                Singleton<UIMng>.Instance.LoadDeactiveUI(_MY_NAME);
            }

            return m_Instance;
        }
    }

    public void Open(bool bShow)
    {
        DnGUITools.SetActive(gameObject, bShow);
    }

    /// <summary>
    /// Relies on Awake having cached the widgets, and the label text is looked up in the string
    /// table by the resource's _Name.
    /// </summary>
    public void SetAchievementData(DnAchievementNet kAchievementNet)
    {
        mnAchievementTableID = kAchievementNet.m_nTableID;
        mlblMessage.text = Singleton<UIStringMng>.Instance.GetString(kAchievementNet.RESOURCE._Name);

        // 재화 설정
        string strAtlasName = string.Empty;
        string strIconSpriteName = string.Empty;
        // The five currency-like rewards share the "RE_Main" atlas and differ only by WealthType,
        // while ITEM looks up both atlas and sprite by item ID. Any other value leaves both names
        // empty.
        switch ((DnAchievement.eREWARD_TYPE)kAchievementNet.RESOURCE._RewardType)
        {
            case DnAchievement.eREWARD_TYPE.GOLD:
                strAtlasName = "RE_Main";
                strIconSpriteName = DnGameAttribute.GetWealthTypeIconName(WealthType.Gold);
                break;

            case DnAchievement.eREWARD_TYPE.CASH:
                strAtlasName = "RE_Main";
                strIconSpriteName = DnGameAttribute.GetWealthTypeIconName(WealthType.Cash);
                break;

            case DnAchievement.eREWARD_TYPE.KEY:
                strAtlasName = "RE_Main";
                strIconSpriteName = DnGameAttribute.GetWealthTypeIconName(WealthType.Key);
                break;

            case DnAchievement.eREWARD_TYPE.TEAM_LEVEL:
                strAtlasName = "RE_Main";
                strIconSpriteName = DnGameAttribute.GetWealthTypeIconName(WealthType.Exp);
                break;

            case DnAchievement.eREWARD_TYPE.STAR:
                strAtlasName = "RE_Main";
                strIconSpriteName = DnGameAttribute.GetWealthTypeIconName(WealthType.Star);
                break;

            case DnAchievement.eREWARD_TYPE.ITEM:
                strAtlasName = DnItem.GetItemAtlasName(kAchievementNet.RESOURCE._RewardItemID);
                strIconSpriteName = DnItem.GetItemIconName(kAchievementNet.RESOURCE._RewardItemID);
                break;
        }

        // The atlas is replaced only when its name differs, so consecutive GOLD and CASH rewards
        // keep the already-assigned "RE_Main".
        if (msprResultIcon.atlas.name != strAtlasName)
        {
            msprResultIcon.atlas = DnGUITools.GetUIAtlas(strAtlasName);
        }
        msprResultIcon.spriteName = strIconSpriteName;

        mlblResultCount.text = kAchievementNet.RESOURCE._RewardValue.ToString();
    }

    // ======================================================================
    // PRIVATE MEMBER
    void Awake()
    {
        m_Instance = this;
        // Widgets are found by child object name, so renaming these children leaves the fields
        // unassigned.
        mlblMessage = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "Text_Message", false);
        mlblResultCount = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "Text_ResultCount", false);
        msprResultIcon = SundriesFunc.GetComponentInChildren<UISprite>(gameObject, "Icon_cashgold", false);
    }

    /// <summary>
    /// Hides instead of destroying, so the registered instance stays available for the next
    /// achievement.
    /// </summary>
    private void OnClose()
    {
        Open(false);
    }

    // ======================================================================
    // PRIVATE MEMBER VARIABLE
    static AchievementClearUI   m_Instance;
    // Widget
    UILabel mlblMessage;
    UILabel mlblResultCount;
    UISprite msprResultIcon;

    int mnAchievementTableID;  // 업적 Table ID
}
