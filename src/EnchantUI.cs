/*
 * Drives the panel that enchants a single item. SetItem records the item, shows its details
 * through a temporary copy, and checks the inventory against the stone and gold requirements held
 * in DnEnchantItem, colouring the cost labels to match. OnEnchant checks those flags and switches
 * to the progress state. Update then fills the slider over five seconds and, when it is full,
 * sends the enchant request and moves to complete. Recovery mode swaps the bar for the recovery
 * widgets, and OnRecovery runs the same timed fill in progressRecovery but sends no request at the
 * end.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnchantUI : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake and not cleared anywhere in this class.
	/// </summary>
	public static EnchantUI Instance = null;

	UISlider mProgressBar;

	DnItem originalItem;
	float mEnchantTime;

	ItemDetailInfo itemDetailInfo;

	UILabel lblNeedGoldCash;
	UILabel lblNeedStone;
	UILabel lblNeedRecoveryCash;
	UILabel lblOriginalItemName;

	UISprite recoveryIcon;
	UIImageButton btnEnchant;
	UIImageButton btnRecovery;

	bool bNeedGold;
	bool bNeedItem;

	int needRecoveryCash;

	enum EnchantState
	{
		register,
		progress,
		progressRecovery,
		complete
	}

	/// <summary>
	/// Reset to register in OnEnable. OnEnchant and OnRecovery move it to one of the two progress
	/// states, and Update moves it to complete.
	/// </summary>
	EnchantState mEnchantState;

	void Awake()
	{
		mProgressBar = SundriesFunc.GetComponentInChildren<UISlider>(this.gameObject, "Progress");
		lblNeedGoldCash = SundriesFunc.GetComponentInChildren<UILabel>(this.gameObject, "NeedGoldCash");
		lblNeedStone = SundriesFunc.GetComponentInChildren<UILabel>(this.gameObject, "NeedStone");
		lblNeedRecoveryCash = SundriesFunc.GetComponentInChildren<UILabel>(this.gameObject, "NeedRecoveryCash");
		recoveryIcon = SundriesFunc.GetComponentInChildren<UISprite>(this.gameObject, "RecoveryIcon");

		btnEnchant = SundriesFunc.GetComponentInChildren<UIImageButton>(this.gameObject, "btn_action");
		btnRecovery = SundriesFunc.GetComponentInChildren<UIImageButton>(this.gameObject, "btn_recovery");

		itemDetailInfo = SundriesFunc.GetComponentInChildren<ItemDetailInfo>(this.gameObject, "Panel_Item");
		lblOriginalItemName = SundriesFunc.GetComponentInChildren<UILabel>(this.gameObject, "Item_Name_Orig");

		// 강화하는 Bar 
		mProgressBar.onValueChange = OnValueChange;

		Instance = this;
	}

	void Start()
	{

	}

	void Update()
	{
		if (mEnchantState == EnchantState.progress || mEnchantState == EnchantState.progressRecovery)
		{
			// The state changes to complete on the same frame as the send, so the request goes out
			// once per fill.
			if (mProgressBar.sliderValue >= 1.0f)
			{
				if(mEnchantState == EnchantState.progress)
					SendEnchantData();

				mEnchantState = EnchantState.complete;
				return;
			}

			mEnchantTime += Time.deltaTime;
			// The fill is linear over five seconds, e.g. after 2.5 s the slider reads 0.5 and its
			// label shows "50%".
			mProgressBar.sliderValue = mEnchantTime / 5.0f;
		}
	}


	void InitControl(bool recoveryMode = false)
	{
		mProgressBar.sliderValue = 0.0f;
		btnEnchant.enabled = true;

		// Recovery mode hides the progress bar and shows the recovery button, cost label and icon;
		// normal mode does the reverse.
		mProgressBar.gameObject.SetActiveRecursively(!recoveryMode);
		btnRecovery.gameObject.SetActiveRecursively(recoveryMode);
		lblNeedRecoveryCash.gameObject.SetActiveRecursively(recoveryMode);
		recoveryIcon.gameObject.SetActiveRecursively(recoveryMode);
	}

	void OnValueChange(float val)
	{
		UILabel lblSilderValue = mProgressBar.GetComponentInChildren<UILabel>();
		if (lblSilderValue)
		{
			// The value is truncated to a whole percent, e.g. 0.456 shows as "45%".
			lblSilderValue.text = (int)(val * 100) + "%";
		}
	}


	public void Open()
	{
		// Returning early while the panel is already active keeps Open from resetting a bar that
		// is still running.
		if (DnGUITools.IsActive(this.gameObject))
			return;

		DnGUITools.SetActive(this.gameObject, true);
		InitControl();
	}

	

	public void Close()
	{
		DnGUITools.SetActive(this.gameObject, false);
	}

	public void SetItem(DnItem item)
	{
		if ( item == null )
			return;

		// 이전 아이템 보관
		originalItem = item;

		// 가상 아이템 정보만 획득하기 위하여 해당 아이템 생성
		DnItem dragonItem = DnItem.Create(item.m_nClassID, item.m_nSeed, 1);
		itemDetailInfo.SetItem(dragonItem, originalItem);

		Object.DestroyImmediate(dragonItem.gameObject);

		// These flags reflect the inventory at the moment SetItem runs, and they are only
		// recomputed on the next SetItem call.
		bNeedItem = Task<PlayerTask>.Instance.Inventory.IsEnoughItemCount(Singleton<DnEnchantItem>.Instance.NeedItemID, Singleton<DnEnchantItem>.Instance.NeedItemCount);
		bNeedGold = Task<PlayerTask>.Instance.Inventory.Gold >= Singleton<DnEnchantItem>.Instance.NeedGold;
		// The count is wrapped in a white colour tag when enough is held and a red one when it is
		// not. The number gets thousands separators, e.g. 1500 becomes "x 1,500".
		lblNeedStone.text = string.Format("{0}x {1:#,0}[-]", bNeedItem ? "[FFFFFF]" : "[FF2020]", Singleton<DnEnchantItem>.Instance.NeedItemCount);
		lblNeedGoldCash.text = string.Format("{0}x {1:#,0}[-]", bNeedGold ? "[FFFFFF]" : "[FF2020]", Singleton<DnEnchantItem>.Instance.NeedGold);
		lblOriginalItemName.text = originalItem.m_szItemName;
		lblOriginalItemName.color = DnGameAttribute.GetItemGradeColor( originalItem.m_ItemGrade );

		needRecoveryCash = 0;

		lblNeedRecoveryCash.text = string.Empty;
	}


	void OnClose()
	{
		Close();
	}
	 
	void OnEnchant()
	{
		// The checks run in order: stones first, then gold, then the repeat-press guard. Only the
		// gold shortfall opens the purchase dialog.
		if (bNeedItem == false)
		{
			MessageBoxUI.Show(Singleton<UIStringMng>.Instance.GetString(4162));
			return;
		}

		if (bNeedGold == false)
		{
			CashStoreNotEnoughMessageBox dlg = MonoSingleton<UIManager>.instance.OpenUI(UIList.CashStoreNotEnoughMessageBox) as CashStoreNotEnoughMessageBox;
			dlg.Set( PurchaseType.Gold , Singleton<DnEnchantItem>.Instance.NeedGold, string.Empty);
			return;
		}

		// 연타 방지
		if ( mEnchantState == EnchantState.progress  )
		{
			MessageBoxUI.Show(Singleton<UIStringMng>.Instance.GetString(4161));
			return;
		}

		mEnchantTime = 0.0f;

		mProgressBar.sliderValue = 0.0f;
		mEnchantState = EnchantState.progress;
		InitControl();

		// This must come after InitControl, because InitControl turns the button back on.
		btnEnchant.enabled = false;
	}

	void OnRecovery()
	{
		if (Task<PlayerTask>.Instance.Inventory.IsEnoughCash( needRecoveryCash) == false)
		{
			CashStoreNotEnoughMessageBox dlg = MonoSingleton<UIManager>.instance.OpenUI(UIList.CashStoreNotEnoughMessageBox) as CashStoreNotEnoughMessageBox;
			dlg.Set( PurchaseType.DragonStone,needRecoveryCash, string.Empty);
			return;
		}

		InitControl();
		// This must come after InitControl, which would otherwise re-enable the enchant button and
		// show the recovery button again.
		btnEnchant.enabled = false;
		btnRecovery.gameObject.SetActiveRecursively(false);

		mEnchantTime = 0.0f;

		mProgressBar.sliderValue = 0.0f;
		// In progressRecovery, Update fills the bar and marks it complete but does not call
		// SendEnchantData.
		mEnchantState = EnchantState.progressRecovery;
	}

	public void OnCompleteRecovery(int recoveryEnchant)
	{
		// Re-registers the original item with DnEnchantItem and reruns SetItem, so the requirement
		// flags and labels are recomputed after recovery.
		InitControl();
		Singleton<DnEnchantItem>.Instance.SetItem(originalItem);
		SetItem(originalItem);

		// 구슬 잇아이템 복구 성공시에 ..
		string lineMessage = string.Format("{0}{1}{2}", XMLString.MakeBeginUIString(6161), XMLString.MakeItem(originalItem), XMLString.MakeEndUIString());
		LineMessage.Show(lineMessage, 3.0f);
	}

	void OnEnable()
	{
		// Each activation starts in register, so Update does not advance the bar until OnEnchant
		// or OnRecovery starts it.
		mEnchantState = EnchantState.register;
	}

	void OnDisable()
	{

	}

	public void SendEnchantData()
	{
		if (null == originalItem)
			return;

		DnReqItemEnchantItem kRequest = new DnReqItemEnchantItem();
		kRequest.m_nEnchantItemSerialID = originalItem.UniqueID;
		List<DnItem> listStone = Task<PlayerTask>.Instance.Inventory.GetFindItemItemID(Singleton<DnEnchantItem>.Instance.NeedItemID);
		// Uses the first matching stone found in the inventory, or 0 when none is found.
		kRequest.m_nMaterialItemSerialID = listStone.Count > 0 ? listStone[0].UniqueID : 0;
		Singleton<PmNetworkManager>.Instance.SendWebPacketItem(DnProtocol.eSubCommand_Item.ENCHANT_ITEM, kRequest);
	}
}
