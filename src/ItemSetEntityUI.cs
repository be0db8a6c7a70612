/*
 * Builds one tier block of the set-bonus list: a piece-count header followed by one label per
 * effect, stacked downward. InitSetNum fills the header and icon. InitEffect must then be called
 * with index 0, 1, 2 and so on, because mHeight only grows and is never reset.
 */
using UnityEngine;

public class ItemSetEntityUI : MonoBehaviour
{
	// 레퍼런스
	UILabel mSetLabel;			// 세트 갯수
	UILabel mEffectLabel;		// 효과

	int nEffectCount;			// 설명 갯수

	float mHeight;

	UISlicedSprite		mImg;

	void Awake()
	{
		mSetLabel = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "SetLabel", false);
		mEffectLabel = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "EffectLabel", false);
		mImg = SundriesFunc.GetComponentInChildren<UISlicedSprite>(gameObject, "BG", false);
	}

	public void InitSetNum(int nSetNum, bool bEnable)
	{
		mSetLabel.text = string.Format("{0}{1}",	nSetNum, Singleton<UIStringMng>.Instance.GetString(7428));
		mSetLabel.color = bEnable ? new Color32(7, 227, 239, 255) : new Color32(144, 145, 147, 255);
        mImg.spriteName = bEnable ? "Set_GroupIcon_02" : "Set_GroupIcon_01";
	}

	public float InitEffect(int nIndex, string sEffect, bool bEnableEffect)
	{
		UILabel pLabel = null;
		if(nIndex == 0)
			pLabel = mEffectLabel;
		else
		{
			GameObject kObj = (GameObject)GameObject.Instantiate(mEffectLabel.gameObject);
			UILabel kLabel = SundriesFunc.GetComponent<UILabel>(kObj);

			kLabel.transform.parent = transform;
			kLabel.transform.localScale = mEffectLabel.transform.localScale;
			kLabel.transform.localPosition = mEffectLabel.transform.localPosition + new Vector3(0, -mHeight, 0);

			pLabel = kLabel;
		}

		pLabel.text = string.Format("- {0}", sEffect);
		if(bEnableEffect)
			pLabel.color = new Color32(53, 255, 131, 255);
		else
			pLabel.color = new Color32(144, 145, 147, 255);

		// Each line adds its rendered height plus a gap of 2. For example, relativeSize 1 and
		// scale 16 give 18 after the first line, so 36 is returned once the fixed 18 is added.
		mHeight += (pLabel.relativeSize.y * pLabel.transform.localScale.y) + 2 ;
		return 18 + mHeight;
	}
}
