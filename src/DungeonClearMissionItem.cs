/*
 * Animates one mission row on a dungeon-clear screen. SetMission fills the label and stores the
 * completion rate, and BeginDisplay starts the phase sequence. Update then fills the slider over
 * about one second. A fully complete mission next lights a check on the parent
 * DungeonClearMissionRoot; any other mission goes straight to the final state.
 */
using System;
using UnityEngine;

public class DungeonClearMissionItem : MonoBehaviour {
    private DnMission curMission;
    private UILabel labelName;
    private UISlider mSlider;
    private float achievementRate;
    private GameObject m_objEffect;

    private DungeonClearMissionRoot m_MissionRoot;

    public bool IsFinishAni
    {
        get;
        set;
    }
    
    public enum Phase
    {
        None,
        Progress,
        Star,
        Finish,
    }

    public Phase phase
    {
        get;
        private set;
    }



    private void Awake()
    {
        mSlider    = SundriesFunc.GetComponent<UISlider>( gameObject);
        labelName  = SundriesFunc.GetComponentInChildren<UILabel>( gameObject, "Name",    false);

        IsFinishAni = false;
        phase = Phase.None;

        // Expects the DungeonClearMissionRoot three levels up the hierarchy.
        m_MissionRoot = SundriesFunc.GetComponent<DungeonClearMissionRoot>(transform.parent.parent.parent.gameObject);
    }


    private void Start()
    {

    }

    public void SetMission(DnMission mission)
    {
        curMission = mission;        

        // Completed and timed missions show only the title; others add the current and target
        // counts, for example "Title 2/5".
        if (curMission.IsComplete)
        {
            labelName.text = string.Format("{0}", curMission.TitleText);
        }
        else if (curMission.IsTargetTimeMission)
        {
            labelName.text = string.Format("{0}", curMission.TitleText);
        }
        else
        {
            labelName.text = string.Format("{0} {1}/{2}", curMission.TitleText, curMission.mnCurrValue, curMission.Condition.m_nTargetCount);
        } 

        mSlider.sliderValue = 0;
        achievementRate = 0;
        IsFinishAni = false;

        // 진행 상황을 위해 미리 갯수를 가져온다.
        achievementRate = curMission.GetCompleteProgress();
        
        phase = Phase.None;
    }
    
    public void BeginDisplay()
    {
        // Only starts from None, so repeated calls do nothing until SetMission resets the phase.
        if (phase != Phase.None ) return;
        ChangePhase(Phase.Progress);
    }

    /// <summary>
    /// changedPhase makes Update skip the time increment on the frame of the change, so the new
    /// phase starts with phaseDelta exactly 0.
    /// </summary>
    private void ChangePhase(Phase p)
    {
        phase = p;
        phaseDelta = 0;
        changedPhase = true;
    }

    private bool changedPhase = false;

    private float phaseDelta = 0f;

    private void Update()
    {        
        if (IsFinishAni)
               return;

        switch( phase )
        {
            case Phase.None:            
                return;

            case Phase.Progress:
                // phaseDelta runs from 0 to 1 over about a second, and the factor
                // GetVelocityFactor gives for the clamped time scales achievementRate.
                mSlider.sliderValue = SundriesFunc.GetVelocityFactor(Mathf.Clamp01(phaseDelta)) * achievementRate;
                if ( phaseDelta >= 1.0f )
                {
                    mSlider.sliderValue = achievementRate;
                    // Only a rate of exactly 1 earns the check.
                    if (mSlider.sliderValue == 1.0f)
                    {
                        ChangePhase(Phase.Star);
                    }
                    else
                    {
                        ChangePhase(Phase.Finish);
                    }
                }
                break;
            
            case Phase.Star:
                // True only on the first Star frame, because ChangePhase zeroed phaseDelta and the
                // increment was skipped, so the check is shown once.
                if ( phaseDelta == 0f )
                {
                    m_MissionRoot.ShowMissionCheck();
                }
                // Holds the Star phase for 0.3 seconds before finishing.
                if (phaseDelta >= 0.3f)
                {
                    ChangePhase(Phase.Finish);                    
                }
                break;

            case Phase.Finish:
                SetFinish();
                break;
        }

        if ( changedPhase )
        {
            changedPhase = false;            
        }
        else
        {
            phaseDelta += Time.deltaTime;
        }
    }

	/// <summary>
	/// Jumps to the end value and stops further Update work. Callers can also use it to skip the
	/// animation.
	/// </summary>
	public void SetFinish ()
	{
		mSlider.sliderValue = achievementRate;
        IsFinishAni = true;
        phase = Phase.Finish;
	}
}
