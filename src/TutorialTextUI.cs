/*
 * Lazily loaded text popup with an optional blackout backing and an optional timed close. Open
 * stores the text, the timer and a close callback. Update counts down and calls Close, and Close
 * hides the object and calls that callback.
 */
using UnityEngine;

public class TutorialTextUI : MonoBehaviour
{
    public delegate void OnCloseHandler();

    private static TutorialTextUI m_Instance = null;
    public static string _MY_NAME = "TutorialTextUI";
    public static bool _IS_INSTANCED { get { return m_Instance != null; } }
    public static TutorialTextUI Instance
    {
        get
        {
            if (m_Instance == null && Singleton<UIMng>.Instance != null)
                Singleton<UIMng>.Instance.LoadDeactiveUI(_MY_NAME);

            return m_Instance;
        }
    }

    void Awake()
    {
        m_Instance = this;
        labelDesc = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "Description", false);
        back = SundriesFunc.GetComponentInChildren<UISprite>(gameObject, "Back", false);
    }

    float duration = 0.0f;
    float showDelta = 0.0f;
    protected UILabel labelDesc;
    protected UISprite back;

    private event OnCloseHandler onClose;

    public void Open(string description, bool useBalckOut, float duration, OnCloseHandler handle)
    {
        DnGUITools.SetActive(gameObject, true);

        DnGUITools.SetActive(back.gameObject, useBalckOut);

        labelDesc.text = description;
        // A duration of exactly 0 turns off the auto-close in Update. A negative duration closes
        // on the first Update.
        this.duration = duration;
        this.showDelta = duration;

        // Replaces any earlier handler without calling it.
        onClose = handle;
    }

    public void Close()
    {      
        // Cleared before the call so a second Close does not call it again.
        OnCloseHandler handler = onClose;
        onClose = null;

        DnGUITools.SetActive(gameObject, false);

        if (handler != null)
        {
            handler();
        }
    }

    void Update()
    {
        // showDelta counts down from duration by the frame time, so 3 seconds at 60 fps closes
        // after about 180 frames.
        if (duration == 0)
            return;


        showDelta -= Time.deltaTime;
        if (showDelta <= 0)
        {
            Close();
        }
    }
}
