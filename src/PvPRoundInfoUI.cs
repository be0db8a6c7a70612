/*
 * Shows the round banner and runs the lead-in before each PvP match. Init marks loading as
 * complete, stores the frame, shows round 1 with a score of "0 : 0" and starts the first lead-in.
 * NextMatch starts the ShowNextMatch coroutine. It turns off all AI, waits, shows and hides the
 * banner, then the preview camera shows the first enemy actor and then the player's first actor.
 * After that it counts down 3-2-1, shows "Fight", enables the player's camera and moves the frame
 * to its next phase. The Instance getter never creates the UI; it only reports when none exists.
 */
using System.Collections;

using UnityEngine;

public class PvPRoundInfoUI : GeneralUI
{
    static PvPRoundInfoUI m_Instance = null;

    public static string _MY_NAME = "PvPRoundInfoUI";

    public static bool _IS_INSTANCED { get { return m_Instance != null; } }

    public GameObject Group_RoundInfo;

    public UISlicedSprite SPR_BGR;

    public UISlicedSprite SPR_BGL;

    public GameObject Panel_Back;
    
    public UILabel LBL_Score;

    public UISprite SPR_1;
    public UISprite SPR_2;
    public UISprite SPR_3;

    public UISprite SPR_CountDown;

    DnPvPFrame pvpframe;

    public static PvPRoundInfoUI Instance
    {
        get
        {
            if (m_Instance == null)
            {
                // Unlike getters that load their UI on demand, this one only logs and returns
                // null, so Awake must have run first.
                Debug.LogError("PvPRoundInfoUI's instance is null !!!");
            }
            return m_Instance;
        }
    }

    protected override void Awake()
    {
        m_Instance = this;
        base.Awake();
    }

    public override void Open()
    {
        base.Open();
    }

	// use Push/Pop
	protected override void Close()
	{
		base.Close();
	}

    void OnBack()
	{
		OnClose();
	}

	public override void StackOpen()
	{
		base.StackOpen();
	}

	public override void OnClose()
	{
		base.OnClose();
	}

    public void Init(DnPvPFrame frame)
    {
        // Because the flag is set before NextMatch(true), the first-match wait loop in
        // ShowNextMatch finds it true unless something clears it in between.
        Task<LoadingTask>.Instance.loadingComplete = true;
        pvpframe = frame;
        SetRoundInfo(1,"0 : 0");
        NextMatch(true);
    }

    public void NextMatch(bool bFirst = false)
    {
        StartCoroutine(ShowNextMatch(bFirst));
    }

    public void SetRoundInfo(int round, string info)
    {
        // All three sprites are hidden first so at most one round marker shows; a round outside 1
        // to 3 shows none and only updates the score.
        SPR_1.enabled = false;
        SPR_2.enabled = false;
        SPR_3.enabled = false;

        if(round == 1)
        {
            SPR_1.enabled = true;
        }
        if(round == 2)
        {
            SPR_2.enabled = true;
        }
        if(round == 3)
        {
            SPR_3.enabled = true;
        }
        LBL_Score.text = info;
    }

    private IEnumerator ShowNextMatch(bool bFirst = false)
    {
        // AI stays off during the whole lead-in, and only the first-match path turns it back on at
        // the end.
        MAAiReceiver.activeAllAI = false;
        SPR_CountDown.enabled = false;

        if (bFirst)
        {
            yield return new WaitForSeconds(1f);
            while (true)
            {
                if (Task<LoadingTask>.Instance.loadingComplete)
                    break;
                yield return null;
            }
        }
        else
        {
            yield return new WaitForSeconds(3);
        }
        Panel_Back.SetActive(true);
        Group_RoundInfo.SetActive(true);
        yield return null;
        Vector3 scale = SPR_BGR.transform.localScale;
        TweenScale TS_BG = TweenScale.Begin(SPR_CountDown.gameObject, 0.8f, new Vector3(scale.x, 0, 1));
        TS_BG.to = new Vector3(scale.x, scale.y, 1);

        yield return new WaitForSeconds(2f);
        scale = SPR_BGR.transform.localScale;
        TS_BG = TweenScale.Begin(SPR_CountDown.gameObject, 0.8f, new Vector3(scale.x, scale.y, 1));
        TS_BG.to = new Vector3(scale.x, 0, 1);
        yield return new WaitForSeconds(0.8f);

        Panel_Back.SetActive(false);
        Group_RoundInfo.SetActive(false);

        // Each actor is shown for 4 seconds; Random.Range with int bounds excludes the maximum, so
        // the action is "PvP_Idle1" or "PvP_Idle2".
        DnPvPPreviewCamera cam = DnCamera.SetActive<DnPvPPreviewCamera>(DnCamera.ActiveCameraEffect.MovePosition, 1f);
        // Only index 0 of each actor list is used, so both lists must be non-empty or this throws.
        Task<PvPTask>.Instance.listEnemyActors[0].gameObject.SetActive(true);
        cam.targetActor = Task<PvPTask>.Instance.listEnemyActors[0];
        cam.targetActor.CmdAction(string.Format("PvP_Idle{0}", Random.Range(1, 3)), 0, 2f, 0f, true);
        yield return new WaitForSeconds(4);

        Task<PvPTask>.Instance.listMyActors[0].gameObject.SetActive(true);
        cam.targetActor = Task<PvPTask>.Instance.listMyActors[0];
        cam.targetActor.CmdAction(string.Format("PvP_Idle{0}", Random.Range(1, 3)), 0, 2f, 0f, true);
        yield return new WaitForSeconds(4);

        SPR_CountDown.enabled = true;
        // count-- is a post-decrement, so the sprites go PVP_3, PVP_2, PVP_1; after PVP_1, count
        // is 0 and the loop stops, about 3 seconds in all. Each tick tweens the sprite from its
        // pixel-perfect size to double over 0.4 seconds.
        int count = 3;
        while (true)
        {
            Singleton<EtSoundMng>.Instance.PlaySound2D(Singleton<DnGameAttribute>.Instance.pvpCountDown, 1f, 1f, 0f, false);
            SPR_CountDown.spriteName = string.Format("PVP_{0}",count--);
            SPR_CountDown.MakePixelPerfect();
            scale = SPR_CountDown.transform.localScale;
            TweenScale TS_CountDown = TweenScale.Begin(SPR_CountDown.gameObject, 0.4f, scale);
            TS_CountDown.to = new Vector3(scale.x *2, scale.y * 2, 1);

            yield return new WaitForSeconds(1.0f);
            if (count<= 0)
                break;
        }
        Singleton<EtSoundMng>.Instance.PlaySound2D(Singleton<DnGameAttribute>.Instance.pvpFight, 1f, 1f, 0f, false);

        SPR_CountDown.spriteName = "PVP_Fight";
        SPR_CountDown.MakePixelPerfect();
        yield return new WaitForSeconds(0.5f);
        SPR_CountDown.enabled = false;

        yield return new WaitForSeconds(0.5f);

		// The player's camera is enabled only if the first own actor has one.
		DnPlayerCamera pcam = Task<PvPTask>.Instance.listMyActors[0].GetComponent<DnPlayerCamera>();
        if (pcam != null)
        {
            pcam.enabled = true;
        }

        // The first match moves the frame to Preview and turns AI back on; later matches move it
        // to NextMatch.
        if(bFirst)
        {
            pvpframe.SetPhase(DnPvPFrame.PvPPhase.Preview);
            MAAiReceiver.activeAllAI = true;
        }
        else
            pvpframe.SetPhase(DnPvPFrame.PvPPhase.NextMatch);
    }
};
