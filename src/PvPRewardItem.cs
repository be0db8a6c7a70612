/*
 * Fills one PvP ranking-result row with its cash reward and its rank range. When the minimum and
 * maximum rank are equal, one rank is shown (1 and 1 give "1" plus string 7661). Otherwise only
 * the maximum is shown after a tilde (4 to 10 gives "~10" plus the same string).
 */
using UnityEngine;

public class PvPRewardItem : MonoBehaviour
{
    public void SetReward(THpvprankingresult item)
    {
        UILabel point = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "Label_Point", false);
        UILabel rank = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "Label_Rank", false);

        point.text = string.Format("{0}", item._RankingResultCash);

        if (item._RankingMin == item._RankingMax)
        {
            rank.text = string.Format("{0}{1}", item._RankingMin, Singleton<UIStringMng>.Instance.GetString(7661));
        }
        else
        {
            rank.text = string.Format("~{0}{1}", item._RankingMax, Singleton<UIStringMng>.Instance.GetString(7661));
        }
    }
};
