/*
 * Drives the character-select lobby overlay: it places a main info bar, sub info bars and touch
 * areas over each owned character, plays showcase motions, and handles switching and deleting
 * characters. Update calls ResetInfo once on the first frame, then runs PosUpdate every frame to
 * map each actor's world position onto the UI camera. Tapping a touch area either sends a change
 * request for another character or, for the current one, queues motions, advances the page
 * indicator and opens the delete button. Deletion goes through a confirmation box, a delete
 * request, then ResCharDelete, which re-sorts the survivors by level and selects the highest.
 */
using UnityEngine;
using System.Collections.Generic;

public class LobbyCharInfo : MonoBehaviour {

    private static LobbyCharInfo m_Instance;
    public static string _MY_NAME = "LobbyCharInfo";

    private UILabel mCountLabel = null;
    private UISprite mCountBG = null;
    private Transform mInfoBar = null;
    /// <summary>
    /// One touch area per character slot, found by the child names CharTouch0 to CharTouch4.
    /// </summary>
    private Transform[] mCharTouch = new Transform[5];

    /// <summary>
    /// Sub bars are one fewer than touch areas because the current character uses mInfoBar instead.
    /// </summary>
    private Transform[] mSubInfoBar = new Transform[4];
    private UILabel[] mSubInfoLabel = new UILabel[4];
    private UILabel[] mSubCountLabel = new UILabel[4];

    /// <summary>
    /// Makes Update run ResetInfo once, on the first frame after creation.
    /// </summary>
    private bool mFirst = true;

    public static bool _IS_INSTANCED
    {
        get {return m_Instance != null;}
    }

    /// <summary>
    /// If no instance exists yet, asks UIMng to load this UI by _MY_NAME; that object's Awake sets
    /// m_Instance. Returns null when UIMng is absent or loading did not create it.
    /// </summary>
    public static LobbyCharInfo Instance
    {
        get
        {
            if( m_Instance == null)
            {
                if( Singleton<UIMng>.Instance != null)
                {
                    Singleton<UIMng>.Instance.LoadDeactiveUI( _MY_NAME );
                }
            }
            return m_Instance;
        }
    }

    void Awake()
    {
        m_Instance = this;

        // Caches the UI parts, hides every touch area and sub bar until ResetInfo shows them, and
        // builds one page marker per main animation.
        mInfoBar = SundriesFunc.FindChildObject(gameObject, "_InfoBar").transform;
        mCountLabel = SundriesFunc.GetComponentInChildren<UILabel>(mInfoBar.gameObject, "CountLabel");
        mCountBG = SundriesFunc.GetComponentInChildren<UISprite>(mInfoBar.gameObject, "CharIcon");

        for( int i = 0; i < mCharTouch.Length; ++i )
        { 
            mCharTouch[i] = SundriesFunc.GetComponentInChildren<Transform>(gameObject, "CharTouch" + i);
            mCharTouch[i].gameObject.SetActiveRecursively(false);
        }
        for( int i = 0; i < mSubInfoBar.Length; ++i )
        {
            mSubInfoBar[i] = SundriesFunc.GetComponentInChildren<Transform>(gameObject, "_SubInfoBar" + i);
            mSubInfoLabel[i] = SundriesFunc.GetComponentInChildren<UILabel>(mSubInfoBar[i].gameObject, "SubClassLabel");
            mSubCountLabel[i] = SundriesFunc.GetComponentInChildren<UILabel>(mSubInfoBar[i].gameObject, "SubCountLabel");

            mSubInfoBar[i].gameObject.SetActiveRecursively(false);
            mSubInfoLabel[i].gameObject.SetActiveRecursively(false);
            mSubCountLabel[i].gameObject.SetActiveRecursively(false);
        }

        m_AniPageParent = SundriesFunc.FindChildObject(gameObject, "Page");
        m_AniPageSpriteObj = SundriesFunc.FindChildObject(m_AniPageParent, "PageSprite");

        if( pageSpObjList.Count < strMAIN_ANIMATIONS.Length)
        {
            AddPageList( strMAIN_ANIMATIONS.Length);
        }
        SetPagePos( strMAIN_ANIMATIONS.Length);
        // The page argument is 1-based, so motion index 0 highlights the first marker.
        SetPage( strMAIN_ANIMATIONS.Length, m_nCurrentMotionIndex + 1);

        m_btnDeleteBtn = SundriesFunc.GetComponentInChildren<UIImageButton>(gameObject, "DeleteBtn");
        m_btnDeleteBtn.gameObject.SetActive(false);
        m_objOpenDeleteBtn = SundriesFunc.FindChildObject(gameObject, "OpenDeleteBtn");
        // The stored origin is the base for the 40-unit slide offsets in OnOpenDeleteBtn.
        m_vecOpenDeleteBtnOriginPos = m_objOpenDeleteBtn.transform.localPosition;
    }

    void OnDestroy()
    {
        if( m_Instance == this )
        {
            m_Instance = null;
        }
    }

    void Update()
    {
        if (mFirst)
        {
            ResetInfo();
            mFirst = false;
        }

        PosUpdate();

        // Hides the page indicator once the local actor is back in a Stand action after a showcase
        // motion.
        if (DnActor.s_LocalActor != null && DnActor.s_LocalActor.Action.GetCurrentAction().Contains("Stand") && m_AniPageParent.active)
            m_AniPageParent.SetActiveRecursively(false);
    }

    void OnEnable()
    {
        // Paired with OnDisable so the ResetLocalCharInfoUI message only triggers ResetInfo while
        // this component is enabled.
        EtMessenger.AddListener("ResetLocalCharInfoUI", ResetInfo);
    }

    void OnDisable()
    {
        EtMessenger.RemoveListener("ResetLocalCharInfoUI", ResetInfo);
    }

    /// <summary>
    /// Hides everything, then shows one sub bar for each character except one and a touch area for
    /// each character. For example, 3 characters show 2 sub bars and 3 touch areas. The current
    /// character gets rotation enabled and, unless it is on the gui layer, a 1.2 scale; all others
    /// return to scale 1.
    /// </summary>
    public void ResetInfo()
    {
        List<DnActorBaseNet> listCharacters = Task<PlayerTask>.Instance.listCharacters;

    	for( int i = 0; i < mCharTouch.Length; ++i )
        { 
            mCharTouch[i].gameObject.SetActiveRecursively(false);
        }
        for( int i = 0; i < mSubInfoBar.Length; ++i )
        {
            mSubInfoBar[i].gameObject.SetActiveRecursively(false);
            mSubInfoLabel[i].gameObject.SetActiveRecursively(false);
            mSubCountLabel[i].gameObject.SetActiveRecursively(false);
        }
        for( int i = 0; i < listCharacters.Count - 1; i++ )
        {
            mSubInfoBar[i].gameObject.SetActiveRecursively(true);
            mSubInfoLabel[i].gameObject.SetActiveRecursively(true);
            mSubCountLabel[i].gameObject.SetActiveRecursively(true);
        }

        for (int i = 0; i < listCharacters.Count; ++i)
        {
            if( mCharTouch[i] == null )
                continue;

            mCharTouch[i].gameObject.SetActiveRecursively(true);

            DnActor actor = CSmartList<DnActor>.FindFromUniqueID(listCharacters[i].CharacterUnique);
            if( actor == null )
                continue;

            // The current character is decided by PlayerTask's CurrentCharacterUnique, not by
            // DnActor.s_LocalActor.
            bool bActorLocalActor = Task<PlayerTask>.Instance.CurrentCharacterUnique == listCharacters[i].CharacterUnique;

            // Rotate
            LobbyCharRotate charRotate = SundriesFunc.GetComponentInChildren<LobbyCharRotate>(mCharTouch[i].gameObject, "LobbyCharRotate");
            if( charRotate != null )
                charRotate.enabled = bActorLocalActor;

            // 스케일 변경
            if( bActorLocalActor )
            {
                if( actor.gameObject.layer != LayerMask.NameToLayer("gui") )
                {
                    actor.trans.localScale = new Vector3( 1.2f, 1.2f, 1.2f );
                }
            }
            else
            {
                actor.trans.localScale = Vector3.one;
            }

            // 액터회전
            if( actor.gameObject.layer != LayerMask.NameToLayer("gui") )
            {
                // Setting forward can move the transform, so the position is saved here and
                // restored after the turn.
                Vector3 vOriginPostion = actor.trans.position;

                Vector3 vCursor = Camera.main.transform.position - actor.trans.position;
                // Zeroing y keeps the turn horizontal, so the actor faces the camera without
                // tilting.
                vCursor.y = 0f;
                actor.transform.forward = vCursor.normalized;

                actor.trans.position = vOriginPostion;
            }
        }
    }

    /// <summary>
    /// Every frame, pins each touch area to its actor and raises the bars above the actors in UI
    /// space. The local actor's bar sits 1.55 units up and shows its 1-based list position. Other
    /// actors fill the sub bars in list order, 1.05 units up, with level and position. With four
    /// characters and the local one at list index 1, sub bars 0, 1 and 2 show characters 1, 3 and
    /// 4.
    /// </summary>
    private void PosUpdate()
    {
        if( DnActor.s_LocalActor == null )
            return;

        int subActorBarIndex = 0;
        List<DnActorBaseNet> listCharacters = Task<PlayerTask>.Instance.listCharacters;

        for (int i = 0; i < listCharacters.Count; ++i)
        {
            DnActor actor = CSmartList<DnActor>.FindFromUniqueID(listCharacters[i].CharacterUnique);
            Transform actorTransform = actor.trans;

            if (mCharTouch[i] != null)
            {
                mCharTouch[i].position = GetUIPos(actorTransform.position);
            }

            if (listCharacters[i].CharacterUnique == DnActor.s_LocalActor.UniqueID)
            {
                Vector3 pos = DnActor.s_LocalActor.trans.position;
                pos += DnActor.s_LocalActor.trans.up * 1.55f;

                mInfoBar.transform.position = GetUIPos(pos);

                mCountLabel.text = (i + 1).ToString();
            }
            else
            {
                Vector3 pos = actorTransform.position;
                pos += actorTransform.up * 1.05f;

                mSubInfoBar[subActorBarIndex].transform.position = GetUIPos(pos);

                mSubInfoLabel[subActorBarIndex].text = string.Format("Lv.{0}", actor.State.Level);
                mSubCountLabel[subActorBarIndex].text = (i + 1).ToString();

                // Advances only for non-local characters, so the sub bars stay contiguous and skip
                // the local one.
                ++subActorBarIndex;
            }
        }
    }

    /// <summary>
    /// Projects a world point through the main camera to screen space, then back out through the UI
    /// camera. Z is flattened to 0 so the UI element stays on the UI plane.
    /// </summary>
    private Vector3 GetUIPos(Vector3 vPos)
    {
        Vector3 screenPoint = Camera.main.WorldToScreenPoint(vPos);
        Vector3 pos = Singleton<UIMng>.Instance.UICamera.ScreenToWorldPoint(screenPoint);

        return new Vector3(pos.x, pos.y, 0f);
    }

    // 캐릭터 삭제
    void OnCharDelete()
    {
		// Logs the PvP tag-match IDs and the owned character IDs before deciding which
		// confirmation to show.
		for (int i = 0; i < Task<PvPTask>.Instance.playerTagMatchCharacterUniqueIDs.Length; i++) {
			Debug.Log("PvPTask.Instance.playerTagMatchCharacterUniqueIDs["+i+"] = " + Task<PvPTask>.Instance.playerTagMatchCharacterUniqueIDs[i]);
		}
		Debug.Log("--------");
		for (int i = 0; i < Task<PlayerTask>.Instance.listCharacters.Count; i++) {
			Debug.Log("PlayerTask.Instance.listCharacters["+i+"] = " + Task<PlayerTask>.Instance.listCharacters[i].CharacterUnique);
		}

		// Counts how many PvP tag-match slots hold one of this player's characters. A character
		// listed in several slots counts once per slot.
		int registeredCount = 0;
		for (int i = 0; i < Task<PvPTask>.Instance.playerTagMatchCharacterUniqueIDs.Length; i++) {
			for (int j = 0; j < Task<PlayerTask>.Instance.listCharacters.Count; j++) {
				if( Task<PvPTask>.Instance.playerTagMatchCharacterUniqueIDs[i] == Task<PlayerTask>.Instance.listCharacters[j].CharacterUnique) {
					++registeredCount;
				}
			}
		}


		// 삭제할 캐릭터가 PvP에 등록된 것일 경우 설정 팝업창 출력
		if(registeredCount == 1)
		{
			// The alternate confirmation text is used only when exactly one registered character
			// exists and it is the one being deleted. Both boxes route to OnCharDeleteCallBack.
			for (int i=0; i<Task<PvPTask>.Instance.playerTagMatchCharacterUniqueIDs.Length; ++i)
			{
				if( DnActor.s_LocalActor.UniqueID == Task<PvPTask>.Instance.playerTagMatchCharacterUniqueIDs[i] )
				{
					MessageBoxUI.Show( Singleton<UIStringMng>.Instance.GetString( 6913 ), Singleton<UIStringMng>.Instance.GetString( 9015 ), MessageBoxUI.MessageBoxType.OK_CANCEL, OnCharDeleteCallBack, null );
					return;
				}
			}
		}

		MessageBoxUI.Show( Singleton<UIStringMng>.Instance.GetString( 6913 ), Singleton<UIStringMng>.Instance.GetString( 6914 ), MessageBoxUI.MessageBoxType.OK_CANCEL, OnCharDeleteCallBack, null );
    }

    void OnCharDeleteCallBack(MessageBoxUI.MessageBoxReturnType eReturnType, object objParam)
    {
        if( eReturnType == MessageBoxUI.MessageBoxReturnType.OK )
        {
            DnReqCharDelete kParam = new DnReqCharDelete();
            // The deletion target is always the current local actor, not the touched slot.
            kParam.m_nCharacterUnique = DnActor.s_LocalActor.UniqueID;
            Singleton<PmNetworkManager>.Instance.SendWebPacketChar( DnProtocol.eSubCommand_Char.DELETE, kParam);
        }
    }

    /// <summary>
    /// Handles the delete result. It clears the deleted ID from every PvP tag-match slot by setting
    /// it to 0, then destroys the actor and removes it from PlayerTask. If any characters remain,
    /// it places them by descending level on the PlayerPosition01 to PlayerPosition05 markers and
    /// selects the top one.
    /// </summary>
    public void ResCharDelete(long nCharUniqueID)
    {
		for (int i = 0; i < Task<PvPTask>.Instance.playerTagMatchCharacterUniqueIDs.Length; i++) {
			if (nCharUniqueID == Task<PvPTask>.Instance.playerTagMatchCharacterUniqueIDs[i]) {
				Task<PvPTask>.Instance.playerTagMatchCharacterUniqueIDs[i] = 0; 
			}
		}

        // 캐릭터 Frame에서 삭제한 캐릭터 제거
        DnActor actor = CSmartList<DnActor>.FindFromUniqueID( nCharUniqueID );
        DestroyImmediate( actor.gameObject );

        Task<PlayerTask>.Instance.DeleteCharacterUnique( nCharUniqueID );
        // Clearing the local actor makes PosUpdate and OnChangeCharacter return early until a new
        // local actor is set below.
        DnActor.s_LocalActor = null;

        // With no characters left there is nothing to arrange or select.
        if( Task<PlayerTask>.Instance.CreateCharacterCount == 0 )
            return;
        
        // 삭제 후 남은 캐릭터 SmartList
        List<DnActor> charList = new List<DnActor>( Task<PlayerTask>.Instance.listCharacters.Count );
        foreach( DnActorBaseNet actorNet in Task<PlayerTask>.Instance.listCharacters )
        {
            DnActor act = CSmartList<DnActor>.FindFromUniqueID( actorNet.CharacterUnique );
            // Characters whose actor cannot be found are skipped, so charList may be shorter than
            // listCharacters.
            if( act != null )
                charList.Add( act );
        }

        // 캐릭터 Sort(Lv)
        charList.Sort( SortActorByLevel );
        

        // 캐릭터 위치 다시설정
        List<Vector3> posList = new List<Vector3>(Task<PlayerTask>.Instance.CreateCharacterCount);

        DnEventObject eventObj = Singleton<DnStaticWorld>.Instance.eventMng.GetEventObject( DnEventObject.EventType.ObjectPosition, "PlayerPosition01" );
        posList.Add( eventObj.offset );
        eventObj = Singleton<DnStaticWorld>.Instance.eventMng.GetEventObject( DnEventObject.EventType.ObjectPosition, "PlayerPosition02" );
        posList.Add( eventObj.offset );
        eventObj = Singleton<DnStaticWorld>.Instance.eventMng.GetEventObject( DnEventObject.EventType.ObjectPosition, "PlayerPosition03" );
        posList.Add( eventObj.offset );
        eventObj = Singleton<DnStaticWorld>.Instance.eventMng.GetEventObject( DnEventObject.EventType.ObjectPosition, "PlayerPosition04" );
        posList.Add( eventObj.offset );
        eventObj = Singleton<DnStaticWorld>.Instance.eventMng.GetEventObject( DnEventObject.EventType.ObjectPosition, "PlayerPosition05" );
        posList.Add( eventObj.offset );

        // Position slot i goes to the i-th highest level, so the strongest character lands on
        // PlayerPosition01.
        for (int i = 0; i < charList.Count; ++i)
        {
            charList[i].transform.localPosition = posList[i];
        }

        // 삭제가 끝나서 최상단에 있는 캐릭터 선택 갱신
        Task<PlayerTask>.Instance.ChangeLocalActor( charList[0] );
        ChangeCharacter( charList[0].UniqueID );
        
    }

    // 캐릭터 변경
    void OnChangeCharacter(GameObject kObj)
    {
        if( DnActor.s_LocalActor == null )
            return;
        
        // 버튼 이름에 숫자는 현재 캐릭터리스트에서 고유번호와 같다.
        string charNum = kObj.name.Substring(9, 1);
        int charIndex = System.Convert.ToInt32(charNum);

        // 해당 고유번호가 없을경우 리턴.
        if( charIndex >= Task<PlayerTask>.Instance.listCharacters.Count )
            return;

        long nCharUniqueID = Task<PlayerTask>.Instance.listCharacters[charIndex].CharacterUnique;

        // 자기 자신이면 모션 연출
        if( nCharUniqueID == Task<PlayerTask>.Instance.CurrentCharacterUnique )
        {
            // 캐릭터 컷씬
            if(DnActor.s_LocalActor.Action.GetCurrentAction().Contains("Stand"))
            {
                // The showcase motion only starts from a Stand action, so repeated taps during a
                // motion do not restart it.
                DnActor.s_LocalActor.SetActionQueue( strMAIN_ANIMATIONS[m_nCurrentMotionIndex], 0, 2.0f, 0.0f, true );
                // One random index is shared by every other character. The male and female tables
                // both hold 7 entries, so the index is valid for either.
                int nSubMotionIndex = UnityEngine.Random.Range(0, strSUB_ANIMATIONS_MALE.Length);
                foreach( DnActorBaseNet actor in Task<PlayerTask>.Instance.listCharacters )
                {
                    if( nCharUniqueID != actor.CharacterUnique )
                    {
                        DnActor nonLocalActor = CSmartList<DnActor>.FindFromUniqueID(actor.CharacterUnique);
                        // ClassID 4 and 2 use the female motion table; any other class uses the
                        // male table.
                        if( actor.ClassID == 4 || actor.ClassID == 2 )      // 여캐
                            nonLocalActor.SetActionQueue( strSUB_ANIMATIONS_FEMALE[nSubMotionIndex], 0, 2.0f, 0.0f, true );
                        else                                                // 남캐
                            nonLocalActor.SetActionQueue( strSUB_ANIMATIONS_MALE[nSubMotionIndex], 0, 2.0f, 0.0f, true );                        
                    }
                }

                // 페이지 이펙트
                SetPage( strMAIN_ANIMATIONS.Length, m_nCurrentMotionIndex + 1);

                ++m_nCurrentMotionIndex;
                // Wraps after the last of the 5 main motions, so taps cycle 0 to 4 and back to 0.
                if (m_nCurrentMotionIndex >= strMAIN_ANIMATIONS.Length)
                    m_nCurrentMotionIndex = 0;

                // 다른 캐릭터는 원래 위치에 있어야한다.
                Task<PlayerTask>.Instance.ResetPosAllMyCharacter(DnVillageFrame.lstPlayerPosition.ToArray());
            }

            // 캐릭터가 2개 이상일때 캐릭터 삭제버튼 활성화
            if( Task<PlayerTask>.Instance.CreateCharacterCount > 1)
                OnOpenDeleteBtn();

            return;
        }

        // 다른 캐릭터이면 다른 캐릭터로 Change
        ChangeCharacter(nCharUniqueID);
    }

    // 캐릭터 변경
    void ChangeCharacter(long nCharUniqueID)
    {
        DnReqCharChangeCurrentChar kParam = new DnReqCharChangeCurrentChar();
        kParam.m_nChangeCharacterUnique = nCharUniqueID;
        Singleton<PmNetworkManager>.Instance.SendWebPacketChar( DnProtocol.eSubCommand_Char.CHANGE_CURRENT_CHAR, kParam );
    }

    // 캐릭터 정렬
    private int SortActorByLevel( DnActor a, DnActor b)
    {
        // The comparison is reversed (b against a) to sort by descending level, so levels 10, 30
        // and 20 sort to 30, 20, 10.
        return b.State.Level.CompareTo(a.State.Level);
    }

    // 캐릭터 회전
    public void OnCharDrag(Vector2 delta)
    {
        // Assumes the local actor is a DnPlayerActor, because the cast would throw for any other
        // actor type.
        if(DnActor.s_LocalActor != null)
            ((DnPlayerActor)DnActor.s_LocalActor).Rotate(delta);
    }

    // 로비 메뉴 열기 버튼
    void OnOpenLobbyMenu()
    {
        if( HUD_Quick_Menu.Instance != null )
            HUD_Quick_Menu.Instance.Open_OpenBtn();
    }

    [SerializeField] UIImageButton m_btnDeleteBtn = null;
    [SerializeField] GameObject m_objOpenDeleteBtn = null;
    /// <summary>
    /// Local position of the open-delete button, captured in Awake.
    /// </summary>
    private Vector3 m_vecOpenDeleteBtnOriginPos = Vector3.zero;

    // 캐릭터 삭제 버튼 열기
    public void OnOpenDeleteBtn()
    {
        // Returns early when the button is already open, so repeated taps do not stack tweens or
        // delayed closes.
        if( m_btnDeleteBtn.gameObject.activeSelf )
            return;

        m_btnDeleteBtn.gameObject.SetActive(true);

        float fDuration = 0.5f;

        // Slides the delete button 40 units right of the stored origin and the open button 40
        // units left of it, both over 0.5 seconds.
        TweenPosition tween = TweenPosition.Begin( m_btnDeleteBtn.gameObject, fDuration, new Vector3(m_vecOpenDeleteBtnOriginPos.x + 40f, m_vecOpenDeleteBtnOriginPos.y, m_vecOpenDeleteBtnOriginPos.z));
        tween.method = UITweener.Method.EaseIn;
        TweenPosition tween2 = TweenPosition.Begin( m_objOpenDeleteBtn, fDuration, new Vector3(m_vecOpenDeleteBtnOriginPos.x - 40f, m_vecOpenDeleteBtnOriginPos.y, m_vecOpenDeleteBtnOriginPos.z));
        tween2.method = UITweener.Method.EaseIn;

        // 5초간 버튼 미누를 시 닫음
        Invoke("OnCloseDeleteBtn", fDuration + 5.0f);
    }

    // 캐릭터 삭제 버튼 닫기
    void OnCloseDeleteBtn()
    {
        // Cancels any pending auto-close so it cannot run a second time after this close.
        CancelInvoke("OnCloseDeleteBtn");

        float fDuration = 0.5f;

        // Close offsets are relative to the current positions, not the stored origin, so this
        // reverses the open slide only when the open tween has finished.
        TweenPosition tween = TweenPosition.Begin( m_btnDeleteBtn.gameObject, fDuration, new Vector3(m_btnDeleteBtn.transform.localPosition.x - 40f, m_btnDeleteBtn.transform.localPosition.y, m_btnDeleteBtn.transform.localPosition.z));
        tween.method = UITweener.Method.EaseIn;
        // Both tweens report here, so OnDoneTweenPos runs twice per close.
        tween.onFinished = OnDoneTweenPos;
        TweenPosition tween2 = TweenPosition.Begin( m_objOpenDeleteBtn, fDuration, new Vector3(m_objOpenDeleteBtn.transform.localPosition.x + 40f, m_objOpenDeleteBtn.transform.localPosition.y, m_objOpenDeleteBtn.transform.localPosition.z));
        tween2.method = UITweener.Method.EaseIn;
        tween2.onFinished = OnDoneTweenPos;
    }

    void OnDoneTweenPos(UITweener tween)
    {
        // Removes the finished TweenPosition from whichever object it ran on. The button is hidden
        // on the first callback, and the activeSelf check turns the second callback into a no-op.
        SundriesFunc.RemoveComponent<TweenPosition>( tween.gameObject );

        if (m_btnDeleteBtn.gameObject.activeSelf)
            m_btnDeleteBtn.gameObject.SetActive(false); 
    }

    // -------------------------------------------------------
    // 캐릭터 변경 페이지 연출
    // -------------------------------------------------------
    private GameObject m_AniPageParent = null;          // Page Parent of GameObject
    private GameObject m_AniPageSpriteObj = null;       // Page Sprite object of GameObject
    private List<GameObject> pageSpObjList = new List<GameObject>();
    private string[] strMAIN_ANIMATIONS = new string[] { "PvP_Idle1", "PvP_Idle2", "PvP_Win1", "PvP_Win2", "Down_GetUp" };
    private string[] strSUB_ANIMATIONS_MALE = new string[] { "Social_Angry_01", "Social_Bow_01", "Social_Fighting_01", "Social_Happy_01", "Social_Laugh_01", "Social_No_01", "Social_Sad_01" };
    private string[] strSUB_ANIMATIONS_FEMALE = new string[] { "Social_Angry_02", "Social_Bow_02", "Social_Fighting_02", "Social_Happy_02", "Social_Laugh_02", "Social_No_02", "Social_Sad_02" };
    /// <summary>
    /// Index into strMAIN_ANIMATIONS of the next showcase motion to play.
    /// </summary>
    private int m_nCurrentMotionIndex = 0;

    /// <summary>
    /// 페이지 갯수만큼 Object 추가
    /// </summary>
    private void AddPageList(int count)
    {
        // Only grows the list; it never removes extra markers, and SetPagePos hides any beyond the
        // count.
        if( pageSpObjList.Count >= count )
            return;

        int diff = count - pageSpObjList.Count;
        for( int i=0; i < diff; ++i )
        {
            // Clones the PageSprite template under the Page parent, one clone per missing marker.
            GameObject go = SundriesFunc.Instantiate( m_AniPageSpriteObj );
            go.transform.parent = m_AniPageParent.transform;
            go.transform.localScale = new Vector3(16f, 17f, 0f);
            pageSpObjList.Add( go );
        }
    }

    /// <summary>
    /// 현재 페이지 갱신
    /// </summary>
    private void SetPage( int count, int curPage )
    {
        UISprite sprite = null;

        // curPage is 1-based, so marker i is highlighted when i + 1 equals curPage. Requires at
        // least count markers in pageSpObjList.
        for( int i=0; i < count; ++i )
        {
            sprite = pageSpObjList[i].GetComponent<UISprite>();

            if( i + 1 == curPage )           
                sprite.spriteName = "EnterD_Page_02";
            else
                sprite.spriteName = "EnterD_Page_01";
        }
    }

    /// <summary>
    /// 페이지 배치
    /// </summary>
    private void SetPagePos( int count )
    {
        // Centres the markers 30 units apart around x = 0. For 5 markers the centre index is 2,
        // giving -60, -30, 0, 30, 60. For 4 markers the offset of 15 gives -45, -15, 15, 45.
        bool bIsOdd = ( count % 2 == 1) ? true : false;
        float fPosValue = 30f;
        int nPosIndex = (int)( count / 2);
        float fPosX = 0;

        for( int i=0; i < pageSpObjList.Count; ++i )
        {
            // Shows the first count markers and hides the rest.
            SundriesFunc.SetActivate( pageSpObjList[i], i < count, true, true );
        }

        for( int i=0; i < count; ++i )
        {
            fPosX = ( i - nPosIndex ) * fPosValue;
            if( !bIsOdd )
            {
                fPosX += 15f;
            }

            pageSpObjList[i].transform.localPosition = new Vector3( fPosX, 0f, 0f );
        }
    }


}
