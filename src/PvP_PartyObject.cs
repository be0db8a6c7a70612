/*
 * Shows the card for one PvP party member: class icon, level, nickname, HP slider, death marker
 * and result label. Init clears the ready flag and can shift the card for the right side, and
 * SetActor then binds an actor and enables per-frame updates. Update keeps the HP slider in step
 * with the actor until the actor dies or SetResult ends the match. Either event stops all further
 * updates.
 */
using UnityEngine;

public class PvP_PartyObject : MonoBehaviour
{
    public UISprite SPR_IconBG;
    public GameObject HPName_Root;
    public UISprite SPR_ClassIcon;
    public UILabel LBL_Level;
    public UILabel LBL_NickName;
    public UISlider SLD_HP;

    public GameObject Die;

    public GameObject Char_Result;
    public UILabel LBL_Result;

    DnActor mActor = null;

    /// <summary>
    /// Update does work only while isInit is true and both isDead and isEnd are false.
    /// </summary>
    bool isDead = false;
    bool isInit = false;
    bool isEnd = false;
    bool isWin = false;

    void Awake()
    {
        Die.SetActive(false);
        Char_Result.SetActive(false);
    }

    void Update()
    {
        if (isDead)
            return;

        if (!isInit)
            return;

        if (isEnd)
            return;

        if (mActor != null)
        {
            // For example, HP 250 of MaxHP 1000 gives 0.25; a MaxHP of 0 gives a non-finite value,
            // because float division does not throw.
            SLD_HP.sliderValue = (1f / (float)mActor.State.MaxHP) * (float)mActor.State.HP;
            if (mActor.State.IsDie() == true)
            {
                isDead = true;
                Die.SetActive(true);
                SLD_HP.sliderValue = 0;
            }
        }
    }
    public void Init(bool isRight)
    {
        // Init clears isInit, so SetActor must be called after Init or the card never updates.
        isInit = false;

        if (isRight)
        {
            Vector3 pos = HPName_Root.transform.localPosition;
            // On the right side, the HP and name group moves to x = -60 and keeps its y and z.
            HPName_Root.transform.localPosition = new Vector3(-60, pos.y, pos.z);
        }
    }
    public void SetActor(DnActor kActor)
    {
        // A null actor is ignored, and the previous actor and ready flag stay as they were.
        if (kActor == null)
            return;

        mActor = kActor;
        SPR_ClassIcon.spriteName = DnGameAttribute.ActorType2CircleImageString((DnActorState.ActorType)mActor.State.ClassID);
        LBL_Level.text = mActor.State.Level.ToString();
        LBL_NickName.text = mActor.CharNickName; 
        SLD_HP.sliderValue = 1f;
        
        isInit = true;
    }

    public int GetHP()
    {
        // Returns 0 when no actor is bound or the actor is dead.
        if (mActor != null && mActor.State.IsDie() == false)
        {
            return mActor.State.HP;
        }
        return 0;
    }

    public long GetActorUnique()
    {
        if(mActor != null)
        {
            return mActor.UniqueID;
        }
        return 0;
    }

    public void SetResult(bool bWin)
    {
        // isEnd freezes Update. A loss forces the death marker and an empty slider whatever the
        // actor's real HP is.
        isEnd = true;
        isWin = bWin;
        if(bWin)
        {
            Die.SetActive(false);
            Char_Result.SetActive(true);
            LBL_Result.text = Singleton<UIStringMng>.Instance.GetString(7662);
        }
        else
        {
            Die.SetActive(true);
            Char_Result.SetActive(true);
            LBL_Result.text = Singleton<UIStringMng>.Instance.GetString(7663);
            SLD_HP.sliderValue = 0;
        }
    }

    public bool GetResult()
    {
        return isWin;
    }
}
