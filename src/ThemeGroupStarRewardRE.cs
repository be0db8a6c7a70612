/*
 * Star-reward progress strip for a theme. Three bars split the clear-rank count at the theme's
 * star limits, and a child ThemeGroupStarRewardInfoRE shows the reward to claim. Init hides the
 * strip for elite themes, fills the bars, picks a starting reward index and opens the child.
 * RefrashDisp only redraws the child. The bar labels are set one frame later by a coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DataTable;
using Util.TimeUtil;

// 던전 진행 UI 내 테마별 별개수에 따른 보상 정보를 나타내는 UI
public class ThemeGroupStarRewardRE : MonoBehaviour
{ 
    public const int MAX_REWARD_CNT = 3;

    Progress[] progressArr;
    UILabel curCntLabel;
    ThemeGroupStarRewardInfoRE rewardInfo;
        
    THtheme thTheme;
    int m_nRewardIndex = 1;

    void Awake()
    {
        progressArr = new Progress[MAX_REWARD_CNT];
        GameObject effectPrefab = Singleton<EtResMng>.Instance.Load<GameObject>("Particle@/Actor/dungeon/dungeon_ui_particle/dungeon_ui_particle_01_02_prefab", false );

        for (int i = 0; i < MAX_REWARD_CNT; ++i)
        {
            // The children must be named Progress01 to Progress03.
            GameObject pObject = SundriesFunc.FindChildObject(this.gameObject, string.Format("{0}{1}", "Progress0", (i + 1)));
            progressArr[i] = new Progress(pObject);
        }

        rewardInfo = SundriesFunc.GetComponentInChildren<ThemeGroupStarRewardInfoRE>(this.gameObject, "ThemeGroupStarRewardInfoRE", false );
    }

    public void Init( THtheme getThTheme)
    {
        bool eliteTheme = null != getThTheme && Task<DungeonTask>.Instance.IsEliteDungeon(getThTheme.TableID);
        
        // The strip is hidden for elite themes and shown otherwise, including when the row is
        // null.
        SetActive(false == eliteTheme);

        if (eliteTheme)  return;

        if (null == getThTheme)
        {
            Debug.LogWarning("THtheme is Null!!");
            return;
        }

        thTheme = getThTheme;

        int nPlayersClearRankCount = Task<DungeonTask>.Instance.GetThemeGroupClearRankCount(thTheme.TableID);

        // The bars cover 0 to limit1-1, limit1+1 to limit2-1, and limit2+1 to limit3. With limits
        // 10 and 20 and a count of 15, the first bar is full and the second is at (15-11)/(19-11)
        // = 0.5.
        progressArr[0].Init(0, thTheme._LimitedStarItem1 - 1, nPlayersClearRankCount);
        progressArr[1].Init(thTheme._LimitedStarItem1 + 1, thTheme._LimitedStarItem2 - 1, nPlayersClearRankCount);
        progressArr[2].Init(thTheme._LimitedStarItem2 + 1, thTheme._LimitedStarItem3, nPlayersClearRankCount);

        // The labels are only filled when the object is active, because a coroutine cannot start
        // on an inactive object.
        if (this.gameObject.active) StartCoroutine(co_CurentTextSet());

        // Each test passes if the count lies in that bar's range or that reward is untaken. Since
        // && binds tighter than ||, an untaken reward 1 always gives index 1. With limits 10, 20
        // and 30, a count of 15, reward 1 taken and reward 2 untaken, the index is 2.
        if (0 <= nPlayersClearRankCount && nPlayersClearRankCount <= thTheme._LimitedStarItem1 - 1 || !Task<DungeonTask>.Instance.IsGetThemeRankReward(thTheme.TableID, 1))    // 1번째 보상 미획득
        {
            m_nRewardIndex = 1;
        }
        else if (thTheme._LimitedStarItem1 + 1 <= nPlayersClearRankCount && nPlayersClearRankCount <= thTheme._LimitedStarItem2 - 1 || !Task<DungeonTask>.Instance.IsGetThemeRankReward(thTheme.TableID, (int)2))   // 2번째 보상 미획득
        {
            m_nRewardIndex = 2;
        }
        else if (thTheme._LimitedStarItem2 + 1 <= nPlayersClearRankCount && nPlayersClearRankCount <= thTheme._LimitedStarItem3 - 1 || !Task<DungeonTask>.Instance.IsGetThemeRankReward(thTheme.TableID, (int)3))    // 3번째 보상 미획득
        {
            m_nRewardIndex = 3;
        }
        else   // 모든 보상 획득함
        {
            // 기본값으로 3을 넘겨준다.
            m_nRewardIndex = 3;
        }

        OnRewardInfoOpen(m_nRewardIndex);
    }

    IEnumerator co_CurentTextSet()
    {
        yield return new WaitForEndOfFrame();

        for (int i = 0; i < MAX_REWARD_CNT; ++i)
        {
            progressArr[i].CurCountLabelSet();
        }
    }

    void OnRewardInfoOpen(int nRewardIndex )
    {
        rewardInfo.Open(thTheme, nRewardIndex ); 
    }

    void SetActive(bool isActive)
    {
        gameObject.SetActive(isActive);
    }

    public void RefrashDisp( THtheme getThTheme )
    {
        thTheme = getThTheme;
        // Only the child reward view is redrawn; the bar values stay as Init set them.
        rewardInfo.UpdateTheme( );
    }

    /// <summary>
    /// One slider and its count label, covering the min to max range of the clear-rank count.
    /// </summary>
    public class Progress
    {
        string strCountFormat = "{0}/{1}";

        int min;
        int max;
        int curCount;

        UISlider slider;
        UILabel curCountLabel;
        UISprite foreground;

        public Progress(GameObject obj)
        {
            slider = obj.GetComponent<UISlider>();
            curCountLabel = SundriesFunc.GetComponentInChildren<UILabel>(obj, "CurCntLabel" , false );
            foreground = SundriesFunc.GetComponentInChildren<UISprite>(obj, "Foreground", false);

            curCountLabel.enabled = false;
        }

        public void Init(int getMin, int getMax, int getCurCount)
        {
            min = getMin;
            max = getMax;
            curCount = getCurCount;

            Disp();
        }

        private void Disp()
        {
            // At or above max the bar is full. Below max, the fill is the share of the range; for
            // example, min 11, max 19 and count 15 give 0.5.
            if (curCount >= max)
            {
                slider.sliderValue = 1.0f;
            }
            else
            {
                slider.sliderValue = (float)(curCount - min) / (float)(max - min);
            }
        }

        /// <summary>
        /// 밖에서 호출해 준다.
        /// </summary>
        public void CurCountLabelSet()
        {  
            // The label shows "count/max" only strictly inside the range. For example, 15 with max
            // 19 shows "15/19", while 11 or 19 hides the label.
            if(min < curCount && curCount < max )
            {
                curCountLabel.enabled = true;
                curCountLabel.text = string.Format(strCountFormat, curCount, max );
            }
            else
            {
                curCountLabel.enabled = false;
            }
        }
    }
}
