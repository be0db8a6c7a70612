/*
 * Plays the stage intro: co_Open activates the panel, sets the title to the task's CurrentStage,
 * snaps the background and title back to their start points, then runs co_Move to completion.
 * co_Move slides both to positions read from marker children, counts down from COUNT_DOWN_TIME
 * with a scale pulse each second, and slides both back. A caller yielding on co_Open waits for the
 * whole sequence, 4.6 seconds of waits at these timings.
 */
using System.Collections;
using UnityEngine;

public class AltarStageUI : MonoBehaviour
{
    const int COUNT_DOWN_TIME = 3;

    // static
    static AltarStageUI m_Instance = null;
    public static string _MY_NAME = "AltarStageUI";

    // object
    GameObject bgObj;
    UILabel titleLabel;

    UISprite countDownSprite;
    /// <summary>
    /// Scale at Awake, restored before each countdown so the scale pulses of one run don't carry
    /// into the next.
    /// </summary>
    Vector3 countLabelScale;

    Vector3 bgOriPos;
    Vector3 bgPos;
    Vector3 titleOriPos;
    Vector3 titlePos;

    // value
    bool isEnd;

    // instance
    public static bool _IS_INSTANCED { get { return m_Instance != null; } }
    public static AltarStageUI Instance
    {
        get
        {
            if (m_Instance == null)
            {
                if (Singleton<UIMng>.Instance)
                    Singleton<UIMng>.Instance.LoadDeactiveUI(_MY_NAME);
            }
            return m_Instance;
        }
    }

    void Awake()
    {
        m_Instance = this;

        // bg
        bgObj = SundriesFunc.FindChildObject(gameObject, "BG");
        // Start positions are read once from the layout; the targets come from the BGPos and
        // TitleLabelPos marker objects.
        bgOriPos = bgObj.transform.localPosition;
        bgPos = SundriesFunc.FindChildObject(gameObject, "BGPos").transform.localPosition;

        // count down
        countDownSprite = SundriesFunc.GetComponentInChildren<UISprite>(gameObject, "CountDown", false);
        countDownSprite.enabled = false;
        countLabelScale = countDownSprite.transform.localScale;

        // title
        titleLabel = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "TitleLabel", false);
        titleOriPos = titleLabel.transform.localPosition;
        titlePos = SundriesFunc.FindChildObject(gameObject, "TitleLabelPos").transform.localPosition;
    }

    public IEnumerator co_Open()
    {
        SetActive(true);

        Disp();
        // Snaps both back to their start points so every run slides from the same place.
        SetPrevPos();

        isEnd = false;
        yield return StartCoroutine(co_Move());
    }

    void Disp()
    {
        titleLabel.text = string.Format("STAGE {0}", Task<AltarOfDragonTask>.Instance.CurrentStage);
    }

    void SetPrevPos()
    {
        bgObj.transform.localPosition = bgOriPos;
        titleLabel.transform.localPosition = titleOriPos;
    }

    private IEnumerator co_Move()
    {
        TweenPosition.Begin(bgObj, 0.4f, bgPos).method = UITweener.Method.EaseOut;
        // The background leads and the title starts 0.2 s later; both tweens last 0.4 s.
        yield return new WaitForSeconds(0.2f);

        TweenPosition.Begin(titleLabel.gameObject, 0.4f, titlePos).method = UITweener.Method.EaseOut;
        yield return new WaitForSeconds(1.0f);

        // count down
        Transform trans = countDownSprite.transform;
        trans.localScale = countLabelScale;
        // Every number tweens toward 1.2 times the Awake scale; the scale is not reset between
        // numbers.
        Vector3 beginScale = trans.localScale * 1.2f;

        countDownSprite.enabled = true;
        for (int i = 0; i < COUNT_DOWN_TIME; ++i)
        {
            // Counts down through sprites PVP_3, PVP_2 and PVP_1, one per second.
            countDownSprite.spriteName = string.Format("PVP_{0}", COUNT_DOWN_TIME - i);
            TweenScale.Begin(countDownSprite.gameObject, 0.8f, beginScale).method = UITweener.Method.EaseOut;
            yield return new WaitForSeconds(1f);
        }
        countDownSprite.enabled = false;

        // Leaves in reverse order of entry: title first, then background, each in 0.2 s.
        TweenPosition.Begin(titleLabel.gameObject, 0.2f, titleOriPos).method = UITweener.Method.EaseOut;
        
        yield return new WaitForSeconds(0.2f);
        TweenPosition.Begin(bgObj, 0.2f, bgOriPos).method = UITweener.Method.EaseOut;
        yield return new WaitForSeconds(0.2f);
    }

    void SetActive(bool isActive)
    {
        gameObject.SetActiveRecursively(isActive);
    }

    public void Close()
    {
        SetActive(false);
    }
}
