/*
 * Tab button for one rank type: Init stores the type and draws it unselected, a click asks RankUI
 * to switch to this type, and SetSelect redraws only when the selection changes.
 */
using UnityEngine;

public class RankTab : MonoBehaviour
{
    UISprite backGruond;
    UISprite icon;
    UILabel label;

    bool isSelected;
    

    public eRANK_TYPE rankType { get; private set; }

    void Awake()
    {
        isSelected = false;
        backGruond = SundriesFunc.GetComponentInChildren<UISprite>(gameObject, "BG");
        icon = SundriesFunc.GetComponentInChildren<UISprite>(gameObject, "Icon");
        label = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "Label");
    }

    public void Init(eRANK_TYPE getRankType)
    {
        rankType = getRankType;
        isSelected = false;
        Disp();
    }

    public void Disp()
    {
        // Icon and label text come from RankingTask for this type, and the icon sprite also
        // depends on isSelected.
        icon.spriteName = Task<RankingTask>.Instance.GetRankTypeSpriteName(rankType, isSelected);
        icon.MakePixelPerfect();
        label.text = Task<RankingTask>.Instance.GetRankTabLabelText(rankType);
        // The selected tab is taller (57 against 45), has a larger label (26 against 22) and
        // yellow text instead of white.
        if(isSelected)
        {
            backGruond.spriteName = "common_Tap_On";
            backGruond.transform.localScale = new Vector3(175.5f, 57, 1);
            label.transform.localScale = new Vector3(26, 26, 1);
            label.color = new Color32(255, 255, 100, 255);
        }
        else
        {
            backGruond.spriteName = "common_Tap_Off";
            backGruond.transform.localScale = new Vector3(175.5f, 45, 1);
            label.transform.localScale = new Vector3(22, 22, 1);
            label.color = Color.white;
        }
    }

    void OnClick()
    {
        RankUI.Instance.SetRankType(rankType);
    }

    public void SetSelect(bool getIsSelect)
    {
        if(isSelected == getIsSelect)
        {
            return;
        }

        isSelected = getIsSelect;
        Disp();
    }

}
