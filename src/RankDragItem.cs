/*
 * Shows one player's row in a ranking list: rank, nickname, points and a rank-type icon, with the
 * player's own row marked. Awake finds the child widgets, so Init must run after it. Init stores
 * the ranking data, reads the current rank type from RankUI, compares account ids to find the
 * player's own row, then redraws. Clicking selects the row, and a new selection is reported back
 * through RankUI.SelectRankItem.
 */
using UnityEngine;

public class RankDragItem : MonoBehaviour
{
    UILabel nameAndLevelLabel;
    UILabel rankLabel;
    UILabel scoreLabel;

    UISprite bgSprite;
    UISprite rankTypeSprite;
    UISprite mySprite;

    UISprite charSprite;
    UISprite charBGSprite;

    eRANK_TYPE type;

    LoadRankSlot loadRankslot;

    public bool isSelect { get; private set; }
    public bool isMine { get; private set; }

    public RankingInfo rankInfo { get; private set; }

    void Awake()
    {
        isSelect = false;
        // Widgets are found by child object name, so the prefab's child names must match these
        // strings.
        nameAndLevelLabel = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "Label_Name");
        rankLabel = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "Label_Rank");
        scoreLabel = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "Label_Score");

        rankTypeSprite = SundriesFunc.GetComponentInChildren<UISprite>(gameObject, "Sprite_RankType");
        mySprite = SundriesFunc.GetComponentInChildren<UISprite>(gameObject, "Sprite_Me");
        
        charSprite = SundriesFunc.GetComponentInChildren<UISprite>(gameObject, "Sprite_CharIcon");
        charBGSprite = SundriesFunc.GetComponentInChildren<UISprite>(gameObject, "Sprite_CharBack");

        bgSprite = SundriesFunc.GetComponentInChildren<UISprite>(gameObject, "BG");
    }

    public void Init(LoadRankSlot getLoadRankslot, RankingInfo getRankInfo, int rank)
    {
        loadRankslot = getLoadRankslot;
        rankInfo = getRankInfo;
        // The shown rank is whatever the caller passes, not a value read from rankInfo.
        rankLabel.text = rank.ToString();
        // The rank type is read once here, so a later change in RankUI only shows after Init runs
        // again.
        type = RankUI.Instance.rankType;
        // This must run before Disp, because the "Me" marker and the background both read isMine.
        SetIsMine();
        Disp();
    }

    void SetIsMine()
    {
        isMine = Singleton<PmNetworkManager>.Instance.AccountUnique == rankInfo.m_nAccountUnique;
    }

    void Disp()
    {
        mySprite.enabled = isMine;
        DispSelect();
        DispCommonInfo();
        DispRankTypeInfo();
    }

    void DispSelect()
    {
        // Selection wins over ownership, so a selected own row shows the selected background
        // instead of the "Me" one.
        bgSprite.spriteName = isSelect ? "common_List_comple" : (isMine ? "common_List_Me" : "common_List");
    }

    void DispCommonInfo()
    {
        scoreLabel.text = rankInfo.m_nPoint.ToString();
        nameAndLevelLabel.text = NetworkUtility.CharToString(rankInfo.m_szNickName);
        rankTypeSprite.spriteName = RankUI.Instance.RankTypeSpriteName();        
    }

    void DispRankTypeInfo()
    {
        // Rank types not listed here get no extra per-type display.
        switch (type)
        {
            case eRANK_TYPE.CHARACTER_POINT_TOTAL:
                DispCharanterPointInfo();
                break;
            case eRANK_TYPE.PVP_TAGMATCH:
                DispPvpInfo();
                break;
        }
    }

    void DispPvpInfo()
    {
    }

    void DispCharacterless()
    {
        charSprite.enabled = false;
        charBGSprite.enabled = false;

        Vector3 rankPos = rankLabel.gameObject.transform.localPosition;
        rankPos.x = -178;
        rankLabel.gameObject.transform.localPosition = rankPos;

        Vector3 namePos = nameAndLevelLabel.gameObject.transform.localPosition;
        namePos.x = -178;
        nameAndLevelLabel.gameObject.transform.localPosition = namePos;
    }


    void DispCharanterPointInfo()
    {
    }

    void DispPlayTimeInfo()
    {
    }

    void DispRaidInfo()
    {
    }


    void DispCashChargeInfo()
    {
    }

    void OnClick()
    {
        // A click can only select a row, so deselecting happens only through SetSelect(false).
        if(isSelect)
        {
            return;
        }

        SetSelect(true);
    }

    public void SetSelect(bool getIsSelect)
    {
        // Returning on an unchanged state keeps RankUI from being told twice and skips a needless
        // redraw.
        if(isSelect == getIsSelect)
        {
            return;
        }
        isSelect = getIsSelect;
        if(isSelect)
        {
            // Only a new selection is reported to RankUI. Deselecting just redraws the background.
            RankUI.Instance.SelectRankItem(this);
        }
        DispSelect();
    }

    public long GetAcountUniqueID()
    {
        return rankInfo.m_nAccountUnique;
    }

    public long GetCharacterUnique()
    {
        return 0;
    }



}
