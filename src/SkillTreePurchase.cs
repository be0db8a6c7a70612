/*
 * Base window for buying a skill from the tree. Awake caches two labels, and Open shows the window
 * once, stores the chosen SkillTreeItem and calls the virtual InitUI for subclasses to fill in.
 */
using UnityEngine;

public class SkillTreePurchase : MonoBehaviour
{
    protected UILabel mButtonText;
    protected UILabel mSkillText;
    protected SkillTreeItem mSkillTreeItem;

    protected virtual void Awake()
    {
        mSkillText = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "SkillText");
        mButtonText = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "ButtonText");
    }

    /// <summary>
    /// 스킬 구매 창을 오픈합니다.
    /// </summary>
    public void Open(SkillTreeItem skillTreeItem)
    {
        if (DnGUITools.IsActive(gameObject) == true)
            return;

        DnGUITools.SetActive(gameObject, true);

        // Without a local actor the window stays visible, but no item is stored and InitUI does
        // not run.
        if (DnActor.s_LocalActor == null)
            return;

        mSkillTreeItem = skillTreeItem;

        InitUI();
    }

    protected virtual void InitUI()
    {

    }
}
