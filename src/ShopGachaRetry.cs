/*
 * Drives a single popup that offers another gacha draw at a discount. Instance lazily asks UIMng
 * to load the inactive UI when no object has registered itself in Awake yet. Open computes and
 * shows the discounted price and titles, OnOK hands that price and the draw count to the shop's
 * gacha, and a retry flag is kept for other code to set and read.
 */
using System;
using UnityEngine;

public class ShopGachaRetry : MonoBehaviour
{
    private static ShopGachaRetry m_Instance;

    private UILabel mCost;

    private UILabel mDisCount;

    private UILabel mTitle;

    private GameObject mCost2;

    private UILabel mCost2Label;

    private bool mRetryCache;

    private int mNeedCash;

    private byte mCount;

    public static string _MY_NAME = "ShopGachaRetry";

    public static bool _IS_INSTANCED
    {
        get
        {
            return ShopGachaRetry.m_Instance != null;
        }
    }

    public static ShopGachaRetry Instance
    {
        get
        {
            if (ShopGachaRetry.m_Instance == null && Singleton<UIMng>.Instance != null)
            {
                Singleton<UIMng>.Instance.LoadDeactiveUI(ShopGachaRetry._MY_NAME);
            }
            return ShopGachaRetry.m_Instance;
        }
    }

    private void Awake()
    {
        ShopGachaRetry.m_Instance = this;
        this.mCost = SundriesFunc.GetComponentInChildren<UILabel>(base.gameObject, "Cost", false);
        this.mDisCount = SundriesFunc.GetComponentInChildren<UILabel>(base.gameObject, "DisCount", false);
        this.mTitle = SundriesFunc.GetComponentInChildren<UILabel>(base.gameObject, "Title", false);
        this.mCost2 = SundriesFunc.FindChildObject(base.gameObject, "Cost2");
        this.mCost2Label = SundriesFunc.GetComponentInChildren<UILabel>(this.mCost2, "Label", false);
    }

    public void Open(DnResItemGacha responseResult)
    {
        // A second Open while the popup is visible is ignored, so price and count stay as first
        // set.
        if (DnGUITools.IsActive(base.gameObject))
        {
            return;
        }
        DnGUITools.SetActive(base.gameObject, true);
        this.mCount = responseResult.m_nCount;
        this.mNeedCash = Task<GachaTask>.Instance.needCash;
        // The secondary cost label shows the undiscounted price, set before mNeedCash is
        // overwritten.
        this.mCost2Label.text = this.mNeedCash.ToString();
        // GACHA_CASH_DC_RATE is in parts per ten thousand: 1000 cash at rate 2000 takes off 200
        // and leaves 800. Math.Max keeps the price at or above zero.
        this.mNeedCash = Math.Max(0, this.mNeedCash - (int)((float)this.mNeedCash / 10000f * (float)GameModifire.GACHA_CASH_DC_RATE));
        this.mCost.text = this.mNeedCash.ToString();
        // The label is marked changed so relativeSize reflects the new text before its width is
        // measured.
        this.mCost.MarkAsChanged();
        float costWidth = this.mCost.relativeSize.x * this.mCost.transform.localScale.x;
        // Moves the original price right after the discounted one, at the cost label's scaled
        // width.
        this.mCost2.transform.localPosition = new Vector3(costWidth, this.mCost2.transform.localPosition.y, this.mCost2.transform.localPosition.z);
        // The same rate as a whole percent, so 2000 becomes 20.
        int discountPercent = GameModifire.GACHA_CASH_DC_RATE / 100;
        string titleFormat = Singleton<UIStringMng>.Instance.GetString(7553);
        this.mTitle.text = string.Format(titleFormat, discountPercent);
        string discountFormat = Singleton<UIStringMng>.Instance.GetString(7554);
        this.mDisCount.text = string.Format(discountFormat, discountPercent);
    }

    public void Close()
    {
        DnGUITools.SetActive(base.gameObject, false);
    }

    public void OnClose()
    {
        // Closing by the user clears the retry flag; plain Close leaves it as it is.
        this.SetRetryCache(false);
        this.Close();
    }

    private void OnOK()
    {
        ShopGacha shopGacha = ShopUI.Instance.GetShopGacha();
        if (shopGacha != null)
        {
            shopGacha.TryLottery(this.mNeedCash, 0, this.mCount);
        }
    }

    public void SetRetryCache(bool retryCache)
    {
        this.mRetryCache = retryCache;
    }

    public bool IsRetryCache()
    {
        return this.mRetryCache;
    }
}
