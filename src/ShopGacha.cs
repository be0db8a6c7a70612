/*
 * Runs a gacha shop panel: Awake caches child widgets by name, OnEnable and OnDisable add and
 * remove message handlers, and Update redraws costs, the renewal countdown and button states each
 * frame, gated on whether the item view is idle. A lottery click goes through TryLottery, which
 * checks idle state, inventory space and currency before GachaTask sends a request. The
 * "OnResItemGacha" reply runs the view's scroll and is kept in responseResult. CompleteGachaResult
 * applies that stored reply to wealth and inventory, and OpenShopGachaRetry reopens the retry
 * dialog from it.
 */
using UnityEngine;

public class ShopGacha : MonoBehaviour
{
	/// <summary>
	/// Remembers the affordability flag and amount a cost label was last drawn with, so
	/// UpdateMenuUI can skip reformatting a label until one of them changes.
	/// </summary>
	public class WealthUICacheInfo
	{
		public bool mOldEnoughState;

		public long mOldNeedAmount;

		public bool IsEqual(bool enoughState, long needAmount)
		{
			return this.mOldEnoughState == enoughState && this.mOldNeedAmount == needAmount;
		}

		public void UpdateCacheInfo(bool enoughState, long needAmount)
		{
			this.mOldEnoughState = enoughState;
			this.mOldNeedAmount = needAmount;
		}
	}

	/// <summary>
	/// One checkbox and one check-mark sprite per column tab, filled by index in Awake from
	/// children "Tab_Column0" to "Tab_Column3".
	/// </summary>
	private UICheckbox[] mLstBtnColumn = new UICheckbox[4];

	private UISprite[] mLstCheckMark = new UISprite[4];

	private const string OPEN_SHOP_GACHA_RETRY = "OpenShopGachaRetry";

	private GachaItemView mGachaItemView;

	private UILabel gachaCost;

	private UILabel gachaCostStar;

	private UILabel renewalTime;

	private UILabel forceResetValue;

	private GameObject mGachaItemColumnFrame;

	private UIImageButton mForceRenewalButton;

	private UISprite mForceRenewalCover;

	private UIImageButton mLotteryByStarButton;

	private UIImageButton mLotteryByDragonStoneButton;

	private ShopGacha.WealthUICacheInfo mForceResetUICacheInfo = new ShopGacha.WealthUICacheInfo();

	private ShopGacha.WealthUICacheInfo mStarUICacheInfo = new ShopGacha.WealthUICacheInfo();

	private ShopGacha.WealthUICacheInfo mCashUICacheInfo = new ShopGacha.WealthUICacheInfo();

	private TweenShake mGachaItemColumnFrameShake;

	private float updateTimeDelta = 1f;

	private bool mShakeGachaItem;

	private bool mPlayShakeEffect;

	/// <summary>
	/// Last successful gacha reply: set in OnResItemGacha, cleared when TryLottery sends a new
	/// request, read by Init, OpenShopGachaRetry and CompleteGachaResult.
	/// </summary>
	private DnResItemGacha responseResult;

	/// <summary>
	/// A count of 1 marks the first UpdateMenuUI pass, which draws every label even when the cache
	/// infos still hold their defaults of false and 0.
	/// </summary>
	private int mUpdateMenuUICallCount;

	/// <summary>
	/// Last remaining-seconds value shown, so the timer label is rewritten only when the whole
	/// second changes.
	/// </summary>
	private int mOldElapsedTime;

	private void Awake()
	{
		this.mGachaItemView = SundriesFunc.GetComponentInChildren<GachaItemView>(base.gameObject, "GachaItemView", false);
		this.gachaCost = SundriesFunc.GetComponentInChildren<UILabel>(base.gameObject, "LabelCost", false);
		this.gachaCostStar = SundriesFunc.GetComponentInChildren<UILabel>(base.gameObject, "LabelCostStar", false);
		this.renewalTime = SundriesFunc.GetComponentInChildren<UILabel>(base.gameObject, "TimeLabel", false);
		this.forceResetValue = SundriesFunc.GetComponentInChildren<UILabel>(base.gameObject, "LabelResetValue", false);
		this.mGachaItemColumnFrame = SundriesFunc.FindChildObject(base.gameObject, "GachaItemColumnFrame");
		this.mGachaItemColumnFrameShake = this.mGachaItemColumnFrame.GetComponent<TweenShake>();
		this.mGachaItemColumnFrameShake.enabled = false;
		this.mForceRenewalButton = SundriesFunc.GetComponentInChildren<UIImageButton>(base.gameObject, "ForceRenewalButton", false);
		this.mForceRenewalCover = SundriesFunc.GetComponentInChildren<UISprite>(this.mForceRenewalButton.gameObject, "Cover", false);
		this.mForceRenewalCover.enabled = false;
		this.mLotteryByStarButton = SundriesFunc.GetComponentInChildren<UIImageButton>(base.gameObject, "LotteryByStarButton", false);
		this.mLotteryByDragonStoneButton = SundriesFunc.GetComponentInChildren<UIImageButton>(base.gameObject, "LotteryByDragonStoneButton", false);
		// Each tab and its CheckMark child are used right after lookup, so the prefab must contain
		// all four tabs.
		for (int i = 0; i < this.mLstBtnColumn.Length; i++)
		{
			this.mLstBtnColumn[i] = SundriesFunc.GetComponentInChildren<UICheckbox>(base.gameObject, "Tab_Column" + i, false);
			this.mLstBtnColumn[i].isChecked = false;
			this.mLstCheckMark[i] = SundriesFunc.GetComponentInChildren<UISprite>(this.mLstBtnColumn[i].gameObject, "CheckMark", false);
		}
		if (this.mGachaItemView != null)
		{
			int scrollColumnIndex = this.mGachaItemView.GetScrollColumnIndex();
			// Index 4 lies past the last tab index of 3, so the view is moved to column 1 and that
			// tab is checked instead.
			if (scrollColumnIndex == 4)
			{
				int fallbackColumnIndex = 1;
				this.mGachaItemView.SetScrollColumnIndex(fallbackColumnIndex);
				this.mLstBtnColumn[fallbackColumnIndex].isChecked = true;
			}
		}
	}

	private void OnEnable()
	{
		// OnDisable removes these with delegates to the same methods, which compare equal, so each
		// enable and disable pair leaves no handler behind.
		EtMessenger.AddListener("OpenShopGachaRetry", new Callback(this.OpenShopGachaRetry));
		EtMessenger.AddListener("OpenInventory", new Callback(this.OpenInventory));
		EtMessenger.AddListener("OpenCashStoreUI", new Callback(this.OpenCashStoreUI));
		EtMessenger<DnResItemGacha>.AddListener("OnResItemGacha", new Callback<DnResItemGacha>(this.OnResItemGacha));
		EtMessenger<DnResItemGachaRenew>.AddListener("OnResItemGachaRenew", new Callback<DnResItemGachaRenew>(this.OnResItemGachaRenew));
	}

	private void OnDisable()
	{
		EtMessenger.RemoveListener("OpenShopGachaRetry", new Callback(this.OpenShopGachaRetry));
		EtMessenger.RemoveListener("OpenInventory", new Callback(this.OpenInventory));
		EtMessenger.RemoveListener("OpenCashStoreUI", new Callback(this.OpenCashStoreUI));
		EtMessenger<DnResItemGacha>.RemoveListener("OnResItemGacha", new Callback<DnResItemGacha>(this.OnResItemGacha));
		EtMessenger<DnResItemGachaRenew>.RemoveListener("OnResItemGachaRenew", new Callback<DnResItemGachaRenew>(this.OnResItemGachaRenew));
		// UpdateMenuUI disables the HUD money button while the view is busy; turning it back on
		// here keeps it from staying off after the panel closes.
		if (HUD_MoneyUI.Instance != null)
		{
			HUD_MoneyUI.Instance.ForceEnableButton(true);
		}
	}

	public void Init()
	{
		Task<GachaTask>.Instance.RefreshExpectancyItems(false);
		this.mShakeGachaItem = false;
		this.mPlayShakeEffect = false;
		this.mGachaItemView.Init();
		// If a retry was cached by a failed retry-path lottery and a reply is stored, the retry
		// dialog is reopened with it.
		this.UpdateMenuUI();
		if (ShopGachaRetry.Instance.IsRetryCache() && this.responseResult != null)
		{
			ShopGachaRetry.Instance.Open(this.responseResult);
		}
	}

	private void Start()
	{
	}

	private void Update()
	{
		this.UpdateMenuUI();
		// A shake requested through OnRefreshExpectancyItems waits until the view is idle, then
		// fires once and is cleared.
		if (this.mShakeGachaItem && this.mGachaItemView.IsIdle())
		{
			this.mGachaItemView.TurnOnShakeGachaItem(this.mPlayShakeEffect);
			this.mShakeGachaItem = false;
			this.mPlayShakeEffect = false;
		}
		// Tabs accept input only while the view is idle, so the column can't change mid-scroll;
		// each check mark follows its checkbox and is written only on change.
		for (int i = 0; i < this.mLstBtnColumn.Length; i++)
		{
			UISprite uISprite = this.mLstCheckMark[i];
			UICheckbox uICheckbox = this.mLstBtnColumn[i];
			if (this.mGachaItemView.IsIdle() && !uICheckbox.enabled)
			{
				uICheckbox.enabled = true;
			}
			else if (!this.mGachaItemView.IsIdle() && uICheckbox.enabled)
			{
				uICheckbox.enabled = false;
			}
			if (uICheckbox.isChecked != uISprite.enabled)
			{
				uISprite.enabled = uICheckbox.isChecked;
			}
		}
	}

	private void OnLotteryButton(GameObject sender)
	{
		// The sender's name picks the currency; any other name leaves both costs at 0, so
		// TryLottery returns false, and count 0 marks a call outside the retry path.
		int needCash = 0;
		int needStar = 0;
		if (sender.name == "LotteryByDragonStoneButton")
		{
			needCash = Task<GachaTask>.Instance.needCash;
		}
		else if (sender.name == "LotteryByStarButton")
		{
			needStar = Task<GachaTask>.Instance.needStar;
		}
		this.TryLottery(needCash, needStar, 0);
	}

	/// <summary>
	/// Checks run in order: a non-zero cost, an idle view, inventory space, then currency, with
	/// cash used first when both costs are set. A count above 0 marks the retry path, which caches
	/// a retry on failure and closes the retry dialog on success. Returns true only when a request
	/// was sent; for example needCash 0 and needStar 30 take the star branch.
	/// </summary>
	public bool TryLottery(int needCash, int needStar, byte count)
	{
		if (needCash == 0 && needStar == 0)
		{
			return false;
		}
		if (!this.mGachaItemView.IsIdle())
		{
			return false;
		}
		if (Task<PlayerTask>.Instance.Inventory.IsInventoryFull)
		{
			// The last argument matches the "OpenInventory" message registered in OnEnable.
			MessageBoxUI.ShowCustom(string.Empty, Singleton<UIStringMng>.Instance.GetString(5053), Singleton<UIStringMng>.Instance.GetString(5054), "OpenInventory");
			if (count > 0)
			{
				ShopGachaRetry.Instance.SetRetryCache(true);
			}
			return false;
		}
		if (needCash > 0)
		{
			if (!this.TryLotteryByDragonStone(needCash, count))
			{
				return false;
			}
		}
		else if (needStar > 0 && !this.TryLotteryByStar())
		{
			return false;
		}
		// Clearing the old reply keeps it from being reused before the new one arrives.
		this.responseResult = null;
		if (count > 0)
		{
			ShopGachaRetry.Instance.OnClose();
		}
		return true;
	}

	private bool TryLotteryByStar()
	{
		// Compares against GachaTask's needStar rather than a passed-in amount; the request is
		// sent with false and count 0.
		if (Task<PlayerTask>.Instance.Inventory.Star < Task<GachaTask>.Instance.needStar)
		{
			Debug.Log("ShopGacha OnLotteryByStarButton : star is not enough");
			return false;
		}
		Task<GachaTask>.Instance.RequestGacha("OnResItemGacha", false, 0);
		return true;
	}

	private bool TryLotteryByDragonStone(int needCash, byte count)
	{
		if (Task<PlayerTask>.Instance.Inventory.Cash < needCash)
		{
			string str = string.Empty;
			// On the retry path the not-enough box gets "OpenCashStoreUI", the message whose
			// handler closes the retry dialog, and a retry is cached.
			if (count > 0)
			{
				str = "OpenCashStoreUI";
				ShopGachaRetry.Instance.SetRetryCache(true);
			}
			CashStoreNotEnoughMessageBox cashStoreNotEnoughMessageBox = MonoSingleton<UIManager>.instance.OpenUI(UIList.CashStoreNotEnoughMessageBox) as CashStoreNotEnoughMessageBox;
			cashStoreNotEnoughMessageBox.Set(PurchaseType.DragonStone, (long)needCash, str);
			return false;
		}
		Task<GachaTask>.Instance.RequestGacha("OnResItemGacha", true, count);
		return true;
	}

	private void OnResItemGacha(DnResItemGacha kResponse)
	{
		// On success, when the expected slot holds an item, the expected and actual item names are
		// logged before the scroll is run with the reply, which is then stored. On failure the
		// scroll ends with null and responseResult stays cleared.
		if (kResponse.m_nResult == (int)DnProtocol.eResult.SUCCESS)
		{
			DnItemNet expectancyItem = Task<GachaTask>.Instance.GetExpectancyItem(kResponse.m_nGroupID, kResponse.m_nSlotID);
			if (expectancyItem.ItemID > 0)
			{
				THitem item = Singleton<DnTableMng>.Instance.GetItem<THitem>(expectancyItem.ItemID, false);
				THitem resultItem = Singleton<DnTableMng>.Instance.GetItem<THitem>(kResponse.m_kResultItem.ItemID, false);
				Debug.Log(string.Format("OnResItemGacha {0} {1} {2} {3} seed {4} class {5}", new object[]
				{
					kResponse.m_nGroupID,
					kResponse.m_nSlotID,
					Singleton<UIStringMng>.Instance.GetString(item._Name),
					Singleton<UIStringMng>.Instance.GetString(resultItem._Name),
					Task<GachaTask>.Instance.GetSeed(),
					DnActor.s_LocalActor.State.ClassID
				}));
			}
			this.mGachaItemView.BeginScroll();
			this.mGachaItemView.EndScroll(kResponse);
			this.responseResult = kResponse;
		}
		else
		{
			this.mGachaItemView.BeginScroll();
			this.mGachaItemView.EndScroll(null);
		}
	}

	private void OnForceRenewal()
	{
		// Renewal is ignored while the view is busy; if gold is short a not-enough box opens
		// instead of the request.
		if (!this.mGachaItemView.IsIdle())
		{
			return;
		}
		if (Task<PlayerTask>.Instance.Inventory.Gold < Task<GachaTask>.Instance.needForceResetGold)
		{
			CashStoreNotEnoughMessageBox cashStoreNotEnoughMessageBox = MonoSingleton<UIManager>.instance.OpenUI(UIList.CashStoreNotEnoughMessageBox) as CashStoreNotEnoughMessageBox;
			cashStoreNotEnoughMessageBox.Set(PurchaseType.Gold, (long)Task<GachaTask>.Instance.needForceResetGold, string.Empty);
		}
		else
		{
			Task<GachaTask>.Instance.RequestRenew(true, "OnResItemGachaRenew");
		}
	}

	private void OnResItemGachaRenew(DnResItemGachaRenew kResponse)
	{
		if (kResponse.m_bForceUpdate)
		{
		}
	}

	private void UpdateMenuUI()
	{
		bool requiredIdle = true;
		this.mUpdateMenuUICallCount++;
		// Remaining time is nextRenewalTime minus NowDiffSeconds, clamped at 0.
		int remainSeconds = Task<GachaTask>.Instance.nextRenewalTime - Singleton<PmNetworkManager>.Instance.NowDiffSeconds();
		if (remainSeconds < 0)
		{
			remainSeconds = 0;
		}
		if (this.mUpdateMenuUICallCount == 1 || this.mOldElapsedTime != remainSeconds)
		{
			// Hours are dropped: 3725 seconds gives 3725 % 3600 = 125, 125 / 60 = 2 and 3725 % 60
			// = 5, shown as "02:05".
			this.renewalTime.text = string.Format("{0:00}:{1:00}", (remainSeconds % 3600) / 60, remainSeconds % 60);
			this.mOldElapsedTime = remainSeconds;
		}
		if (this.mUpdateMenuUICallCount == 1 || !this.mForceResetUICacheInfo.IsEqual(Task<GachaTask>.Instance.IsEnoughForceResetGold(), (long)Task<GachaTask>.Instance.needForceResetGold))
		{
			this.UpdateForceResetUI();
		}
		// The force-renewal button works only while idle, and its Cover shows in the opposite
		// case.
		this.mForceRenewalButton.enabled = this.mGachaItemView.IsIdle();
		this.mForceRenewalCover.gameObject.SetActiveRecursively(!this.mGachaItemView.IsIdle());
		if (this.mUpdateMenuUICallCount == 1 || !this.mCashUICacheInfo.IsEqual(Task<GachaTask>.Instance.IsEnoughCash(), (long)Task<GachaTask>.Instance.needCash))
		{
			this.UpdateNeedCashUI();
		}
		this.mLotteryByDragonStoneButton.enabled = this.mGachaItemView.IsIdle();
		if (this.mUpdateMenuUICallCount == 1 || !this.mStarUICacheInfo.IsEqual(Task<GachaTask>.Instance.IsEnoughStar(), (long)Task<GachaTask>.Instance.needStar))
		{
			this.UpdateNeedStarUI();
		}
		// The star button also needs enough stars, while the dragon-stone button needs only idle
		// state, since a cash shortage is handled by a message box in TryLotteryByDragonStone.
		this.mLotteryByStarButton.enabled = (Task<GachaTask>.Instance.IsEnoughStar() && this.mGachaItemView.IsIdle() == requiredIdle);
		if (HUD_MoneyUI.Instance != null)
		{
			HUD_MoneyUI.Instance.ForceEnableButton(this.mGachaItemView.IsIdle());
		}
	}

	private void UpdateForceResetUI()
	{
		bool isEnoughGold = Task<GachaTask>.Instance.IsEnoughForceResetGold();
		// Color tags wrap the amount and "#,0" groups digits, so 12500 shows as "12,500" in white
		// or red.
		string text = "[FFFFFF]{0:#,0}";
		if (!isEnoughGold)
		{
			text = "[FF2020]{0:#,0}";
		}
		this.forceResetValue.text = string.Format(text, Task<GachaTask>.Instance.needForceResetGold);
		// Storing the drawn values makes the next frame's IsEqual check match, so the label is not
		// rebuilt each frame.
		this.mForceResetUICacheInfo.UpdateCacheInfo(isEnoughGold, (long)Task<GachaTask>.Instance.needForceResetGold);
	}

	private void UpdateNeedStarUI()
	{
		bool isEnoughStar = Task<GachaTask>.Instance.IsEnoughStar();
		string text = "[FFFFFF]{0:#,0}[-]";
		if (!isEnoughStar)
		{
			text = "[FF2020]{0:#,0}[-]";
		}
		this.gachaCostStar.text = string.Format(text, Task<GachaTask>.Instance.needStar);
		this.mStarUICacheInfo.UpdateCacheInfo(isEnoughStar, (long)Task<GachaTask>.Instance.needStar);
	}

	private void UpdateNeedCashUI()
	{
		bool isEnoughCash = Task<GachaTask>.Instance.IsEnoughCash();
		string text = "[FFFFFF]{0:#,0}[-]";
		if (!isEnoughCash)
		{
			text = "[FF2020]{0:#,0}[-]";
		}
		this.gachaCost.text = string.Format(text, Task<GachaTask>.Instance.needCash);
		this.mCashUICacheInfo.UpdateCacheInfo(isEnoughCash, (long)Task<GachaTask>.Instance.needCash);
	}

	private void OpenInventory()
	{
		// The retry dialog and shop are closed before the character inventory opens.
		ShopGachaRetry.Instance.Close();
		ShopUI.Instance.Close();
		CharInfoUI.Instance.OpenWithCategory(CharInfoUI.CATEGORY_TYPE.CATEGORY_TYPE_All);
	}

	private void OpenCashStoreUI()
	{
		ShopGachaRetry.Instance.Close();
	}

	private void OpenShopGachaRetry()
	{
		// The retry dialog opens only for a stored reply that was paid with cash.
		if (this.responseResult == null)
		{
			return;
		}
		if (!this.responseResult.m_bUseCash)
		{
			return;
		}
		ShopGachaRetry.Instance.Open(this.responseResult);
		Debug.Log("OpenGachaRetry");
	}

	public bool IsGachaItemViewIdle()
	{
		return this.mGachaItemView.IsIdle();
	}

	public GachaItemView GetGachaItemView()
	{
		return this.mGachaItemView;
	}

	public void OnRefreshExpectancyItems(bool playShakeEffect)
	{
		// Only records the request; Update fires the shake once the view is idle.
		this.mShakeGachaItem = true;
		this.mPlayShakeEffect = playShakeEffect;
	}

	public void CompleteGachaResult()
	{
		if (this.responseResult == null)
		{
			return;
		}
		// Wealth and the key time count are copied from the reply only on success; the item
		// branches below run either way.
		if (this.responseResult.m_nResult == (int)DnProtocol.eResult.SUCCESS)
		{
			Task<PlayerTask>.Instance.Inventory.SetWealth(this.responseResult.m_nResultGold, this.responseResult.m_nResultChargeCash, this.responseResult.m_nResultGameCash, this.responseResult.m_nResultStar);
			Task<TimeCountTask>.Instance.SetTimeCount(eTIME_COUNT.KEY, this.responseResult.m_nResultKey, -1);
		}
		// An ItemID and Count of 0 with a positive SerialID is shown as a message with SerialID
		// formatted as an amount, and no item is added.
		if (this.responseResult.m_kResultItem.ItemID == 0 && this.responseResult.m_kResultItem.Count == 0 && this.responseResult.m_kResultItem.SerialID > 0L)
		{
			string msg = string.Format(Singleton<UIStringMng>.Instance.GetString(6105), Singleton<UIStringMng>.Instance.GetString(1408) + string.Format(" {0:#,0}", this.responseResult.m_kResultItem.SerialID));
			LineMessage.Show(msg, 3f, null);
		}
		else if (!Task<PlayerTask>.Instance.Inventory.SetItem(this.responseResult.m_kResultItem))
		{
			Debug.Log("CompleteGachaResult SetItem False");
		}
		else
		{
			DnItem dnItem = DnItem.Create(this.responseResult.m_kResultItem, false);
			if (dnItem != null)
			{
				string msg2 = string.Format("{0}{1}{2}", XMLString.MakeBeginUIString(6105), XMLString.MakeItem(dnItem), XMLString.MakeEndUIString());
				LineMessage.Show(msg2, 3f, null);
				GetItemUI getItemUI = MonoSingleton<UIManager>.instance.OpenUI(UIList.GetItemUI) as GetItemUI;
				getItemUI.Set(dnItem, false, false);
			}
		}
	}

	/// <summary>
	/// Ignored while busy; the first checked tab moves the frame and sets the scroll column.
	/// </summary>
	private void OnActivateTab()
	{
		if (!this.mGachaItemView.IsIdle())
		{
			return;
		}
		for (int i = 0; i < this.mLstBtnColumn.Length; i++)
		{
			if (this.mLstBtnColumn[i].isChecked)
			{
				this.UpdateGachaItemColumnFramePosition(i);
				break;
			}
		}
	}

	private void UpdateGachaItemColumnFramePosition(int index)
	{
		// Indexes of 4 or more are ignored because only four tabs exist.
		if (index >= 4)
		{
			return;
		}
		Vector3 localPosition = this.mGachaItemColumnFrame.transform.localPosition;
		// Only x is copied from the tab, so the frame keeps its own y and z.
		localPosition.x = this.mLstBtnColumn[index].transform.localPosition.x;
		this.mGachaItemColumnFrame.transform.localPosition = localPosition;
		this.mGachaItemView.SetScrollColumnIndex(index);
	}

	public void ShakeGachaItemColumnFrame()
	{
		// Enabling, resetting and then playing restarts the shake from the beginning on each call.
		this.mGachaItemColumnFrameShake.enabled = true;
		this.mGachaItemColumnFrameShake.Reset();
		this.mGachaItemColumnFrameShake.Play(true);
	}
}
