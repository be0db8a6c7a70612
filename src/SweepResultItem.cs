/*
 * One row of the sweep result popup. SetInfo fills the battle label, exp and gold. AddItem adds
 * mini item icons, and UpdateItemPosition lays them out five per line while resizing the
 * background and collider to fit. ShowItems starts a timed reveal that fades each item in with a
 * sound, and returns the total reveal time so the caller can wait for it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SweepResultItem : MonoBehaviour
{
    private const int MAXCOUNT_PER_LINE = 5;		// 한 열에 들어갈 수 있는 최대 갯수
    private const int ITEM_SIZE = 100;				// 아이템 

    private const float SHOWTIME_PER_ITEM = 0.2f;	// 하나의 아이템들이 나오는데 걸리는 시간

    public GameObject m_objItemGroup;
    public UILabel m_lblBatteName;

    public UISprite SPR_Exp;
    public UILabel m_lblAddExp;

    public UISprite SPR_Gold;
    public UILabel m_lblAddGold;
    public UILabel m_lblEventGold;

    public UISprite m_sprBackground;
    public BoxCollider m_Collider;

    public AudioClip audioClip;

    List<GameObject> mList = new List<GameObject>();

    private bool m_bColliderInit = false;
    private float m_fOriginColliderY;
    private float m_fOriginColliderZ;

    public void SetInfo(int nIndex, int nAddExp, int nAddGold, int nAddEventGold)
    {
        gameObject.name = string.Format("SweepResultItem_{0}", nIndex);

        // Passing -1 for both exp and gold marks a special row. It shows a fixed label, hides
        // every reward widget and tints the background blue.
        if (nAddExp == -1 && nAddGold == -1)
        {
            m_lblBatteName.text = Singleton<UIStringMng>.Instance.GetString(12166);
            SPR_Exp.enabled = false;
            m_lblAddExp.enabled = false;
            SPR_Gold.enabled = false;
            m_lblAddGold.enabled = false;
            m_lblEventGold.enabled = false;
            m_sprBackground.color = Color.blue;
        }
        else
        {
            // Normal rows append the index to the battle label, so index 2 gives "<label> : 2".
            // Gold gets thousands separators, so 12345 shows as 12,345.
            m_lblBatteName.text = Singleton<UIStringMng>.Instance.GetString(11186) + " : " + nIndex.ToString();
            SPR_Exp.enabled = true;
            m_lblAddExp.enabled = true;
            SPR_Gold.enabled = true;
            m_lblAddGold.enabled = true;
            m_lblEventGold.enabled = true;

            m_lblAddExp.text = string.Format("+{0}", nAddExp);
            m_lblAddGold.text = string.Format("{0:#,0}", nAddGold);

            // Event gold is shown only when it is positive.
            if (nAddEventGold > 0)
            {
                m_lblEventGold.enabled = true;
                m_lblEventGold.text = string.Format("(+{0:#,0})", nAddEventGold);
            }
            else
            {
                m_lblEventGold.enabled = false;
            }
        }
    }

    public void AddItem(DnItem kItem)
    {
        List<DnItem> kItemList = new List<DnItem>();
        kItemList.Add(kItem);
        AddItem(kItemList);
    }

    public void AddItem(List<DnItem> itemList)
    {
        DnGUITools.SetActive(gameObject, true);

        GameObject SimpleObj = null;

        foreach (DnItem item in itemList)
        {
            SimpleObj = MonoSingleton<UIManager>.instance.AddChildCommonUI(CommonUIList.ItemObject_Mini, m_objItemGroup.transform);
            // A missing icon or item skips the entry. An icon that SetDnItem leaves inactive is
            // not listed, so it is never positioned or revealed.
            if (!SimpleObj || !item)
                continue;

            ItemObject_Mini simpleBox = SimpleObj.GetComponent<ItemObject_Mini>();
            simpleBox.SetDnItem(item, true);

            if (simpleBox.gameObject.activeSelf == true)
            {
                SimpleObj.AddComponent<UIDragPanelContents>();

                mList.Add(SimpleObj);
            }
        }

        UpdateItemPosition();
    }

    public void UpdateItemPosition()
    {
        for (int i = 0; i < mList.Count; i++)
        {
            // Slot i goes to column i % 5 and row i / 5, 100 units apart, so i = 7 lands at (200,
            // -100).
            mList[i].transform.localPosition = new Vector3(i % MAXCOUNT_PER_LINE * ITEM_SIZE, -(i / MAXCOUNT_PER_LINE * ITEM_SIZE), 0.0f);
            // Uses the same tween as DisplayItems, here over 0.01 s from 0.1 to 0, so items stay
            // faded until they are revealed.
            TweenAlphaAllChild.Begin(mList[i].gameObject, 0.01f, 0.1f, 0f);
        }

        Vector2 vecSpriteSize = m_sprBackground.gameObject.transform.localScale;
        // Line count is max(n - 1, 0) / 5 + 1, so 0 to 5 items give one line and 6 give two. The
        // background height is 83 plus 100 per line.
        int nTotalLineCount = Mathf.Max(mList.Count - 1, 0) / MAXCOUNT_PER_LINE + 1;
        m_sprBackground.gameObject.transform.localScale = new Vector2(vecSpriteSize.x, 83 + ITEM_SIZE * nTotalLineCount);

        // The original collider height and depth are captured only on the first call, so later
        // calls size from them instead of compounding.
        if (!m_bColliderInit)
        {
            m_fOriginColliderY = m_Collider.size.y;
            m_fOriginColliderZ = m_Collider.center.z;
            m_bColliderInit = true;
        }
        float fOriginY = m_fOriginColliderY;
        // Each extra line adds 100 to the height, and the centre sits at minus half the height so
        // the top edge stays at y = 0. For example, an original height of 150 with two lines gives
        // height 250 and centre y -125.
        float fChangeSizeY = fOriginY + (ITEM_SIZE * (nTotalLineCount - 1));
        m_Collider.center = new Vector3(m_Collider.center.x, -(fChangeSizeY * 0.5f), m_fOriginColliderZ - 9f);
        m_Collider.size = new Vector3(m_Collider.size.x, fChangeSizeY, 1.0f);
    }

    public float ShowItems()
    {
        StartCoroutine(DisplayItems());

        // The returned time matches the coroutine's wait: 0.2 s times the listed item count.
        return SHOWTIME_PER_ITEM * mList.Count;
    }

    IEnumerator DisplayItems()
    {
        int nIndex = 0;
        while (nIndex < mList.Count)
        {
            // Each item fades from 0 to 1 over 0.3 s with ease-in and plays the clip once before
            // the next wait.
            TweenAlphaAllChild tweenAlpha = TweenAlphaAllChild.Begin(mList[nIndex].gameObject, 0.3f, 0f, 1f);
            tweenAlpha.method = UITweener.Method.EaseIn;

            Singleton<EtSoundMng>.Instance.PlaySound2D(audioClip, 0.3f, 1f, 0f, false);

            nIndex++;
            yield return new WaitForSeconds(SHOWTIME_PER_ITEM);
        }
    }

    public void OnClose()
    {
        DnGUITools.SetActive(gameObject, false);
    }

    void ClearList()
    {
        if (mList.Count == 0)
        {
            return;
        }

        for (int i = 0; i < mList.Count; i++)
            DestroyImmediate(mList[i]);

        mList.Clear();
    }
}
