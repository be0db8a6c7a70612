/*
 * Shows a popup with an icon and a formatted amount for a wealth type, plays a scale animation and
 * a particle effect, and queues further requests while it or the gacha result screen is active.
 * Instance asks UIMng to load the UI deactivated, and Awake registers the instance and caches
 * child components. On close it broadcasts the stored callback message, then shows the next queued
 * entry, or hides itself and lets the gacha result UI open its own queue.
 */
using System.Collections.Generic;
using UnityEngine;

public class WealthGetMessageBoxUI : MonoBehaviour
{
    private static WealthGetMessageBoxUI m_Instance;

    private GameObject mgoEffect;
    private TweenScale mtsOpenAni;
    private UILabel    amount;
    private UISprite   icon;

    /// <summary>
    /// First-in, first-out list of requests that arrived while busy; OpenQueue always takes index
    /// 0.
    /// </summary>
    private List<QueueInfo> listQueue = new List<QueueInfo>();
    private string onOkCallback = string.Empty;

    private struct QueueInfo
    {
        public WealthType eType;
        public long value;
        public string callBack;
        public QueueInfo(WealthType wealthType, long nValue, string strCallback)
        {
            eType = wealthType;
            value = nValue;
            callBack = strCallback;
        }
    }

    public static string _MY_NAME = "WealthGetMessageBoxUI";
    public static bool _IS_INSTANCED
    {
        get { return (m_Instance != null); }
    }
    public static WealthGetMessageBoxUI Instance
    {
        get
        {
            if (m_Instance == null && Singleton<UIMng>.Instance != null)
            {
                // Relies on Awake of the loaded object to set m_Instance; null is returned if
                // nothing assigned it.
                Singleton<UIMng>.Instance.LoadDeactiveUI(_MY_NAME);
            }

            return m_Instance;
        }
    }
    #region MONO_FUNC
    void Awake()
    {
        m_Instance = this;

        amount = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "Value", false);
        icon = SundriesFunc.GetComponentInChildren<UISprite>(gameObject, "Icon", false);
        mtsOpenAni = SundriesFunc.GetComponent<TweenScale>(gameObject);

        mgoEffect = Singleton<EtResMng>.Instance.Load<GameObject>("Particle@/Common/village_select_pc/village_select_pc_effect03_prefab", false);		
    }
    #endregion
    public bool HasQueue()
    {
        return listQueue.Count > 0 ? true : false;
    }

    /// <summary>
    /// Precondition: the queue is non-empty, otherwise listQueue[0] throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public void OpenQueue()
    {
        QueueInfo info = listQueue[0];
        listQueue.RemoveAt(0);

        // ignoreQueue lets the still-active popup be reused, though an active gacha result UI
        // still sends the entry back to the queue.
        OpenUI(info.eType, info.value, true, info.callBack);
    }

    public void OpenUI(WealthType eType, long value, bool ignoreQueue = false, string strCallback = null)
    {
        // Zero or negative amounts are dropped, not queued.
        if (0 >= value)
            return;

        if ((!ignoreQueue && gameObject.active) || (null != GachaStoreResultUI.Instance && GachaStoreResultUI.Instance.gameObject.active))
        {
            QueueInfo info = new QueueInfo(eType, value, strCallback);
            listQueue.Add(info);
        }
        else
        {
            gameObject.SetActiveRecursively(true);

            SundriesFunc.ChangeSpriteIcon(icon, DnGameAttribute.GetWealthTypeIconName(eType), 0f, true);

            // For example, 1234567 becomes "1,234,567".
            amount.text = string.Format("{0:#,0}", value);

            if (null != mtsOpenAni)
            {
                mtsOpenAni.Reset();
                mtsOpenAni.Play(true);
            }

            PlayEffect();

            onOkCallback = strCallback;
        }
    }

    void OnClose()
    {
        if(!string.IsNullOrEmpty(onOkCallback))
        {
            EtMessenger.Broadcast(onOkCallback, MessengerMode.DONT_REQUIRE_LISTENER);
        }
        // Cleared before OpenQueue so the callback that OpenUI stores for the next entry is not
        // wiped.
        onOkCallback = string.Empty;

        if (listQueue.Count > 0)
            OpenQueue();
        else
        {
            gameObject.SetActiveRecursively(false);

            if(null != GachaStoreResultUI.Instance && GachaStoreResultUI.Instance.HasQueue())
            {
                GachaStoreResultUI.Instance.OpenQueue();
            }
        }
    }

    void PlayEffect()
    {
        GameObject pobj = SundriesFunc.Instantiate(mgoEffect);
        if (null == pobj)
        {
            return;
        }

        SundriesFunc.ChangeLayer(pobj, "gui", null);

        UIPanel backPanel = SundriesFunc.GetComponentInChildren<UIPanel>(gameObject, "Panel_Back", false);

        pobj.transform.parent = transform;
        // Places the effect at Panel_Back's local position with z reduced by 1.
        pobj.transform.localPosition = new Vector3(
            backPanel.transform.localPosition.x,
            backPanel.transform.localPosition.y,
            backPanel.transform.localPosition.z - 1);
    }
}
