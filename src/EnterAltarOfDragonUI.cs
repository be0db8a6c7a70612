/*
 * Runs the Altar of Dragon entry screen, with five character slots, the remaining entry count, the
 * party cost and the current stage. Open activates the panel and calls Init, which puts the local
 * actor into slot 1 if the member list is empty, initializes the slots, reads the entry counts and
 * refreshes the displays. Slot filling goes through CharacterSelectUI: OnSelect writes the chosen
 * actor into AltarOfDragonTask, and OnSelectSlot moves currentSlot. OnStart checks the entry
 * count, gold and party size before requesting entry. While the panel is enabled, a messenger
 * listener refreshes the stage button.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnterAltarOfDragonUI : MonoBehaviour
{
	/// <summary>
	/// Set by OpenCharacterSelectUI and OnSelectSlot. Its slotIndex is 1-based and is used directly
	/// as the member-list position.
	/// </summary>
	public AltarCharacterSelectSlot currentSlot { get; private set; }

	List<int> selectCharacterList = new List<int>(5);
	/// <summary>
	/// Array element i holds the child named "CharacterSlot(i+1)", and each slot is initialized
	/// with index i+1, from 1 to 5.
	/// </summary>
	AltarCharacterSelectSlot[] characterSlotArr = new AltarCharacterSelectSlot[5];

	UILabel characterSlotsInfoLabel;
	UILabel resetInfoLabel;
	UILabel playLimitCountLabel;
	UILabel playCostLabel;
	UILabel notEnoughChaCountLabel;
	UILabel startButtonLabel;
	UILabel progressStageLabel;

	GameObject initStageBtn;
	UIImageButton initStageImgBtn;

	int enterMaxCount = 0;
	int enterCurCount = 0;

	#region Singleton

	public static string _MY_NAME = "EnterAltarOfDragonUI";
	static EnterAltarOfDragonUI m_Instance = null;
	public static bool _IS_INSTANCED { get { return m_Instance != null; } }
	public static EnterAltarOfDragonUI Instance
	{
		get
		{
			if (m_Instance == null && Singleton<UIMng>.Instance != null) Singleton<UIMng>.Instance.LoadDeactiveUI(_MY_NAME);
			// m_Instance is only set in Awake, so a null result is still possible after asking
			// UIMng to load the UI.
			return m_Instance;
		}
	}

	#endregion //Singleton

	#region MonoBehaviour Functions

	void Awake()
	{
		m_Instance = this;

		GameObject playInfoObj = SundriesFunc.FindChildObject(this.gameObject, "StartInfo");
		playLimitCountLabel = SundriesFunc.GetComponentInChildren<UILabel>(playInfoObj, "CountLabel");
		playCostLabel = SundriesFunc.GetComponentInChildren<UILabel>(playInfoObj, "CostLabel");
		progressStageLabel = SundriesFunc.GetComponentInChildren<UILabel>(this.gameObject, "ProgressStageLabel");
		notEnoughChaCountLabel = SundriesFunc.GetComponentInChildren<UILabel>(playInfoObj, "NotEnoughChaCountLabel");

		GameObject startButtonObj = SundriesFunc.FindChildObject(this.gameObject, "Button_Start");
		startButtonLabel = SundriesFunc.GetComponentInChildren<UILabel>(startButtonObj, "Label");

		GameObject characterSlotsObj = SundriesFunc.FindChildObject(this.gameObject, "CharacterSlots");
		for (int i = 0 ; i < 5 ; i++ )
			characterSlotArr[i] = SundriesFunc.GetComponentInChildren<AltarCharacterSelectSlot>(characterSlotsObj, "CharacterSlot" + (i+1));
		characterSlotsInfoLabel = SundriesFunc.GetComponentInChildren<UILabel>(characterSlotsObj, "InfoLabel");

		initStageBtn = SundriesFunc.FindChildObject(this.gameObject, "Btn_InitStage");

		GameObject resetObj = SundriesFunc.FindChildObject(this.gameObject, "Reset");
		resetInfoLabel = SundriesFunc.GetComponentInChildren<UILabel>(resetObj, "InfoLabel");
	}

	void OnEnable()
	{
		// The listener is added on enable and removed in OnDisable, so stage updates only reach
		// this panel while it is active.
		EtMessenger.AddListener("SetInitStageBtn", SetInitStageBtn);
	}

	void OnDisable()
	{
		EtMessenger.RemoveListener("SetInitStageBtn", SetInitStageBtn);
	}

	#endregion //MonoBehaviour Functions

	#region Main UI Functions

	public void Open()
	{
		this.gameObject.SetActiveRecursively(true);

		Init();
		Disp();
	}

	void Init()
	{
		// Slot 1 is filled with the local actor before the slots are initialized, so a fresh party
		// always starts with that character.
		if (Task<AltarOfDragonTask>.Instance.IsEmptyMemberList())
			Task<AltarOfDragonTask>.Instance.InsertMemberList(1, DnActor.s_LocalActor.UniqueID);

		for ( int i = 0 ; i < 5 ; i++ )
			characterSlotArr[i].Init( i + 1 );

		enterMaxCount = Task<TimeCountTask>.Instance.GetMaxCount(eTIME_COUNT.ALTAR_DRAGON);
		enterCurCount = Task<TimeCountTask>.Instance.GetCurrentCount(eTIME_COUNT.ALTAR_DRAGON);

		InfoDisp();
	}

	void ClearList()
	{
		selectCharacterList.Clear();
	}

	public void OnClose()
	{
		ClearList();

		// Closing clears the list, hides the panel and asks VillageTask to reset the character
		// position.
		gameObject.SetActive(false);

		Task<VillageTask>.Instance.CharacterResetPosition();
	}

	/// <summary>
	/// 인원 추가 버튼을 누르면 캐릭터 정보화면을 열어준다.
	/// 선택이 완료되면 해당 슬롯에 표시하며 원할한 테스트를 위해 paremeter로 슬롯 인덱스를 넘겨주어야 한다.
	/// </summary>	
	public void OpenCharacterSelectUI(AltarCharacterSelectSlot slot)
	{
		currentSlot = slot;

		if (CharacterSelectUI.Instance)
		{
			// The callbacks are reassigned on every open, so they always point at this panel's
			// handlers.
			CharacterSelectUI.Instance.Open(CharacterSelectUI.UIType.AltarOfDragon, currentSlot.slotIndex);
			CharacterSelectUI.Instance.SCB = new CharacterSelectUI.SelectCB(OnSelect);
			CharacterSelectUI.Instance.SlotSCB = new CharacterSelectUI.SlotSelectCB(OnSelectSlot);
		}
	}

	/// <summary>
	/// 캐릭터 정보화면 select 버튼에 등록된 함수로
	/// 선택한 캐릭터를 파티에 리스트에 넣어준다.
	/// </summary>	
	public bool OnSelect()
	{
		// The selected actor is written at the current slot's 1-based index, and the method always
		// reports success.
		Task<AltarOfDragonTask>.Instance.InsertMemberList(currentSlot.slotIndex, CharacterSelectUI.Instance.selectItem.Actor.UniqueID);

		return true;
	}

	/// <summary>
	/// 진입완료 처리
	/// </summary>	
	public void ResetSlots()
	{
		StartCoroutine(co_ResetSlots());
	}

	IEnumerator co_ResetSlots()
	{
		// The slots are redrawn one frame later, and the cost is then recomputed from their
		// updated state.
		yield return new WaitForEndOfFrame();

		for (int i = 0; i < characterSlotArr.Length; i++)
			characterSlotArr[i].Disp();

		SetCost();
	}

	#endregion //Main UI Functions

	#region Display Functions

	/// <summary>
	/// 기본 정보 표시 
	/// </summary>
	void Disp()
	{
		characterSlotsInfoLabel.text = Singleton<UIStringMng>.Instance.GetString(11140);
		resetInfoLabel.text = Singleton<UIStringMng>.Instance.GetString(11141);
	}

	/// <summary>
	/// 던전 비용이나 선택한 캐릭터 statics들을 표시
	/// </summary>
	void InfoDisp()
	{
		SetInitStageBtn();
		SetCost();

		playLimitCountLabel.text = string.Format("{0}/{1}", enterCurCount, enterMaxCount);
		// Shown in red once no entries remain.
		playLimitCountLabel.color = enterCurCount <= 0 ? Color.red : Color.white;
	}

	public void SetCost()
	{
		int cost = 0;

		for (int i = 0; i < characterSlotArr.Length; i++)
		{
			// Only occupied slots add their cost to the total.
			if (characterSlotArr[i].isEmptySlot == false)
				cost += characterSlotArr[i].cost;
		}

		playCostLabel.text = cost.ToString();
		// Messages are chosen in priority order: no entries left, then fewer than two members,
		// otherwise none. For example, 2 entries left and 1 member shows string 11146.
		notEnoughChaCountLabel.text = enterCurCount == 0 ? Singleton<UIStringMng>.Instance.GetString(11237) : Task<AltarOfDragonTask>.Instance.GetMemberListCount() < 2 ? Singleton<UIStringMng>.Instance.GetString(11146) : string.Empty;
		notEnoughChaCountLabel.color = Color.red;
	}

	/// <summary>
	/// 제단 1stage이면 초기화 버튼을 비활성화 시켜준다.
	/// </summary>
	void SetInitStageBtn()
	{
		// Above stage 1 the button is clickable and uses the normal sprite. At stage 1 its
		// collider is off, it uses the other sprite, and the progress label is hidden.
		bool _canReset = Task<AltarOfDragonTask>.Instance.CurrentStage > 1;
		initStageBtn.GetComponent<BoxCollider>().enabled = _canReset;

		UIImageButton btn = initStageBtn.GetComponent<UIImageButton>();
		string btnStr = _canReset ? "Common_Button_04_N" : "Common_Button_04_T";
		btn.normalSprite = btnStr;
		btn.hoverSprite = btnStr;

		progressStageLabel.enabled = _canReset;
		if (_canReset)
			progressStageLabel.text = string.Format("{0} {1}/{2}", Singleton<UIStringMng>.Instance.GetString(11189), Task<AltarOfDragonTask>.Instance.CurrentStage, Task<AltarOfDragonTask>.Instance.MAXSTAGE);

		// Stage 1 and later stages use different start button text.
		startButtonLabel.text = Task<AltarOfDragonTask>.Instance.CurrentStage == 1 ? Singleton<UIStringMng>.Instance.GetString(11147) : Singleton<UIStringMng>.Instance.GetString(11238);
	}

	#endregion //Display Functions

	#region Slot Navigation

	/// <summary>
	/// 입장 버튼을 누르는 함수로 던전 비용만큼의 골드를 보유했는지 후 선택된 캐릭터로 서버에 진입 요청을 보낸다.
	/// </summary>
	void OnStart()
	{
		// The cost is read back from the label written by SetCost, so SetCost must have run first,
		// which Init guarantees.
		int cost = int.Parse(playCostLabel.text);

		if (enterCurCount <= 0)
		{
			MessageBoxUI.Show(Singleton<UIStringMng>.Instance.GetString(11208));
			return;
		}

		if (cost > Task<PlayerTask>.Instance.Inventory.Gold)
		{
			CashStoreNotEnoughMessageBox dlg = MonoSingleton<UIManager>.instance.OpenUI(UIList.CashStoreNotEnoughMessageBox) as CashStoreNotEnoughMessageBox;
			dlg.Set(PurchaseType.Gold, cost, string.Empty);

			return;
		}

		if (Task<AltarOfDragonTask>.Instance.GetMemberListCount() < 2)
		{
			MessageBoxUI.Show(Singleton<UIStringMng>.Instance.GetString(11234));
			return;
		}

		// The entry request is sent only after all three checks have passed.
		Task<AltarOfDragonTask>.Instance.OnReqEnterAltarOfDragon();
	}

	/// <summary>
	/// 제단 스테이지를 일정 확률로 상승시켜주는데 1스테이지로 초기화 시키는 함수
	/// </summary>	
	void OnResetAltarStage()
	{
		// No reset request is sent while already at stage 1.
		if (Task<AltarOfDragonTask>.Instance.CurrentStage == 1)
			return;

		Task<AltarOfDragonTask>.Instance.OnReqAltarResetStage();
	}

	/// <summary>
	/// Target slot에서 상하좌우 슬롯키(PageUp/PageDown/Home/End)으로 정보 검색
	/// </summary>
	public bool OnSelectSlot(int getAddindex)
	{
		// slotIndex is 1-based, so 1 is subtracted to get the array index. For example, slot 2
		// with offset +1 gives index 2, which is slot 3. Slot 1 with offset -1 gives -1, so the
		// method returns false and leaves currentSlot unchanged.
		int targetSlotIndex = currentSlot.slotIndex + getAddindex - 1;

		if (targetSlotIndex < 0 || targetSlotIndex >= characterSlotArr.Length) return false;

		currentSlot = characterSlotArr[targetSlotIndex];
		// Writes the 1-based index back into the newly selected slot.
		currentSlot.SetSlotIndex(targetSlotIndex + 1);

		return true;
	}

	#endregion //Slot Navigation
}
