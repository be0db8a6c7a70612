/*
 * Shows the local character's skill tree in the lobby. Skills of the character's job class are
 * split into two item views: default base skills in one and all other kinds in the other.
 * Selecting an item opens a get, level or equip dialog. Rebuilds and refreshes are deferred
 * through two flags that Update consumes. TurnOnInitSkillTreeUI empties both views and schedules a
 * full rebuild, while an add-skill success message schedules a lighter refresh. Attaching takes
 * two steps: ActivateSkillTreeController stores mAttachTarget and activates the slot controller,
 * then a slot click sends the attach command for that stored target.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SkillTreeUI : LobbyMenuUI
{
	#region Variables
	public static string _MY_NAME = "SkillTreeUI";
	private static SkillTreeUI m_Instance;
	/// <summary>
	/// Asks UIMng to load the deactivated UI when no instance exists yet, and returns null if UIMng
	/// itself is absent.
	/// </summary>
	public static SkillTreeUI Instance
	{
		get
		{
			if (m_Instance == null && Singleton<UIMng>.Instance != null)
				Singleton<UIMng>.Instance.LoadDeactiveUI(_MY_NAME);
			return m_Instance;
		}
	}

	/// <summary>
	/// Reports whether an instance exists without triggering the load that Instance performs.
	/// </summary>
	public static bool _IS_INSTANCED
	{
		get
		{
			return m_Instance != null;
		}
	}

    private SkillTreeItemView mDefaultSkillTreeItemView = null;
    private SkillTreeItemView mSkillTreeItemView = null;
    private SkillTreeController mSkillTreeController = null;
    private SkillTreeItem mAttachTarget = null;

    private bool mInitSkillTreeUI = false;
    private bool mUpdateSkillTreeUI = false;

    private UISprite mCurCharIcon;
    private UILabel mCurCharLvLavel;

    private UILabel mCurCharNumLavel;
    private GameObject mCurCharNumObj;
	#endregion

	#region static methods
    /// <summary>
    /// Comparison for List.Sort that orders skills by ascending _Order.
    /// </summary>
    private static int SortSkillItem(THskill a, THskill b)
    {
        return (a._Order - b._Order);
    }

    /// <summary>
    /// Returns null for a null prefab; otherwise the clone is moved to the "gui" layer, parented
    /// under parentObj (which must be non-null) and turned 90 degrees about X.
    /// </summary>
    public static GameObject CreateUIEffect(GameObject parentObj, GameObject effectPrefab, Vector3 localPosition, Vector3 localScale)
    {
        if (effectPrefab == null)
            return null;

        GameObject obj = SundriesFunc.Instantiate(effectPrefab) as GameObject;
        if (obj != null)
        {
            SundriesFunc.ChangeLayer(obj, "gui");

            obj.transform.parent = parentObj.transform;
            obj.transform.localPosition = localPosition;
            obj.transform.localRotation = Quaternion.Euler(new Vector3(90, 0, 0));
            obj.transform.localScale = localScale;
        }

        return obj;
    }

    /// <summary>
    /// Detaches before destroying and clears the caller's variable through ref, so a second call on
    /// the same variable does nothing.
    /// </summary>
    public static void DestroyUIEffect(ref GameObject effectObj)
    {
        if (effectObj != null)
        {
            effectObj.transform.parent = null;
            UnityEngine.Object.Destroy(effectObj);
            effectObj = null;
        }
    }

    #endregion

	#region MonoBehaviour methods
	protected override void Awake()
	{
		base.Awake();

		m_Instance = this;

        // Children are looked up by name. Close, Update and TurnOnInitSkillTreeUI use the views
        // with no null checks, so these children must exist.
        mDefaultSkillTreeItemView = SundriesFunc.GetComponentInChildren<SkillTreeItemView>(gameObject, "DefaultSkillTreeItemView", false);
        mSkillTreeItemView = SundriesFunc.GetComponentInChildren<SkillTreeItemView>(gameObject, "SkillTreeItemView", false);
        mSkillTreeController = SundriesFunc.GetComponentInChildren<SkillTreeController>(gameObject, "Controller", false);
        mCurCharIcon = SundriesFunc.GetComponentInChildren<UISprite>(gameObject, "CurCharIcon", false);
        mCurCharLvLavel = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "LvLabel", false);
        mCurCharNumLavel = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "CharNumLabel", false);
        mCurCharNumObj = SundriesFunc.FindChildObject(gameObject, "CharNum");
	}

    /// <summary>
    /// The listener exists only while the object is enabled, so add-skill results arriving while
    /// the UI is hidden are ignored.
    /// </summary>
    void OnEnable()
    {
        EtMessenger.AddListener("OnResChar_AddSkill_Success", OnResChar_AddSkill_Success);
    }

    void OnDisable()
    {
        EtMessenger.RemoveListener("OnResChar_AddSkill_Success", OnResChar_AddSkill_Success);
    }

    /// <summary>
    /// Already-active UI returns early, so reopening does not rebuild. With no local actor the UI
    /// is shown but left unfilled.
    /// </summary>
    public override void Open()
	{
        base.Open();

		if( DnGUITools.IsActive(gameObject))
			return;

		DnGUITools.SetActive( gameObject, true);
        
        if (DnActor.s_LocalActor == null)
            return;

        InitSkillUIInfo();
	}

    public void InitSkillUIInfo()
    {
        // Both flags are reset before scheduling, so a pending refresh is dropped in favour of the
        // full rebuild.
        mInitSkillTreeUI = false;
        mUpdateSkillTreeUI = false;
        TurnOnInitSkillTreeUI();

        SundriesFunc.ChangeSpriteIcon(mCurCharIcon, DnGameAttribute.ActorType2ImageString((DnActorState.ActorType)DnActor.s_LocalActor.State.ClassID));
        mCurCharLvLavel.text = string.Format("Lv.{0} {1}", DnActor.s_LocalActor.State.Level.ToString(), DnActor.s_LocalActor.State.Name);
        int charIndex = Task<PlayerTask>.Instance.GetCharIndex(DnActor.s_LocalActor.UniqueID);
        mCurCharNumLavel.text = charIndex.ToString();

        // The character number is hidden when the account has only one character.
        if (Task<PlayerTask>.Instance.listCharacters.Count == 1)
            mCurCharNumObj.SetActiveRecursively(false);
        else
            mCurCharNumObj.SetActiveRecursively(true);
    }

    public override void Close()
	{
        // The views are emptied and new skills are marked as checked before the object is
        // deactivated.
        mDefaultSkillTreeItemView.Term();
        mSkillTreeItemView.Term();

        Task<PlayerTask>.Instance.TurnOnNewSkillChecked();
		DnGUITools.SetActive( gameObject, false);

		base.Close();
	}
	
	public void OnClose()
	{
		Close();
	}

    void Update()
    {
        if (!gameObject.active)
            return;

        // A property change in either view schedules a rebuild in this same frame. The rebuild
        // returns early, so a pending refresh waits until the next frame.
        if (mDefaultSkillTreeItemView.CheckPropertyChange() || mSkillTreeItemView.CheckPropertyChange())
        {
            TurnOnInitSkillTreeUI();
        }

        if (mInitSkillTreeUI)
        {
            InitSkillTreeUI();
            return;
        }

        if (mUpdateSkillTreeUI)
        {
            UpdateSkillTreeUI();
            return;
        }
    }

    public void TurnOnUpdateSkillTreeUI()
    {
        mUpdateSkillTreeUI = true;
    }

    public void TurnOnInitSkillTreeUI()
    {
        // The views are emptied immediately, but they are refilled only on the next Update.
        mDefaultSkillTreeItemView.Term();
        mSkillTreeItemView.Term();

        mInitSkillTreeUI = true;
    }

    /// <summary>
    /// Loads both item prefabs and collects the job class's skills with a non-zero TableID. It
    /// sorts them by _Order and routes each into a view. Controller and view PostInit run only
    /// after every item is added.
    /// </summary>
    private void InitSkillTreeUI()
    {
        mDefaultSkillTreeItemView.Init( Singleton<EtResMng>.Instance.Load<GameObject>("UI/DefaultSkillTreeItem", false));
        mSkillTreeItemView.Init( Singleton<EtResMng>.Instance.Load<GameObject>("UI/SkillTreeItem", false));

        DnActor curActor = DnActor.s_LocalActor;
        int classID = (int)curActor.State.actorType;
        List<THskill> sortedSkillItemList = new List<THskill>();

        DnActorBaseNet actorBaseNet = Task<PlayerTask>.Instance.GetActorBaseNet(curActor.UniqueID);
        List<ITableHeader> charRefSkillList = SkillTask.FindSkillListByJobClass(classID);

        if (charRefSkillList != null)
        {
            for (int i = 0; i < charRefSkillList.Count; i++)
            {
                THskill skillInst = charRefSkillList[i] as THskill;
                if (skillInst.TableID == 0)
                    continue;

                sortedSkillItemList.Add(skillInst);
            }
        }

        sortedSkillItemList.Sort(SortSkillItem);
        
        foreach(THskill skillItem in sortedSkillItemList)
        {
            TryAddSkillTreeItem(skillItem);
        }
        
        mSkillTreeController.Init();
        mDefaultSkillTreeItemView.PostInit();
        mSkillTreeItemView.PostInit();

        mInitSkillTreeUI = false;
    }

    /// <summary>
    /// Default_NoMana skills are never shown. Non-Default skills go to the main view. Default
    /// skills appear only when IsDefaultBaseSkill accepts them, and are dropped otherwise.
    /// </summary>
    private void TryAddSkillTreeItem(THskill skillItem)
    {
        if (skillItem.TableID == 0)
            return;

        DnSkill.Type skillType = (DnSkill.Type)skillItem._Type;
        if (skillType == DnSkill.Type.Default_NoMana)
            return;

        if (skillType != DnSkill.Type.Default)
        {
            SkillTreeItem item = AddSkillTreeItem(mSkillTreeItemView, skillItem);
        }
        else if (DnSkill.IsDefaultBaseSkill(skillType, skillItem.TableID, skillItem._SkillGroupID))
        {
            SkillTreeItem item = AddSkillTreeItem(mDefaultSkillTreeItemView, skillItem);
        }
    }

    private SkillTreeItem AddSkillTreeItem(SkillTreeItemView skillTreeView, THskill skillItem)
    {
        // Returns null when the view supplies no item, and the skill is then silently left out.
        SkillTreeItem item = skillTreeView.AddSkillTreeItem();
        if (item == null)
            return null;

        item.Init(skillItem, gameObject, skillTreeView.GetDraggablePanel());

        return item;
    }

    private void UpdateSkillTreeUI()
    {
        mDefaultSkillTreeItemView.UpdateViewUI();
        mSkillTreeItemView.UpdateViewUI();
        mSkillTreeController.UpdateLstSkillSlot();
        mUpdateSkillTreeUI = false;
    }

    /// <summary>
    /// First leaves attach mode. Then it picks a dialog by ownership: an unowned skill opens the
    /// get dialog, an owned skill below max level opens the level dialog, and a max-level skill
    /// opens the equip dialog.
    /// </summary>
    private void OnSkillTreeItem(GameObject sender)
    {
        SkillTreeUI.Instance.ActivateSkillTreeController(false, null);

        SkillTreeItem selItem = sender.GetComponent<SkillTreeItem>();
        if (selItem == null)
            return;

        THskill skillItem = selItem.GetSkillItem();
        if (skillItem == null)
            return;

        if (selItem.HasSkill())
        {
            if (selItem.IsMaxSkillLevel())
            {
                SkillTreeSkillEquipUI.Instance.Open(selItem);
            }else
            {
                SkillTreeSkillLevelUI.Instance.Open(selItem);
            }
        }else
        {
            SkillTreeSkillGetUI.Instance.Open(selItem);
        }
    }

    /// <summary>
    /// A default skill is attached at once to slot index 0 and only plays the slot effect, leaving
    /// slot selection inactive. Otherwise slot selection follows active. mAttachTarget keeps the
    /// target in both cases until deactivated.
    /// </summary>
    public void ActivateSkillTreeController(bool active, SkillTreeItem attachTarget)
    {
        if( !active)
        {
            mAttachTarget = null;
        }else
        {
            mAttachTarget = attachTarget;
        }

        if(active && attachTarget != null && attachTarget.IsDefaultSkill())
        {
            THskill selSkill = attachTarget.GetSkillItem();
            DnActor.s_LocalActor.CmdAttachSkill(selSkill.TableID, 0);
            mSkillTreeController.PlayDefaultSkillSlotEffect();
        }
        else
        {
            mSkillTreeController.ActivateLstSkillSlot(active);
        }
    }

    /// <summary>
    /// Ignored unless attach mode holds a target. After sending the command with the clicked slot's
    /// index, it leaves attach mode.
    /// </summary>
    private void OnSkillTreeSlot(GameObject sender)
    {
        SkillTreeSlot selSlot = sender.GetComponent<SkillTreeSlot>();
        if (selSlot == null)
            return;

        if (mAttachTarget == null)
            return;

        THskill selSkill = mAttachTarget.GetSkillItem();
        if (selSkill == null)
            return;

        DnActor.s_LocalActor.CmdAttachSkill( selSkill.TableID, selSlot.GetSlotIndex());
        ActivateSkillTreeController(false, null);
    }

    #endregion

    #region EtMessenger
    /// <summary>
    /// Only sets the refresh flag; the views and slots are refreshed in the next Update.
    /// </summary>
    void OnResChar_AddSkill_Success()
    {
        SkillTreeUI.Instance.TurnOnUpdateSkillTreeUI();
    }
    #endregion

	#region NGUI widget messages
    private void OnHelp()
    {
        if (Task<OperatorTask>.Instance == null)
            return;

        Task<OperatorTask>.Instance.OnUIHelp( "SkillTree");
    }

    private void OnChangeCharPre()
    {
        SendCharChange();
    }

    private void OnChangeCharNext()
    {
        SendCharChange(true);
    }

    /// <summary>
    /// Finds the current character's position, using 0 if it is not found, then picks a neighbour
    /// with wraparound. bNext true steps backward and false steps forward. For example, with 3
    /// characters at index 0: true gives (3+0-1)%3 = 2 and false gives (1+0)%3 = 1.
    /// </summary>
    private void SendCharChange( bool bNext = false )
    {
        int index = 0;
        int nextIndex = 0;
        for (int i = 0; i < Task<PlayerTask>.Instance.listCharacters.Count; i++)
        {
            if( Task<PlayerTask>.Instance.listCharacters[i].CharacterUnique == DnActor.s_LocalActor.UniqueID )
            {
                index = i;
            }
        }
        if (bNext)
        {
            nextIndex = ( Task<PlayerTask>.Instance.listCharacters.Count + index - 1 ) % Task<PlayerTask>.Instance.listCharacters.Count;
        }
        else
        {
            nextIndex = ( 1 + index ) % Task<PlayerTask>.Instance.listCharacters.Count;
        }

        if (nextIndex >= Task<PlayerTask>.Instance.listCharacters.Count)
            return;

        // With a single character the neighbour is the current one, so nothing is sent.
        if (Task<PlayerTask>.Instance.listCharacters[nextIndex].CharacterUnique == DnActor.s_LocalActor.UniqueID)
            return;

        DnReqCharChangeCurrentChar kPacket = new DnReqCharChangeCurrentChar
        {
            m_nChangeCharacterUnique = Task<PlayerTask>.Instance.listCharacters[nextIndex].CharacterUnique,
        };
        // Only sends the change request; this code does not switch the displayed character itself.
        Singleton<PmNetworkManager>.Instance.SendWebPacketChar( DnProtocol.eSubCommand_Char.CHANGE_CURRENT_CHAR, new object[] { kPacket });   
    }
    #endregion
}
