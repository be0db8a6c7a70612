/*
 * Runs a slot-style gacha panel over a 3×4 grid of expectancy items. Awake caches widgets by child
 * name, and OpenUI slides the panel in, rebuilds the grid from GachaTask and switches cameras. A
 * start click sends a request and sets phase to SelectGroup at once. OnResItemGacha only stores
 * the reply, and Update then spins the group highlight, spins the slot highlight and finally
 * applies the item. A renewal reply instead runs a three-second Shake that flickers icons and
 * rebuilds the grid. Handlers act only while phase is None, and EnableRequestWaitWidgets locks
 * buttons and cells for as long as an effect runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class GachaStoreUI : MonoBehaviour
{
	/// <summary>
	/// Update switches on this value each frame; None is the idle state that the click handlers,
	/// OnClose and CanClose require.
	/// </summary>
	public enum GachaEffectPhase
	{
		None = 0,
		SelectGroup = 1,
		SelectSlot = 2,
		Complete = 3,
		Shake = 4,
	}

	/// <summary>
	/// Assigned in Awake, so it refers to the most recently awakened panel.
	/// </summary>
	public static GachaStoreUI Instance;

	private GameObject expectancyItemObj;

	private UITable mTable;

	private UIDraggablePanel mDragPanel;

	private UILabel renewalTime;

	private UILabel forceResetValue;

	private UILabel gachaCost;

	private UILabel gachaCostStar;

	private UIImageButton btnRenew;

	private UIImageButton btnStart;

	private UIImageButton btnStartStar;

	private UIImageButton btnClose;

	private ItemDetailInfo InvenInfo;

	private ItemDetailInfo EquipInfo;

	private AudioClip slotSoundCLip;

	private TweenPosition mtpRoot;

	public GachaEffectPhase phase;

	private static float sGroupEffectTime = 4f;

	private static float sSlotEffectTime = 4f;

	private static float sFixedDelayTime = 1f;

	/// <summary>
	/// Spin speed falls by this many index units per second of elapsed effect time, so the
	/// highlight slows to a stop.
	/// </summary>
	private static int sSpeedDelta = 2500;

	/// <summary>
	/// Elapsed spin time, clamped to the phase's effect time so the exact equality tests in Update
	/// can succeed; Shake reuses it as a plain timer.
	/// </summary>
	private float effectDelta;

	/// <summary>
	/// Countdown for the fixed pause before the slot spin starts and before the result is applied.
	/// </summary>
	private float effectDelta2;

	/// <summary>
	/// Accumulated spin distance; every 1000 units moves the highlight one step.
	/// </summary>
	private int effectIndex;

	/// <summary>
	/// Null until the server reply arrives; the group spin keeps going at full speed while it is
	/// null.
	/// </summary>
	private DnResItemGacha responseResult;

	private bool firstUpdate;

	private UISprite[] selectGroup = new UISprite[3];

	private DnObjectCheckBox[,] expectancyItems = new DnObjectCheckBox[3, 4];

	private float updateTimeDelta = 1f;

	/// <summary>
	/// Per-cell countdown in seconds until the next random icon swap during Shake.
	/// </summary>
	private float[,] renewEffectTime = new float[3, 4];

	private void Awake()
	{
		Instance = this;
		mTable = SundriesFunc.GetComponentInChildren<UITable>(base.gameObject, "UIGrid");
		mDragPanel = mTable.transform.parent.GetComponent<UIDraggablePanel>();
		renewalTime = SundriesFunc.GetComponentInChildren<UILabel>(base.gameObject, "Time_Text 02");
		forceResetValue = SundriesFunc.GetComponentInChildren<UILabel>(base.gameObject, "LabelResetValue");
		gachaCost = SundriesFunc.GetComponentInChildren<UILabel>(base.gameObject, "LabelCost");
		gachaCostStar = SundriesFunc.GetComponentInChildren<UILabel>(base.gameObject, "LabelCostStar");
		btnRenew = SundriesFunc.GetComponentInChildren<UIImageButton>(base.gameObject, "Button_Renew");
		btnStart = SundriesFunc.GetComponentInChildren<UIImageButton>(base.gameObject, "Button_Start");
		btnStartStar = SundriesFunc.GetComponentInChildren<UIImageButton>(base.gameObject, "Button_StartStar");
		btnClose = SundriesFunc.GetComponentInChildren<UIImageButton>(base.gameObject, "Close");
		Transform componentInChildren = SundriesFunc.GetComponentInChildren<Transform>(base.gameObject, "Main_Root");
		mtpRoot = componentInChildren.GetComponent<TweenPosition>();
		for (int i = 0; i < 3; i++)
		{
			selectGroup[i] = SundriesFunc.GetComponentInChildren<UISprite>(base.gameObject, "SelectGroup" + (i + 1));
		}
		InvenInfo = SundriesFunc.FindChildObject(base.gameObject, "Panel_Current").GetComponent<ItemDetailInfo>();
		// The panel that shows the offered item is set to look-only; the equipped-item panel keeps
		// its default.
		InvenInfo.lookOnly = true;
		EquipInfo = SundriesFunc.FindChildObject(base.gameObject, "Panel_Equip").GetComponent<ItemDetailInfo>();
		// Loaded only when not already assigned, so a prefab or clip set on the component is kept.
		if (!expectancyItemObj)
		{
			expectancyItemObj = Singleton<EtResMng>.Instance.Load<GameObject>("UI/GachaExpectancyItem");
		}
		if (!slotSoundCLip)
		{
			slotSoundCLip = Singleton<EtResMng>.Instance.Load<AudioClip>("Sound/Effect/Coin_Ani_Tyle1_01");
		}
	}

	public void OpenUI(bool open)
	{
		if (open)
		{
			NGUITools.SetActive(base.gameObject, true);
			// Plays the slide-in forward; closing plays it in reverse, and OnPositionAniFinished
			// deactivates the panel once the tween is back at 0.
			mtpRoot.Play(true);
			// The task's item list is refreshed first because RefreshExpectancyItems reads from
			// it.
			Task<GachaTask>.Instance.RefreshExpectancyItems();
			DnCamera.SetActive<DnGachaCamera>(DnCamera.ActiveCameraEffect.MovePosition);
			RefreshValues();
			RefreshExpectancyItems();
			for (int i = 0; i < 3; i++)
			{
				selectGroup[i].gameObject.SetActiveRecursively(false);
			}
			ShowItemDetailInfo(false);
			EnableRequestWaitWidgets(true);
			// Makes the first Update call Reposition again once the newly added grid children
			// exist.
			firstUpdate = true;
		}
		else
		{
			mtpRoot.Play(false);
			DnCamera.SetActive<DnFarmCamera>(DnCamera.ActiveCameraEffect.MovePosition);
		}
	}

	private void OnEnable()
	{
		// Listeners are added on enable and removed on disable, so replies and the inventory
		// callback are handled only while the panel is active.
		EtMessenger.AddListener("OpenInventory", OpenInventory);
		EtMessenger<DnResItemGacha>.AddListener("OnResItemGacha", OnResItemGacha);
		EtMessenger<DnResItemGachaRenew>.AddListener("OnResItemGachaRenew", OnResItemGachaRenew);
	}

	private void OnDisable()
	{
		EtMessenger.RemoveListener("OpenInventory", OpenInventory);
		EtMessenger<DnResItemGacha>.RemoveListener("OnResItemGacha", OnResItemGacha);
		EtMessenger<DnResItemGachaRenew>.RemoveListener("OnResItemGachaRenew", OnResItemGachaRenew);
	}

	private void Start()
	{
	}

	private void Update()
	{
		// Once per second only the countdown label is refreshed.
		updateTimeDelta -= Time.deltaTime;
		if (updateTimeDelta <= 0f)
		{
			updateTimeDelta = 1f;
			RefreshValues(true);
		}
		switch (phase)
		{
		case GachaEffectPhase.SelectGroup:
		{
			// Spin rate falls linearly with elapsed time: 1000 + 2500*4 - t*2500 gives 11000
			// units/s (11 steps/s) at t=0 and 1000 units/s (1 step/s) at t=4.
			float groupSpinRate = 1000f + (float)sSpeedDelta * sGroupEffectTime - effectDelta * (float)sSpeedDelta;
			effectIndex += (int)(Time.deltaTime * groupSpinRate);
			// Cycles 0,1,2 as effectIndex crosses each multiple of 1000.
			int groupIndex = effectIndex / 1000 % 3;
			// effectDelta reaches the full time only after a reply arrives, so the short-circuit
			// keeps responseResult from being read while it is null; the spin stops only when the
			// highlight lands on the server's group.
			if (effectDelta == sGroupEffectTime && groupIndex == responseResult.m_nGroupID)
			{
				phase = GachaEffectPhase.SelectSlot;
				effectDelta = 0f;
				effectIndex = 0;
				effectDelta2 = sFixedDelayTime;
			}
			// A click sound plays only when the highlight moves onto a group that was not lit in
			// the previous frame.
			if (!selectGroup[groupIndex].gameObject.active)
			{
				NGUITools.PlaySound(slotSoundCLip, Singleton<EtSoundMng>.Instance.effectVolume);
			}
			for (int j = 0; j < 3; j++)
			{
				selectGroup[j].gameObject.SetActiveRecursively((j == groupIndex) ? true : false);
			}
			// Time counts only after the reply arrives, so any wait for the server just lengthens
			// the fast spin.
			if (responseResult != null && effectDelta < sGroupEffectTime)
			{
				effectDelta += Time.deltaTime;
				if (effectDelta >= sGroupEffectTime)
				{
					effectDelta = sGroupEffectTime;
				}
			}
			break;
		}
		case GachaEffectPhase.SelectSlot:
			// Waits out the one-second pause; break leaves Update until the countdown reaches
			// zero.
			if (effectDelta2 > 0f)
			{
				effectDelta2 -= Time.deltaTime;
				if (effectDelta2 <= 0f)
				{
					effectDelta2 = 0f;
				}
				else
				{
					break;
				}
			}
			// Same deceleration as the group spin, but over four slots of the chosen group.
			float slotSpinRate = 1000f + (float)sSpeedDelta * sSlotEffectTime - effectDelta * (float)sSpeedDelta;
			effectIndex += (int)(Time.deltaTime * slotSpinRate);
			int slotIndex = effectIndex / 1000 % 4;
			if (effectDelta == sSlotEffectTime && slotIndex == responseResult.m_nSlotID)
			{
				phase = GachaEffectPhase.Complete;
				effectDelta2 = sFixedDelayTime;
			}
			// Sound plays only when the highlight reaches a cell that is not already selected;
			// cells it passed stay selected until EnableRequestWaitWidgets resets checked cells.
			if (expectancyItems[responseResult.m_nGroupID, slotIndex].CheckState != DnObjectCheckBox.ECheckState.eSelect)
			{
				NGUITools.PlaySound(slotSoundCLip, Singleton<EtSoundMng>.Instance.effectVolume);
			}
			expectancyItems[responseResult.m_nGroupID, slotIndex].CheckState = DnObjectCheckBox.ECheckState.eSelect;
			if (effectDelta < sSlotEffectTime)
			{
				effectDelta += Time.deltaTime;
				if (effectDelta >= sSlotEffectTime)
				{
					effectDelta = sSlotEffectTime;
				}
			}
			break;
		case GachaEffectPhase.Complete:
			// Holds the final highlight for one more second before the result is applied.
			if (effectDelta2 > 0f)
			{
				effectDelta2 -= Time.deltaTime;
				if (effectDelta2 <= 0f)
				{
					effectDelta2 = 0f;
				}
				else
				{
					break;
				}
			}
			// Phase returns to None before the result is applied, so the panel is idle again even
			// if applying the item fails.
			phase = GachaEffectPhase.None;
			CompleteGachaResult();
			RefreshValues();
			break;
		case GachaEffectPhase.Shake:
		{
			// Shake lasts just over three seconds and then rebuilds the grid from the renewed
			// data.
			effectDelta += Time.deltaTime;
			if (effectDelta > 3f)
			{
				RefreshValues();
				RefreshExpectancyItems();
				phase = GachaEffectPhase.None;
				EnableRequestWaitWidgets(true);
				// Colliders are added to every grid item so the new cells can be clicked.
				List<GachaExpectancyItem> componentsInChildren = SundriesFunc.GetComponentsInChildren<GachaExpectancyItem>(mTable.gameObject);
				foreach (GachaExpectancyItem item in componentsInChildren)
				{
					NGUITools.AddWidgetCollider(item.gameObject);
				}
				mTable.repositionNow = true;
				break;
			}
			// Each cell swaps its icon on its own random interval of 0.05–0.2 s, so the cells
			// flicker out of step.
			for (int i = 0; i < 3; i++)
			{
				for (int k = 0; k < 4; k++)
				{
					renewEffectTime[i, k] -= Time.deltaTime;
					if (renewEffectTime[i, k] <= 0f)
					{
						renewEffectTime[i, k] = Random.Range(0.05f, 0.2f);
						GachaExpectancyItem component = expectancyItems[i, k].gameObject.GetComponent<GachaExpectancyItem>();
						component.RefreshRandomIcon();
					}
				}
			}
			break;
		}
		case GachaEffectPhase.None:
			break;
		}
		// Repositions once after opening, because the table was filled during OpenUI.
		if (firstUpdate)
		{
			mTable.Reposition();
			firstUpdate = false;
		}
	}

	private DnStructureBase GetGachaStructure()
	{
		return DnStructureBase.Find(DnStructureBase.StructureType.House, DnStructureBase.HouseType.GachaStore, -1);
	}

	private void RefreshValues(bool timeOnly = false)
	{
		// Seconds until the next renewal, clamped at zero once the time has passed.
		int remainSeconds = Task<GachaTask>.Instance.nextRenewalTime - Singleton<PmNetworkManager>.Instance.NowDiffSeconds();
		if (remainSeconds < 0)
		{
			remainSeconds = 0;
		}
		// Shows minutes and seconds only; whole hours are dropped, so 3725 seconds shows as 02:05.
		renewalTime.text = $"{remainSeconds % 3600 / 60:00}:{remainSeconds % 60:00}";
		if (!timeOnly)
		{
			forceResetValue.text = $"{Task<GachaTask>.Instance.needForceResetGold:#,0}";
			// Prices use NGUI color tags: white when the player can afford them, red when short.
			if (Task<PlayerTask>.Instance.Inventory.Star >= Task<GachaTask>.Instance.needStar)
			{
				gachaCostStar.text = $"[FFFFFF]{Task<GachaTask>.Instance.needStar:#,0}[-]";
			}
			else
			{
				gachaCostStar.text = $"[FF2020]{Task<GachaTask>.Instance.needStar:#,0}[-]";
			}
			if (Task<PlayerTask>.Instance.Inventory.Cash >= Task<GachaTask>.Instance.needCash)
			{
				gachaCost.text = $"[FFFFFF]{Task<GachaTask>.Instance.needCash:#,0}[-]";
			}
			else
			{
				gachaCost.text = $"[FF2020]{Task<GachaTask>.Instance.needCash:#,0}[-]";
			}
		}
	}

	private void RefreshExpectancyItems()
	{
		SundriesFunc.RefreshTablePanel(mTable);
		// Clearing leaves null in any cell whose child could not be created or has no
		// GachaExpectancyItem.
		System.Array.Clear(expectancyItems, 0, expectancyItems.Length);
		for (int i = 0; i < 3; i++)
		{
			for (int j = 0; j < 4; j++)
			{
				// Children are added group by group, four slots each, so the table holds twelve
				// items in group-major order.
				GameObject gameObject = DnGUITools.AddChildItem(mTable.gameObject, expectancyItemObj);
				if (gameObject == null)
				{
					continue;
				}
				GachaExpectancyItem component = SundriesFunc.GetComponent<GachaExpectancyItem>(gameObject);
				if (component != null)
				{
					gameObject.name += $"{j}_{i}";
					// GetExpectancyItem takes the group index first and the slot index second,
					// matching expectancyItems[group, slot].
					DnItemNet expectancyItem = Task<GachaTask>.Instance.GetExpectancyItem(i, j);
					component.SetInfo(expectancyItem);
					expectancyItems[i, j] = SundriesFunc.GetComponent<DnObjectCheckBox>(gameObject);
				}
			}
		}
		mTable.Reposition();
		mDragPanel.ResetPosition();
	}

	public bool CanClose()
	{
		return (phase == GachaEffectPhase.None) ? true : false;
	}

	private void OnClose()
	{
		// Closing is ignored while any effect phase is running.
		if (phase == GachaEffectPhase.None)
		{
			OpenUI(false);
		}
	}

	private void OnItemDetailInfoClose()
	{
		InvenInfo.gameObject.SetActiveRecursively(false);
		EquipInfo.gameObject.SetActiveRecursively(false);
	}

	private void OnClickStart()
	{
		if (phase != GachaEffectPhase.None)
		{
			return;
		}
		ShowItemDetailInfo(false);
		// Cash is checked before inventory space, so a player short on both sees only the purchase
		// prompt.
		if (Task<PlayerTask>.Instance.Inventory.Cash < Task<GachaTask>.Instance.needCash)
		{
			CashStoreNotEnoughMessageBox cashStoreNotEnoughMessageBox = MonoSingleton<UIManager>.instance.OpenUI(UIList.CashStoreNotEnoughMessageBox) as CashStoreNotEnoughMessageBox;
			cashStoreNotEnoughMessageBox.Set(PurchaseType.DragonStone, Task<GachaTask>.Instance.needCash);
		}
		else if (Task<PlayerTask>.Instance.Inventory.IsInventoryFull)
		{
			// The message box's callback name matches the "OpenInventory" listener added in
			// OnEnable.
			MessageBoxUI.ShowCustom(string.Empty, Singleton<UIStringMng>.Instance.GetString(5053), Singleton<UIStringMng>.Instance.GetString(5054), "OpenInventory");
		}
		else
		{
			// The request is sent with true for the cash purchase; the animation starts at once
			// and the reply is picked up later by Update.
			Task<GachaTask>.Instance.RequestGacha("OnResItemGacha", true);
			phase = GachaEffectPhase.SelectGroup;
			responseResult = null;
			effectIndex = 0;
			effectDelta = 0f;
			EnableRequestWaitWidgets(false);
		}
	}

	private void OnClickStartStar()
	{
		if (phase != GachaEffectPhase.None)
		{
			return;
		}
		ShowItemDetailInfo(false);
		// Returns without a message because the star button is shown only when the player has
		// enough stars.
		if (Task<PlayerTask>.Instance.Inventory.Star < Task<GachaTask>.Instance.needStar)
		{
			return;
		}
		if (Task<PlayerTask>.Instance.Inventory.IsInventoryFull)
		{
			MessageBoxUI.ShowCustom(string.Empty, Singleton<UIStringMng>.Instance.GetString(5053), Singleton<UIStringMng>.Instance.GetString(5054), "OpenInventory");
			return;
		}
		// The same request, with false selecting the star purchase.
		Task<GachaTask>.Instance.RequestGacha("OnResItemGacha", false);
		phase = GachaEffectPhase.SelectGroup;
		responseResult = null;
		effectIndex = 0;
		effectDelta = 0f;
		EnableRequestWaitWidgets(false);
	}

	private void OnForceRenewal()
	{
		if (phase != GachaEffectPhase.None)
		{
			return;
		}
		ShowItemDetailInfo(false);
		if (Task<PlayerTask>.Instance.Inventory.Gold < Task<GachaTask>.Instance.needForceResetGold)
		{
			CashStoreNotEnoughMessageBox cashStoreNotEnoughMessageBox = MonoSingleton<UIManager>.instance.OpenUI(UIList.CashStoreNotEnoughMessageBox) as CashStoreNotEnoughMessageBox;
			cashStoreNotEnoughMessageBox.Set(PurchaseType.Gold, Task<GachaTask>.Instance.needForceResetGold);
		}
		else
		{
			// The reply arrives through OnResItemGachaRenew, which starts the Shake phase.
			Task<GachaTask>.Instance.RequestRenew(true, "OnResItemGachaRenew");
		}
	}

	private void OpenInventory()
	{
		CharacterUI.Instance.Open(CharacterUI.Type._Inventory, DnActor.s_LocalActor);
	}

	private void ShowItemDetailInfo(bool show)
	{
		InvenInfo.gameObject.SetActiveRecursively(show);
		EquipInfo.gameObject.SetActiveRecursively(show);
	}

	public void SetItemDetailInfo(DnItemNet itemInfo)
	{
		ShowItemDetailInfo(false);
		if (itemInfo != null)
		{
			// Builds a temporary item to fill the detail panels, then compares it with whatever
			// the local actor has equipped in the matching part slot.
			DnItem dnItem = DnItem.Create(itemInfo, true);
			if (!(dnItem == null))
			{
				InvenInfo.gameObject.SetActiveRecursively(true);
				DnItem parts = DnActor.s_LocalActor.PartsBody.GetParts(dnItem);
				InvenInfo.SetItem(dnItem, parts);
				if (parts != null)
				{
					EquipInfo.gameObject.SetActiveRecursively(true);
					EquipInfo.SetItem(parts, null);
				}
				// The temporary item's object is destroyed right after both panels have been
				// filled.
				Object.DestroyImmediate(dnItem.gameObject);
				dnItem = null;
			}
		}
	}

	private void EnableRequestWaitWidgets(bool enable)
	{
		// Each child of the table is expected to carry a DnObjectCheckBox; checked cells are reset
		// whenever locking or unlocking.
		Transform transform = mTable.transform;
		int childCount = transform.GetChildCount();
		for (int i = 0; i < childCount; i++)
		{
			Transform child = transform.GetChild(i);
			DnObjectCheckBox component = SundriesFunc.GetComponent<DnObjectCheckBox>(child.gameObject);
			component.disableClick = !enable;
			if (component.IsChecked())
			{
				component.CheckState = DnObjectCheckBox.ECheckState.eNormal;
			}
		}
		btnRenew.collider.enabled = enable;
		// When unlocking, only one start button is shown: the star button if the player has enough
		// stars, otherwise the cash button.
		if (enable)
		{
			btnStart.gameObject.SetActiveRecursively(false);
			btnStartStar.gameObject.SetActiveRecursively(false);
			if (Task<PlayerTask>.Instance.Inventory.Star >= Task<GachaTask>.Instance.needStar)
			{
				btnStartStar.gameObject.SetActiveRecursively(true);
			}
			else
			{
				btnStart.gameObject.SetActiveRecursively(true);
			}
		}
		else
		{
			btnStart.gameObject.SetActiveRecursively(enable);
			btnStartStar.gameObject.SetActiveRecursively(enable);
		}
		btnClose.collider.enabled = enable;
	}

	private void CompleteGachaResult()
	{
		EnableRequestWaitWidgets(true);
		for (int i = 0; i < 3; i++)
		{
			selectGroup[i].gameObject.SetActiveRecursively(false);
		}
		// A result with no item ID and no count but a positive SerialID shows that serial value as
		// a number in a message and adds nothing to the inventory.
		if (responseResult.m_kResultItem.ItemID == 0 && responseResult.m_kResultItem.Count == 0 && responseResult.m_kResultItem.SerialID > 0)
		{
			string format = Singleton<UIStringMng>.Instance.GetString(6105);
			string message = string.Format(format, Singleton<UIStringMng>.Instance.GetString(1408) + $" {responseResult.m_kResultItem.SerialID:#,0}");
			LineMessage.Show(message, 3f);
		}
		else if (!Task<PlayerTask>.Instance.Inventory.SetItem(responseResult.m_kResultItem))
		{
			Debug.Log("CompleteGachaResult SetItem False");
		}
		else
		{
			DnItem dnItem = DnItem.Create(responseResult.m_kResultItem, false);
			if (dnItem != null)
			{
				string message2 = $"{XMLString.MakeBeginUIString(6105)}{XMLString.MakeItem(dnItem)}{XMLString.MakeEndUIString()}";
				LineMessage.Show(message2, 3f);
				GetItemUI getItemUI = MonoSingleton<UIManager>.instance.OpenUI(UIList.GetItemUI) as GetItemUI;
				getItemUI.Set(dnItem, false, false);
				// Only Epic, Rare and Unique grades add a grade achievement; any other grade adds
				// none.
				switch (dnItem.m_ItemGrade)
				{
				case DnItem.ItemGrade._Epic:
					Task<AchievementTask>.Instance.AddCount(DnAchievement.eTYPE.TAKE_EPIC_ITEM, 1);
					break;
				case DnItem.ItemGrade._Rare:
					Task<AchievementTask>.Instance.AddCount(DnAchievement.eTYPE.TAKE_RARE_ITEM, 1);
					break;
				case DnItem.ItemGrade._Unique:
					Task<AchievementTask>.Instance.AddCount(DnAchievement.eTYPE.TAKE_UNIQUE_ITEM, 1);
					break;
				}
			}
		}
		// Every completed draw counts once, and cash draws add a second count.
		Task<AchievementTask>.Instance.AddCount(DnAchievement.eTYPE.GACHA, 1);
		if (responseResult.m_bUseCash)
		{
			Task<AchievementTask>.Instance.AddCount(DnAchievement.eTYPE.GACHA_USE_CASH, 1);
		}
	}

	private void OnResItemGacha(DnResItemGacha kResponse)
	{
		// Only stores the reply; Update reads it on the next frame.
		responseResult = kResponse;
	}

	private void OnResItemGachaRenew(DnResItemGachaRenew kResponse)
	{
		phase = GachaEffectPhase.Shake;
		effectDelta = 0f;
		effectDelta2 = 0f;
		for (int i = 0; i < 3; i++)
		{
			for (int j = 0; j < 4; j++)
			{
				// Random start times make the cells flicker out of step from the first frame of
				// the shake.
				renewEffectTime[i, j] = Random.Range(0.05f, 0.2f);
			}
		}
		EnableRequestWaitWidgets(false);
	}

	private void OnPositionAniFinished(UITweener tween)
	{
		// A tween factor of zero means the slide has finished playing in reverse, so the panel has
		// just closed.
		if (0f >= tween.tweenFactor)
		{
			SundriesFunc.RefreshTablePanel(mTable);
			NGUITools.SetActive(base.gameObject, false);
		}
	}
}
