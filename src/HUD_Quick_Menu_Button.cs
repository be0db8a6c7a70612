/*
 * Shows a "new" marker on a HUD quick-menu button when the feature it stands for has something
 * pending. Init stores the button's kind, and SetFocus asks the matching task singleton, stores
 * the answer in IsFocus, shows or hides sprNewIcon and returns it. Call Init before SetFocus, or
 * the button is treated as Hero.
 */
using UnityEngine;

public class HUD_Quick_Menu_Button : MonoBehaviour
{
    public enum Type
    {
        Hero,
        Bag,
        DailyMission,
        HeroBook,
        MonsterCollection,
        WorkShop,

        /// <summary>
        /// Count has no case in SetFocus, so for it IsFocus keeps whatever value it last had.
        /// </summary>
        Count
    }

    public UISprite sprIcon;
    public UISprite sprNewIcon;
    public UILabel lblText;

    public bool IsFocus
    {
        get;
        private set;
    }

    public Type type
    {
        get;
        private set;
    }

    public void Init(Type getType)
    {
        type = getType;
    }

    public bool SetFocus()
    {
        switch (type)
        {
            case Type.Hero:
                {
                    // Reset first so that when no actor is selected the marker goes off instead of
                    // keeping the last result.
                    IsFocus = false;

                    if (DnActor.s_CurSeletActor == null)
                        break;

                    IsFocus = Singleton<FocusManager>.Instance.IsFocus(DnActor.s_CurSeletActor);
                }
                break;

            case Type.Bag:
                {
                    IsFocus = Task<PlayerTask>.Instance.Inventory.GetNewItemCount() > 0;
                }
                break;

            case Type.DailyMission:
                {
                    // Completed achievements of either period light the marker; when daily ones
                    // exist, the second query is skipped.
                    IsFocus = Task<AchievementTask>.Instance.GetCompleteAchievementCount(DnAchievement.ePERIOD.DAY) > 0 ||
                              Task<AchievementTask>.Instance.GetCompleteAchievementCount(DnAchievement.ePERIOD.INFINITY) > 0;
                }
                break;

            case Type.HeroBook:
                {
                    IsFocus = Task<PlayerTask>.Instance.AvatarFocusList.Count > 0;                    
                }
                break;

            case Type.MonsterCollection:
                {
                    IsFocus = Task<CollectionTask>.Instance.NeedMonsterCollectionGetRewardCount(-1) > 0;
                }
                break;

            case Type.WorkShop:
                {
                    // The craft-table check comes first, so the red-focus query runs only when a
                    // table ID exists.
                    IsFocus = Task<ItemTask>.Instance.GetCraftTableID() != null && Task<ItemTask>.Instance.isCraftRedFocus();
                }
                break;
        }

        sprNewIcon.enabled = IsFocus;

        return IsFocus;
    }

    public void SetLabelEnable(bool isEnable)
    {
        lblText.enabled = isEnable;
    }
}
