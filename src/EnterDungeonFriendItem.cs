/*
 * Drives one friend entry in the dungeon-entry character list. SetInfo stores the account data and
 * sets the first checkbox and mark state, and Update then re-checks party and relay membership
 * every frame, so the marks, checkbox availability and party cooldown timer follow PartyTask. The
 * representative character's level, job and icon are filled in once, by whichever of SetInfo or
 * Update first sees completeCharInfo set. Clicks are forwarded to the child checkbox, OnSelectItem
 * shows selection marks and broadcasts the configured event, and SetActor, Clear and SetSelect
 * manage a displayed actor moved onto the gui layer.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnterDungeonFriendItem : MonoBehaviour
{
    #region UI
    private UILabel     mUserNickName;
    private UILabel     mlblRepCharLevel;
    private UILabel     mlblRepCharJob;
    private GameObject  mCheckMark;
    private GameObject  mCheckMarkR;
    private UISprite    mClassIcon;
    private UISprite    m_sprBack_Selected;
    private GameObject  mCharNumObj;
    private UILabel     mCharNumLabel;
    #endregion

    //  유입 속성
    //
    private UICheckbox  mchkboxmark;
    /// <summary>
    /// Set once the representative character has been applied; after that neither SetInfo nor
    /// Update fill it in again, even if accountInfo is replaced.
    /// </summary>
    private bool        completeChildInfo = false;

    /// <summary>
    /// Stays null until SetInfo or an outside assignment sets it; Start and Update do nothing while
    /// it is null.
    /// </summary>
    public SocialTask.AccountInfo accountInfo = null;   //  SetInfo 로 전달된 저장해야할 자료 

    /// <summary>
    /// Stays 0 until RefreshRepresentCharacterInfo reads a character, so membership checks and
    /// Clear compare against 0 before that.
    /// </summary>
    private long mnRepresentCharacterUniqueID;          //  캐릭터 정보를 가져와야함. 

    public long RepresentCharacterUniqueID { 
        get { return mnRepresentCharacterUniqueID; } 
    }

    /// <summary>
    /// Set only in Update: a party member gives PartyCheck true and RelayCheck false, a relay
    /// member gives both true, and anyone else gives both false.
    /// </summary>
    private bool mActiveParty = false;
    public bool PartyCheck{ get { return mActiveParty; } }

    private bool mActiveRelay = false;
    public bool RelayCheck{ get { return mActiveRelay; } } 

    private GameObject  mFriendTime;
    private UILabel     mFriendTimeLabel;

    /// <summary>
    /// Looks up child widgets by name and hides the check marks, friend timer, character number and
    /// selection highlight, so nothing shows before SetInfo or Update decides what to show.
    /// </summary>
    void Awake()
    {
        mUserNickName = SundriesFunc.GetComponentInChildren<UILabel>(this.gameObject, "Name");
        mlblRepCharLevel = SundriesFunc.GetComponentInChildren<UILabel>(this.gameObject, "Level");
        mlblRepCharJob = SundriesFunc.GetComponentInChildren<UILabel>(this.gameObject, "Job");
        mCheckMark = SundriesFunc.FindChildObject(this.gameObject, "CheckMark");
        mCheckMarkR  = SundriesFunc.FindChildObject(this.gameObject, "CheckMarkR");
        mCheckMark.gameObject.SetActiveRecursively( false );
        mCheckMarkR.gameObject.SetActiveRecursively( false );

        mClassIcon = SundriesFunc.GetComponentInChildren<UISprite>(this.gameObject, "ClassIcon");
        mchkboxmark = SundriesFunc.GetComponentInChildren<UICheckbox>(this.gameObject, "Checkbox");

        mFriendTime = SundriesFunc.FindChildObject(this.gameObject, "FriendTime");
        mFriendTimeLabel = SundriesFunc.GetComponentInChildren<UILabel>(mFriendTime, "Time");
        mFriendTime.SetActiveRecursively(false);

        mCharNumObj = SundriesFunc.FindChildObject(this.gameObject, "CharNum");
        mCharNumLabel = SundriesFunc.GetComponentInChildren<UILabel>(mCharNumObj, "CharNumLabel");
        mCharNumObj.SetActiveRecursively(false);
        m_sprBack_Selected = SundriesFunc.GetComponentInChildren<UISprite>(this.gameObject, "Back_Selected");
        m_sprBack_Selected.gameObject.SetActive(false);
    }

    // Use this for initialization
    void Start()
    {
        // Applied only if accountInfo was set before Start runs, for example by SetInfo right
        // after instantiation; the account ID goes to OnUpdateOnOffCheck when that component is
        // present.
        if (accountInfo != null)
        {
            mUserNickName.text = accountInfo.nickName;
            OnUpdateOnOffCheck onTargetCheck = SundriesFunc.GetComponent<OnUpdateOnOffCheck>(this.gameObject);
            if (null != onTargetCheck)
            {
                onTargetCheck.AccountUnique = accountInfo.accountUniqueID;
            }
        }
    }
    
    /// <summary>
    /// A party member gets the checkbox plus CheckMark, a relay member gets the checkbox plus
    /// CheckMarkR, and anyone else gets the checkbox only while the list type chosen by IsPartyType
    /// is not full. Once the representative character has been applied, later calls only replace
    /// accountInfo and return.
    /// </summary>
    public void SetInfo(SocialTask.AccountInfo info, SocialTask.CharacterInfo subCharInfo = null)
    {
        accountInfo = info;

        if (completeChildInfo == true)
            return;

        if( info.completeCharInfo == true )
        {
            RefreshRepresentCharacterInfo();
            completeChildInfo = true;
        }

        // Membership is tested against the representative character's ID, which is still 0 if
        // character info was not complete yet; the call with false feeds the CheckMarkR branch.
        bool bIsPartyMember = Task<PartyTask>.Instance.IsPartyMember(info.accountUniqueID, RepresentCharacterUniqueID);
        bool bIsRelayMember = Task<PartyTask>.Instance.IsPartyMember(info.accountUniqueID, RepresentCharacterUniqueID, false);
        bool bFull = Task<PartyTask>.Instance.IsPartyFull();
        bool kbFullR = Task<PartyTask>.Instance.IsRelayFull();
        
        if( bIsPartyMember == true )
        {            
            DnGUITools.SetActive(mchkboxmark.gameObject, true);
			DnGUITools.SetActive(mCheckMark, true );
			DnGUITools.SetActive(mCheckMarkR, false );
		}

        else if( bIsRelayMember == true )
        {
            DnGUITools.SetActive(mchkboxmark.gameObject, true );
            DnGUITools.SetActive(mCheckMark, false);
            DnGUITools.SetActive(mCheckMarkR, true);
        }
        else
        {
        
            if( DungeonCharacterSelectUI.Instance.IsPartyType() == true )
            {
                DnGUITools.SetActive(mchkboxmark.gameObject, !bFull);
            }
            else
            {
                DnGUITools.SetActive(mchkboxmark.gameObject, !kbFullR );
            }

            DnGUITools.SetActive(mCheckMark, false);
            DnGUITools.SetActive(mCheckMarkR, false );
        }
        
        // Unchecks the checkbox whatever membership was found, so a re-listed entry never starts
        // selected.
        mchkboxmark.InitCheck(false);

        // Hidden here; Update shows it again while a party cooldown is running.
        mFriendTime.SetActiveRecursively(false);
        
        //  캐릭터 넘버
        // 
        if (info.accountUniqueID == Singleton<PmNetworkManager>.Instance.AccountUnique)
        {
            if (subCharInfo != null)
            {
                mCharNumObj.SetActiveRecursively(true);
                int charIndex = Task<PlayerTask>.Instance.GetCharIndex(subCharInfo.characterUniqueID);
                mCharNumLabel.text = charIndex.ToString();
            }
        }
        
    }

    public void SetCheckBoxMark(bool check)
    {
        mchkboxmark.isChecked = check;
    }
    
    /// <summary>
    /// Repeats SetInfo's membership check every frame so the entry follows party changes made
    /// elsewhere, then fills in the representative character once, as soon as completeCharInfo
    /// turns true.
    /// </summary>
    void Update()
    {
        if (accountInfo == null)
            return;
        
        bool bIsPartyMember = Task<PartyTask>.Instance.IsPartyMember(accountInfo.accountUniqueID, RepresentCharacterUniqueID);
        bool bIsRelayMember = Task<PartyTask>.Instance.IsPartyMember(accountInfo.accountUniqueID, RepresentCharacterUniqueID, false);
        bool bFull = Task<PartyTask>.Instance.IsPartyFull();
        bool kbFullR = Task<PartyTask>.Instance.IsRelayFull();
        
        if (bIsPartyMember == true)
        {            
            DnGUITools.SetActive(mchkboxmark.gameObject, true);
			DnGUITools.SetActive(mCheckMark, true );
			DnGUITools.SetActive(mCheckMarkR, false );

            // The flags are rewritten only on a change of state, so PartyCheck and RelayCheck keep
            // the latest membership.
            if (!mActiveParty)
            {
                mActiveParty = true;
                mActiveRelay = false;
            }
		}
        else if (bIsRelayMember == true)
        {            
            DnGUITools.SetActive(mchkboxmark.gameObject, true );
            DnGUITools.SetActive(mCheckMark, false);
            DnGUITools.SetActive(mCheckMarkR, true);

            if (!mActiveRelay)
            {
                mActiveParty = true;
                mActiveRelay = true;
            }
        }
        else
        {                
            if( DungeonCharacterSelectUI.Instance.IsPartyType() == true )
            {

                // In the party list opened from Following, other accounts show a cooldown instead
                // of having their checkbox set here. The timer hides once NowDiffSeconds reaches
                // partyTime or when partyTime is 0; otherwise it counts down.
                if (DungeonCharacterSelectUI.Instance.m_eOpenSocialType == SocialTask.SocialType.Following &&
                    accountInfo.accountUniqueID != Singleton<PmNetworkManager>.Instance.AccountUnique)
                {
                    if (Singleton<PmNetworkManager>.Instance.NowDiffSeconds() >= accountInfo.partyTime || accountInfo.partyTime == 0)
                    { 
                        mTimeCondition = true;
                        mFriendTime.SetActiveRecursively(false);
                    }
                    else
                    {
                        mTimeCondition = false;
                        mFriendTime.SetActiveRecursively(true);
                        // For example, partyTime 5000 and NowDiffSeconds 1400 give 3600 seconds,
                        // shown as 01:00:00.
                        int diffSec = accountInfo.partyTime - Singleton<PmNetworkManager>.Instance.NowDiffSeconds();

                        System.TimeSpan timeCalc = new System.TimeSpan(0, 0, diffSec);
                        
                        mFriendTimeLabel.text = string.Format("{0:00}:{1:00}:{2:00}", timeCalc.Hours, timeCalc.Minutes, timeCalc.Seconds);
                    }
                }
                else
                {
                    // Outside that case, the checkbox depends only on whether the party is full.
                    DnGUITools.SetActive(mchkboxmark.gameObject, !bFull);
                }
                
            }
            else
            {
                DnGUITools.SetActive(mchkboxmark.gameObject, !kbFullR );
            }

            DnGUITools.SetActive(mCheckMark, false);
            DnGUITools.SetActive(mCheckMarkR, false );

            // Leaving both memberships clears both flags.
            if (mActiveParty || mActiveRelay)
            {
                mActiveParty = false;
                mActiveRelay = false;
            }
        }

        if (completeChildInfo == true)
            return;

        if( accountInfo.completeCharInfo == true )
        {
            RefreshRepresentCharacterInfo();
            completeChildInfo = true;
        }
    }

    /// <summary>
    /// Takes the character at currentCharacterIndex as representative, records its unique ID and
    /// writes the level text, job text and class icon. It returns early on an empty character list
    /// or a negative index, and it expects the index to be inside the list.
    /// </summary>
    private void RefreshRepresentCharacterInfo()
    {
        if(0 >= accountInfo.listCharInfo.Count )
            return;

        if (0 > accountInfo.currentCharacterIndex)
            return;
        
        SocialTask.CharacterInfo kCharacterInfo = null;

        kCharacterInfo = accountInfo.listCharInfo[accountInfo.currentCharacterIndex];
            
        mnRepresentCharacterUniqueID = kCharacterInfo.characterUniqueID;

        if (kCharacterInfo == null)
        {
            Debug.LogWarning("Failed!! kCharacterInfo == null!!");
            return;
        }

        if (null != mlblRepCharLevel)
        {
            // For example, level 35 shows as "Lv. 35".
            mlblRepCharLevel.text = string.Format("Lv. {0}", kCharacterInfo.level);
        }

        if (null != mlblRepCharJob)
        {
            // classID is cast to ActorType, which drives both the job name and the icon sprite.
            mlblRepCharJob.text = DnGameAttribute.ActorType2String((DnActorState.ActorType)kCharacterInfo.classID);            
            SundriesFunc.ChangeSpriteIcon(mClassIcon, DnGameAttribute.ActorType2ImageString((DnActorState.ActorType)kCharacterInfo.classID));
        }

        OnUpdateOnOffCheck onTargetCheck = SundriesFunc.GetComponent<OnUpdateOnOffCheck>(this.gameObject);
        // CharacterUnique is set only when Start has not already assigned an account ID, so the
        // account ID takes precedence.
        if (null != onTargetCheck && onTargetCheck.AccountUnique == 0)
        {
            onTargetCheck.CharacterUnique = kCharacterInfo.characterUniqueID;
        }
    }
    
    /// <summary>
    /// Message names for EtMessenger; an empty select string turns off the broadcast.
    /// </summary>
    public string onSelectItemEventString = string.Empty;
    public string onUnselectItemEventString = string.Empty;
    /// <summary>
    /// Ignored while the tutorial flag is set. The highlight follows bCheck, the party list uses
    /// CheckMark and the other list uses CheckMarkR, and only a selection with accountInfo set
    /// broadcasts onSelectItemEventString with this item. DONT_REQUIRE_LISTENER lets the broadcast
    /// go out with no subscriber.
    /// </summary>
    void OnSelectItem(bool bCheck)
    {
        if (Task<TutorialTask>.Instance.tutorialFlag == true)
            return;

        m_sprBack_Selected.gameObject.SetActive(bCheck);

        if (DungeonCharacterSelectUI.Instance.IsPartyType() == true)
        {
            if (bCheck == true)
            {
                mCheckMark.SetActiveRecursively( true );
			    mCheckMarkR.SetActiveRecursively( false );
            }
            else
            {
                mCheckMark.SetActiveRecursively( false );
			    mCheckMarkR.SetActiveRecursively( false );
            }
        }
        else
        {
            if( bCheck == true )
            {
                mCheckMark.SetActiveRecursively( false );
			    mCheckMarkR.SetActiveRecursively( true );
            }
            else
            {
                mCheckMark.SetActiveRecursively( false );
			    mCheckMarkR.SetActiveRecursively( false );
            }
        }

        if (accountInfo != null)
        {
            if (bCheck)
            {
                if (false == string.IsNullOrEmpty(onSelectItemEventString))
                {
                    EtMessenger<EnterDungeonFriendItem>.Broadcast(onSelectItemEventString, this,
                                                                  MessengerMode.DONT_REQUIRE_LISTENER);
                }
            }
        }
    }

    /// <summary>
    /// After the scale tween, refits the box collider to the widgets with
    /// NGUITools.AddWidgetCollider, then restores the center z the collider had before the refit.
    /// </summary>
    void OnCardScaleFinished(UITweener uitween)
    {
        BoxCollider comp = SundriesFunc.GetComponent<BoxCollider>(gameObject);

        float originalZ = comp.center.z;
        comp = NGUITools.AddWidgetCollider(gameObject);
        comp.center = new Vector3(comp.center.x, comp.center.y, originalZ);
    }

    /// <summary>
    /// Clicks are ignored until the account's character info is complete and while this entry is
    /// already highlighted. Otherwise the click is passed to the checkbox object as its own
    /// OnClick, so the checkbox does the toggling.
    /// </summary>
    void OnClick()
    {
        if (accountInfo.completeCharInfo == false)
            return;

        if (m_sprBack_Selected.gameObject.activeSelf == true)
            return;

        mchkboxmark.gameObject.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
    }

    //  액터 관리
    //
    private DnActor                             mActor;
    private Vector3 oriPos;
    private Vector3 oriScale;
    private int oriLayer;

    /// <summary>
    /// A null actor is logged and ignored, leaving any previous actor in place; otherwise the actor
    /// is kept and moved to the gui layer.
    /// </summary>
    public void SetActor(DnActor kActor)
    {
        if (kActor == null)
        {
            Debug.LogError("PvPCharItem's kActor is null !!!");
            return;
        }
        mActor = kActor;
        SundriesFunc.ChangeLayer(this.mActor.gameObject, "gui");
    }

    /// <summary>
    /// Only moves the actor back to the player layer; its position and scale are left as they are.
    /// </summary>
    public void ReturnActorPos()
    {
        if (mActor)
        {
            SundriesFunc.ChangeLayer(this.mActor.gameObject, "player");
        }
    }

    /// <summary>
    /// If the representative character is one of the player's own characters, the actor is kept and
    /// returned to the player layer. Otherwise it is destroyed and released. In both cases the
    /// checkbox is unchecked and the highlight hidden.
    /// </summary>
    public void Clear()
    {
        bool bDestroyActor = true;
        List<DnActorBaseNet> listCharacters = Task<PlayerTask>.Instance.listCharacters;
        for (int i = 0; i < listCharacters.Count; ++i)
        {
            if (listCharacters[i].CharacterUnique == mnRepresentCharacterUniqueID)
            {
                bDestroyActor = false;
                ReturnActorPos();
                break;
            }
        }

        if (bDestroyActor)
        {
            // The local actor is never destroyed, only released.
            if (mActor != null && mActor != DnActor.s_LocalActor)
            {
                GameObject.Destroy(this.mActor.gameObject);
            }
            mActor = null;
        }

        mchkboxmark.isChecked = false;
        m_sprBack_Selected.gameObject.SetActive(false);
    }

    public DnActor Actor
    {
        get { return mActor; }
    }

    /// <summary>
    /// Deselecting also runs Clear, which can destroy the actor.
    /// </summary>
    public void SetSelect(bool getIsSelect)
    {
        m_sprBack_Selected.gameObject.SetActive(getIsSelect);

        if (!getIsSelect)
        {
            Clear();
        }
    }

    private bool mTimeCondition = true;
}
