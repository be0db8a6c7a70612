/*
 * Fills one ranking row: current rank, movement since the previous ranking, points, nickname, a
 * medal for ranks 1 to 3, and a mark on the player's own entry. Awake caches each child widget by
 * its object name and hides every optional indicator. SetRankingData then turns on only the parts
 * each entry needs, with every widget lookup allowed to be absent.
 */
using UnityEngine;

public class RankingItem : MonoBehaviour
{
	UISprite	mSprItemIcon;
	UISprite	mSprCheckIcon;
	UISprite	mSprOutRankingIcon;
	UISprite	mSprDownIcon;
	UISprite	mSprUpIcon;
	UILabel		mLblName;
	UILabel		mLblRankingInfo;
	UILabel		mLblNewMark;
	UILabel		mLblRanking;
	UILabel		mLblChangeRanking;
	UISprite	mSprRankMarkMe;
	UISprite[]	mSprRankMark	= new UISprite[3];

	public int nRankingTableID
	{
		get;
		set;
	}

	/// <summary>
	/// Reads the rank back from the label text, so it depends on that text being a plain number; a
	/// row whose rank label is disabled returns 0.
	/// </summary>
	public int nRanking{
		get{
			if(mLblRanking.enabled){
				return int.Parse(mLblRanking.text);
			}

			return 0;
		}
	}

	void Awake ()
	{
		Initialize();
	}

	void Initialize()
	{
		mSprItemIcon		= SundriesFunc.GetComponentInChildren<UISprite>(this.gameObject, "Item_Icon", false);
		mSprCheckIcon		= SundriesFunc.GetComponentInChildren<UISprite>(this.gameObject, "Check_Icon", false);
		mSprOutRankingIcon	= SundriesFunc.GetComponentInChildren<UISprite>(this.gameObject, "Outranking_Icon", false);
		mSprDownIcon		= SundriesFunc.GetComponentInChildren<UISprite>(this.gameObject, "icon_down", false);
		mSprUpIcon			= SundriesFunc.GetComponentInChildren<UISprite>(this.gameObject, "icon_up", false);
		mLblName			= SundriesFunc.GetComponentInChildren<UILabel>(this.gameObject, "neme_Text", false);
		mLblRankingInfo		= SundriesFunc.GetComponentInChildren<UILabel>(this.gameObject, "RankPoint_Text", false);
		mLblNewMark			= SundriesFunc.GetComponentInChildren<UILabel>(this.gameObject, "New_text", false);
		mLblRanking			= SundriesFunc.GetComponentInChildren<UILabel>(this.gameObject, "ranking_Text", false);
		mLblChangeRanking	= SundriesFunc.GetComponentInChildren<UILabel>(this.gameObject, "ChangeRank_Text", false);

		// Medals are found as children named "mark1" to "mark3" and are stored at index 0 to 2.
		for(int i = 0; i < 3; i++)
		{
			mSprRankMark[i] = SundriesFunc.GetComponentInChildren<UISprite>(this.gameObject,
                string.Format("mark{0}", i + 1), false);
			if(null != mSprRankMark[i])
				mSprRankMark[i].enabled = false;
		}

		mSprRankMarkMe = SundriesFunc.GetComponentInChildren<UISprite>(this.gameObject, "markMe", false);

		if(null != mSprCheckIcon)
			mSprCheckIcon.enabled = false;
		if(null != mSprDownIcon)
			mSprDownIcon.enabled = false;
		if(null != mSprUpIcon)
			mSprUpIcon.enabled = false;
		if(null != mLblNewMark)
			mLblNewMark.enabled = false;
		if(null != mSprOutRankingIcon)
			mSprOutRankingIcon.enabled = false;
		if(null != mLblChangeRanking)
			mLblChangeRanking.enabled = false;
		if(null != mSprItemIcon)
			mSprItemIcon.enabled = false;
		if(null != mSprRankMarkMe)
			mSprRankMarkMe.enabled = false;
	}

	void Start () {	}
	
	/// <summary>
	/// Resets every indicator first so that state from an earlier call doesn't linger into this
	/// entry.
	/// </summary>
	public void SetRankingData(SearchRankingInfo kSearchRankingInfo, int nRankingTableID)
	{
		EnableSprite(mLblRanking,			true);
		EnableSprite(mSprOutRankingIcon,	false);
		EnableSprite(mSprUpIcon,			false);
		EnableSprite(mSprDownIcon,			false);
		EnableSprite(mLblNewMark,			false);
		EnableSprite(mLblChangeRanking,		false);

		// A current rank of 0 means the entry is out of the ranking, so the out-of-ranking icon
		// replaces the number.
		if(kSearchRankingInfo.m_nCurrentRanking == 0)
		{
			EnableSprite(mLblRanking,		false);
			EnableSprite(mSprOutRankingIcon,	true);
		}
		else if(null != mLblRanking)
		{
			mLblRanking.text = string.Format(Singleton<UIStringMng>.Instance.GetString(5716), kSearchRankingInfo.m_nCurrentRanking);
		}

		// A previous rank of 0 with a current rank counts as a new entry. Otherwise, for example,
		// previous 5 and current 2 give a difference of -3, which shows the up icon and the label
		// "3"; equal ranks show no arrow and no number.
		if(kSearchRankingInfo.m_nPrevRanking == 0)
		{
			if(kSearchRankingInfo.m_nCurrentRanking != 0)
				EnableSprite(mLblNewMark,		true);
		}
		else
		{
			long nDiffPrevCurr = kSearchRankingInfo.m_nCurrentRanking - kSearchRankingInfo.m_nPrevRanking;

			if(nDiffPrevCurr < 0)
			{
				EnableSprite(mSprUpIcon, true);
				nDiffPrevCurr = System.Math.Abs(nDiffPrevCurr);
			}
			else if(0 < nDiffPrevCurr)
			{
				EnableSprite(mSprDownIcon, true);
			}

			if(nDiffPrevCurr != 0)
			{
				if(null != mLblChangeRanking)
				{
					mLblChangeRanking.enabled = true;
					mLblChangeRanking.text = nDiffPrevCurr.ToString();
				}
			}

		}

		if(null != mLblRankingInfo)
		{
			mLblRankingInfo.text = kSearchRankingInfo.m_nCount.ToString();
		}

		if(null != mLblName)
		{
			mLblName.text = NetworkUtility.CharToString(kSearchRankingInfo.m_szNickName);
		}

		for(int i = 0; i < 3; i++)
		{
			EnableSprite(mSprRankMark[i], false);
		}

		EnableSprite(mSprRankMarkMe, false);
		// Ranks 1 to 3 map to medal indexes 0 to 2, for example rank 2 shows "mark2".
		if(0 < kSearchRankingInfo.m_nCurrentRanking)
		{
			if(kSearchRankingInfo.m_nCurrentRanking < 4)
				EnableSprite(mSprRankMark[kSearchRankingInfo.m_nCurrentRanking - 1], true);
			if(kSearchRankingInfo.m_nAccountUnique == Singleton<PmNetworkManager>.Instance.AccountUnique)
				EnableSprite(mSprRankMarkMe, true);
		}


		this.nRankingTableID = nRankingTableID;
	}

	void OnDisable()
	{
	}

	void OnSelectItem(bool bChecked)
	{
	}

	/// <summary>
	/// Takes Behaviour so that both labels and sprites can be toggled, and ignores widgets that
	/// weren't found.
	/// </summary>
	void EnableSprite(Behaviour target, bool bEnabled)
	{
		if(null != target)
			target.enabled = bEnabled;
	}
}
