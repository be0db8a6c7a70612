/*
 * Shows the player's gold, cash, key, star, stage-star and PvP-ticket counts in the HUD, with
 * animated count changes, refill countdowns and a mail alarm. Each Update polls the inventory and
 * task counters and compares them with cached last-seen values. On a change it queues an
 * UpdateCapacity entry, replacing any pending one for that label, and may spawn a one-shot effect
 * on the button. ProcessCapacity then steps every entry, counting the label towards the new value
 * while the icon wobbles, and removes it when done. Awake must find the child widgets before Start
 * records icon scales and fetches PlayerTask, and Update does nothing until PlayerTask is set.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

internal class HUD_MoneyUI : MonoBehaviour
{
	/// <summary>
	/// One running change animation for a single label. The wobble timer (delta, maxDelta) and the
	/// counting timer (valueDelta, maxValueDelta) run side by side.
	/// </summary>
	public class UpdateCapacity
	{
		public UILabel label;

		public UIImageButton button;

		public long prevValue;

		public long curValue;

		public UISprite icon;

		public Vector3 origScale;

		/// <summary>
		/// Seconds left of icon wobble; Update starts it at 1 and the entry finishes once it
		/// reaches zero.
		/// </summary>
		public float delta;

		public float valueDelta;

		public float maxValueDelta;

		/// <summary>
		/// -1 marks an entry that ProcessCapacity has not yet started; its first tick copies delta
		/// here and sizes the counting timer.
		/// </summary>
		public float maxDelta = -1f;

		/// <summary>
		/// -1 leaves the button as it is after the animation. In a dungeon this becomes 1, so the
		/// button is shown for the change and hidden one second after the count ends.
		/// </summary>
		public float hideDelta = -1f;
	}

	/// <summary>
	/// None means every button except Ticket in ForceActivateButton; LoopButtonEffect spawns
	/// nothing for it.
	/// </summary>
	public enum Type
	{
		None,
		Gold,
		Cash,
		Ticket,
		Key,
		Star,
		StageStar
	}

	private static HUD_MoneyUI m_Instance;

	/// <summary>
	/// Passed to UIMng.LoadDeactiveUI when Instance is read before any HUD_MoneyUI has run Awake.
	/// </summary>
	public static string _MY_NAME = "HUD_GoldCash";

	private UILabel mGold;

	private UILabel mCash;

	private UILabel mKey;

	private UILabel mStar;

	private UILabel mStageStar;

	private UILabel mTicket;

	private PlayerTask mPlayerTask;

	private UIImageButton mButtonKey;

	private UIImageButton mButtonCash;

	private UIImageButton mButtonGold;

	private UIImageButton mButtonStar;

	private UIImageButton mButtonStageStar;

	private UIImageButton mButtonTicket;

	private UISprite mGoldIcon;

	private UISprite mCashIcon;

	private UISprite mKeyIcon;

	private UISprite mStarIcon;

	private UISprite mStageStarIcon;

	private UISprite mTicketIcon;

	private UILabel mRemainTime;

	private UILabel mRemainTimePvP;

	private GameObject mgoGoldEffect;

	private GameObject mgoTicketEffect;

	private GameObject mgoStarEffect;

	private GameObject mgoStageStarEffect;

	private StringBuilder remainTimeStr = new StringBuilder();

	private StringBuilder remainTimeStrPvP = new StringBuilder();

	/// <summary>
	/// These sentinels differ from any real count, so the first Update queues an entry for every
	/// label, counting from the sentinel to the current value.
	/// </summary>
	private long mUpdateGold = -1L;

	private long mUpdateCash = -1L;

	private short mUpdateKey = short.MaxValue;

	private long mUpdateStar = -1L;

	private int mUpdateStageStar = -1;

	private int mUpdateTicket = -1;

	/// <summary>
	/// Real scales are read in Start; an icon is reset to its scale when its wobble ends.
	/// </summary>
	private Vector3 mOrigGoldScale = Vector3.zero;

	private Vector3 mOrigCashScale = Vector3.zero;

	private Vector3 mOrigKeyScale = Vector3.zero;

	private Vector3 mOrigStarScale = Vector3.zero;

	private Vector3 mOrigStageStarScale = Vector3.zero;

	private Vector3 mOrigTicketScale = Vector3.zero;

	/// <summary>
	/// Holds at most one entry per label, because Update removes a label's pending entry before
	/// adding a new one.
	/// </summary>
	private List<UpdateCapacity> listUpdate = new List<UpdateCapacity>();

	/// <summary>
	/// One slot per change effect (0 gold, 1 ticket, 2 cash, 3 key, 4 star, 5 stage star). While a
	/// slot holds a live object, PlayEffect with that index spawns nothing.
	/// </summary>
	private GameObject[] effectIdx = new GameObject[6];

	private UIImageButton mimgbtnMail;

	private GameObject postAlarmPoint;

	private UILabel postCount;

	private TweenColorAllChild m_PostTween;

	/// <summary>
	/// Last post flag sent to the tween, so SetTweenFlag is called only when the flag changes.
	/// </summary>
	private bool m_bPostEffect;

	private GameObject starGuideEffect;

	public static bool _IS_INSTANCED => m_Instance != null;

	/// <summary>
	/// Reading this may trigger loading the HUD in a deactivated state, and it can still return
	/// null if no instance has run Awake yet.
	/// </summary>
	public static HUD_MoneyUI Instance
	{
		get
		{
			if (m_Instance == null && Singleton<UIMng>.Instance != null)
			{
				Singleton<UIMng>.Instance.LoadDeactiveUI(_MY_NAME);
			}
			return m_Instance;
		}
	}

	/// <summary>
	/// Key and ticket countdown labels are searched under their buttons, so those buttons must be
	/// found first. The guide effects are shared prefabs from DnGameAttribute; PlayEffect clones
	/// them and never moves the originals.
	/// </summary>
	private void Awake()
	{
		m_Instance = this;
		mGold = SundriesFunc.GetComponentInChildren<UILabel>(base.gameObject, "Label_Gold", false);
		mCash = SundriesFunc.GetComponentInChildren<UILabel>(base.gameObject, "Label_Cash", false);
		mKey = SundriesFunc.GetComponentInChildren<UILabel>(base.gameObject, "Label_Key", false);
		mStar = SundriesFunc.GetComponentInChildren<UILabel>(base.gameObject, "Label_Star", false);
		mStageStar = SundriesFunc.GetComponentInChildren<UILabel>(base.gameObject, "Label_StageStar", false);
		mTicket = SundriesFunc.GetComponentInChildren<UILabel>(base.gameObject, "Label_Ticket", false);
		mGoldIcon = SundriesFunc.GetComponentInChildren<UISprite>(base.gameObject, "GoldIcon", false);
		mCashIcon = SundriesFunc.GetComponentInChildren<UISprite>(base.gameObject, "CashIcon", false);
		mKeyIcon = SundriesFunc.GetComponentInChildren<UISprite>(base.gameObject, "KeyIcon", false);
		mStarIcon = SundriesFunc.GetComponentInChildren<UISprite>(base.gameObject, "StarIcon1", false);
		mStageStarIcon = SundriesFunc.GetComponentInChildren<UISprite>(base.gameObject, "StageStarIcon1", false);
		mTicketIcon = SundriesFunc.GetComponentInChildren<UISprite>(base.gameObject, "TicketIcon1", false);
		mButtonCash = SundriesFunc.GetComponentInChildren<UIImageButton>(base.gameObject, "Button_Cash", false);
		mButtonKey = SundriesFunc.GetComponentInChildren<UIImageButton>(base.gameObject, "Button_Key", false);
		mButtonGold = SundriesFunc.GetComponentInChildren<UIImageButton>(base.gameObject, "Button_Gold", false);
		mButtonStar = SundriesFunc.GetComponentInChildren<UIImageButton>(base.gameObject, "Button_Star", false);
		mButtonStageStar = SundriesFunc.GetComponentInChildren<UIImageButton>(base.gameObject, "Button_StageStar", false);
		mButtonTicket = SundriesFunc.GetComponentInChildren<UIImageButton>(base.gameObject, "Button_Ticket", false);
		mRemainTime = SundriesFunc.GetComponentInChildren<UILabel>(mButtonKey.gameObject, "Time", false);
		mRemainTimePvP = SundriesFunc.GetComponentInChildren<UILabel>(mButtonTicket.gameObject, "Time", false);
		mgoGoldEffect = Singleton<DnGameAttribute>.Instance.uiGuideEffect[2];
		mgoTicketEffect = Singleton<DnGameAttribute>.Instance.uiGuideEffect[7];
		mgoStarEffect = Singleton<DnGameAttribute>.Instance.uiGuideEffect[4];
		mgoStageStarEffect = Singleton<DnGameAttribute>.Instance.uiGuideEffect[3];
		mimgbtnMail = SundriesFunc.GetComponentInChildren<UIImageButton>(base.gameObject, "Button_Mail", false);
		postAlarmPoint = SundriesFunc.FindChildObject(mimgbtnMail.gameObject, "AlarmPoint");
		postCount = SundriesFunc.GetComponentInChildren<UILabel>(postAlarmPoint, "Point", false);
		m_PostTween = SundriesFunc.GetComponentInChildren<TweenColorAllChild>(base.gameObject, "Button_Mail", false);
		m_PostTween.enabled = false;
		// Star-guide particle sits under the stage-star button, pushed to z -10, and stays hidden
		// until Update finds a new stage-star reward in the village.
		starGuideEffect = NGUITools.AddChild(mButtonStageStar.gameObject, Singleton<EtResMng>.Instance.Load<GameObject>("Particle@/Actor/dungeon/dungeon_ui_particle/dungeon_ui_particle_01_01_prefab"));
		starGuideEffect.transform.localPosition = new Vector3(0f, 0f, -10f);
		starGuideEffect.transform.localScale = Vector3.one;
		starGuideEffect.SetActive(value: false);
	}

	/// <summary>
	/// Runs after Awake, so the icon sprites already exist.
	/// </summary>
	private void Start()
	{
		mOrigGoldScale = mGoldIcon.cachedTransform.localScale;
		mOrigCashScale = mCashIcon.cachedTransform.localScale;
		mOrigKeyScale = mKeyIcon.cachedTransform.localScale;
		mOrigStarScale = mStarIcon.cachedTransform.localScale;
		mOrigStageStarScale = mStageStarIcon.cachedTransform.localScale;
		mOrigTicketScale = mTicketIcon.cachedTransform.localScale;
		mPlayerTask = Singleton<TaskManager>.Instance.GetTask<PlayerTask>();
	}

	/// <summary>
	/// Dungeon hides all six buttons, character creation hides all but cash, and the village hides
	/// only the ticket button; other scenes change none. Only the stage-star button component is
	/// disabled here, not its object.
	/// </summary>
	private void OnEnable()
	{
		switch (DnMainFrame.sceneType)
		{
		case DnMainFrame.SceneType.dungeon:
			DnGUITools.SetActive(mButtonKey.gameObject, isActive: false);
			DnGUITools.SetActive(mButtonCash.gameObject, isActive: false);
			DnGUITools.SetActive(mButtonGold.gameObject, isActive: false);
			DnGUITools.SetActive(mButtonStar.gameObject, isActive: false);
			DnGUITools.SetActive(mButtonStageStar.gameObject, isActive: false);
			DnGUITools.SetActive(mButtonTicket.gameObject, isActive: false);
			break;
		case DnMainFrame.SceneType.createCharacter:
			DnGUITools.SetActive(mButtonKey.gameObject, isActive: false);
			DnGUITools.SetActive(mButtonGold.gameObject, isActive: false);
			DnGUITools.SetActive(mButtonStar.gameObject, isActive: false);
			DnGUITools.SetActive(mButtonStageStar.gameObject, isActive: false);
			DnGUITools.SetActive(mButtonTicket.gameObject, isActive: false);
			break;
		case DnMainFrame.SceneType.village:
			DnGUITools.SetActive(mButtonTicket.gameObject, isActive: false);
			break;
		}
		mButtonStageStar.enabled = false;
	}

	private void Update()
	{
		if (mPlayerTask == null)
		{
			return;
		}
		// Every counter below follows the same pattern: drop the pending entry, queue a new one
		// from the cached value, update the cache, spawn the effect if the button is visible. If
		// gold goes 100→200 and then 250 during the count, the new entry counts 200→250, so the
		// first count jumps to its end.
		if (mUpdateGold != mPlayerTask.Inventory.Gold)
		{
			UpdateCapacity updateCapacity = listUpdate.Find((UpdateCapacity p) => p.label == mGold);
			if (updateCapacity != null)
			{
				listUpdate.Remove(updateCapacity);
			}
			listUpdate.Add(new UpdateCapacity
			{
				label = mGold,
				button = mButtonGold,
				prevValue = mUpdateGold,
				curValue = mPlayerTask.Inventory.Gold,
				icon = mGoldIcon,
				origScale = mOrigGoldScale,
				delta = 1f
			});
			mUpdateGold = mPlayerTask.Inventory.Gold;
			if (mButtonGold.gameObject.active)
			{
				PlayEffect(mgoGoldEffect, mButtonGold.transform, new Vector3(0f, 0f, 0f), 0);
			}
		}
		int currentCount = Task<TimeCountTask>.Instance.GetCurrentCount(eTIME_COUNT.PVP);
		if (mUpdateTicket != currentCount)
		{
			UpdateCapacity updateCapacity2 = listUpdate.Find((UpdateCapacity p) => p.label == mTicket);
			if (updateCapacity2 != null)
			{
				listUpdate.Remove(updateCapacity2);
			}
			listUpdate.Add(new UpdateCapacity
			{
				label = mTicket,
				button = mButtonTicket,
				prevValue = mUpdateTicket,
				curValue = currentCount,
				icon = mTicketIcon,
				origScale = mOrigTicketScale,
				delta = 1f
			});
			mUpdateTicket = currentCount;
			if (mButtonTicket.gameObject.active)
			{
				PlayEffect(mgoTicketEffect, mButtonTicket.transform, new Vector3(0f, 0f, 0f), 1);
			}
		}
		if (mUpdateCash != mPlayerTask.Inventory.Cash)
		{
			UpdateCapacity updateCapacity3 = listUpdate.Find((UpdateCapacity p) => p.label == mCash);
			if (updateCapacity3 != null)
			{
				listUpdate.Remove(updateCapacity3);
			}
			listUpdate.Add(new UpdateCapacity
			{
				label = mCash,
				button = mButtonCash,
				prevValue = mUpdateCash,
				curValue = mPlayerTask.Inventory.Cash,
				icon = mCashIcon,
				origScale = mOrigCashScale,
				delta = 1f
			});
			mUpdateCash = mPlayerTask.Inventory.Cash;
			if (mButtonCash.gameObject.active)
			{
				// Cash reuses the gold effect prefab but keeps its own slot, 2.
				PlayEffect(mgoGoldEffect, mButtonCash.transform, Vector3.zero, 2);
			}
		}
		short currentCount2 = Task<TimeCountTask>.Instance.GetCurrentCount(eTIME_COUNT.KEY);
		if (mUpdateKey != currentCount2)
		{
			UpdateCapacity updateCapacity4 = listUpdate.Find((UpdateCapacity p) => p.label == mKey);
			if (updateCapacity4 != null)
			{
				listUpdate.Remove(updateCapacity4);
			}
			listUpdate.Add(new UpdateCapacity
			{
				label = mKey,
				button = mButtonKey,
				prevValue = mUpdateKey,
				curValue = currentCount2,
				icon = mKeyIcon,
				origScale = mOrigKeyScale,
				delta = 1f
			});
			mUpdateKey = currentCount2;
			if (mButtonKey.gameObject.active)
			{
				// Key reuses the ticket effect prefab in slot 3.
				PlayEffect(mgoTicketEffect, mButtonKey.transform, new Vector3(0f, 0f, 0f), 3);
			}
		}
		if (mUpdateStar != mPlayerTask.Inventory.Star)
		{
			UpdateCapacity updateCapacity5 = listUpdate.Find((UpdateCapacity p) => p.label == mStar);
			if (updateCapacity5 != null)
			{
				listUpdate.Remove(updateCapacity5);
			}
			listUpdate.Add(new UpdateCapacity
			{
				label = mStar,
				button = mButtonStar,
				prevValue = mUpdateStar,
				curValue = mPlayerTask.Inventory.Star,
				icon = mStarIcon,
				origScale = mOrigStarScale,
				delta = 1f
			});
			mUpdateStar = mPlayerTask.Inventory.Star;
			if (mButtonStar.gameObject.active)
			{
				PlayEffect(mgoStarEffect, mButtonStar.transform, new Vector3(0f, 0f, 0f), 4);
			}
		}
		int totalClearRankCount = Task<DungeonTask>.Instance.GetTotalClearRankCount();
		if (mUpdateStageStar != totalClearRankCount)
		{
			UpdateCapacity updateCapacity6 = listUpdate.Find((UpdateCapacity p) => p.label == mStageStar);
			if (updateCapacity6 != null)
			{
				listUpdate.Remove(updateCapacity6);
			}
			listUpdate.Add(new UpdateCapacity
			{
				label = mStageStar,
				button = mButtonStageStar,
				prevValue = mUpdateStageStar,
				curValue = totalClearRankCount,
				icon = mStageStarIcon,
				origScale = mOrigStageStarScale,
				delta = 1f
			});
			mUpdateStageStar = totalClearRankCount;
			// Stage-star text is set at once, but the queued entry overwrites it on its next tick
			// and counts from the old value.
			mStageStar.text = $"{mUpdateStageStar:#,0}";
			if (mButtonStageStar.gameObject.active)
			{
				PlayEffect(mgoStageStarEffect, mButtonStageStar.transform, new Vector3(0f, 0f, 0f), 5);
			}
			// Star-guide particle is refreshed only in the village and only when the stage-star
			// total changes.
			if (DnMainFrame.sceneType == DnMainFrame.SceneType.village)
			{
				starGuideEffect.SetActive(Task<DungeonTask>.Instance.IsNewStageStarReward());
			}
		}
		// Shows "Max" when full, otherwise m:ss. With 3725 seconds left, 3725 % 3600 = 125 gives
		// "2:05", so whole hours are dropped. A negative remainder is clamped and shows "0:00".
		if (Task<TimeCountTask>.Instance.IsFullCount(eTIME_COUNT.KEY))
		{
			remainTimeStr.Remove(0, remainTimeStr.Length);
			remainTimeStr.Append("Max");
		}
		else
		{
			int remainSeconds = Task<TimeCountTask>.Instance.GetRemainUpdteSeconds(eTIME_COUNT.KEY);
			if (remainSeconds < 0)
			{
				remainSeconds = 0;
			}
			remainTimeStr.Remove(0, remainTimeStr.Length);
			int minutes = remainSeconds % 3600 / 60;
			int seconds = remainSeconds % 60;
			remainTimeStr.Append($"{minutes}:{seconds:0#}");
		}
		if (null != mRemainTime)
		{
			mRemainTime.text = remainTimeStr.ToString();
		}
		// PvP countdown uses the same format and hour dropping as the key countdown above.
		if (Task<TimeCountTask>.Instance.IsFullCount(eTIME_COUNT.PVP))
		{
			remainTimeStrPvP.Remove(0, remainTimeStrPvP.Length);
			remainTimeStrPvP.Append("Max");
		}
		else
		{
			int remainSecondsPvP = Task<TimeCountTask>.Instance.GetRemainUpdteSeconds(eTIME_COUNT.PVP);
			if (remainSecondsPvP < 0)
			{
				remainSecondsPvP = 0;
			}
			remainTimeStrPvP.Remove(0, remainTimeStrPvP.Length);
			int minutesPvP = remainSecondsPvP % 3600 / 60;
			int secondsPvP = remainSecondsPvP % 60;
			remainTimeStrPvP.Append($"{minutesPvP}:{secondsPvP:0#}");
		}
		if (null != mRemainTimePvP)
		{
			mRemainTimePvP.text = remainTimeStrPvP.ToString();
		}
		bool postFlag = GameUIGuide.GetPostFlag();
		if (m_bPostEffect != postFlag)
		{
			GameUIGuide.SetTweenFlag(m_PostTween, postFlag, 5);
			m_bPostEffect = postFlag;
		}
		// Runs after all counters are checked, so entries queued this frame start their first tick
		// at once.
		ProcessCapacity();
	}

	/// <summary>
	/// Alarm shows only while the mail button is active, new mail is waiting and the scene is the
	/// village. The text is "New" for any positive count.
	/// </summary>
	private void LateUpdate()
	{
		if (postAlarmPoint.transform.parent.gameObject.active)
		{
			int newPostCount = Task<PostTask>.Instance.newPostCount;
			newPostCount = Mathf.Min(newPostCount, 99);
			if (postCount && newPostCount > 0)
			{
				postCount.text = "New";
			}
			SundriesFunc.SetActivate(postAlarmPoint, (newPostCount != 0 && DnMainFrame.sceneType == DnMainFrame.SceneType.village) ? true : false);
		}
		else
		{
			NGUITools.SetActive(postAlarmPoint, state: false);
		}
		// Mail button is active and enabled only in the player's own village, and is updated only
		// when that state changes.
		if (mimgbtnMail.enabled != Task<VillageTask>.Instance.IsMyVillage)
		{
			DnGUITools.SetActiveEnabled(mimgbtnMail.gameObject, Task<VillageTask>.Instance.IsMyVillage);
		}
	}

	/// <summary>
	/// On an entry's first tick the counting time is min(0.1 + |cur - prev| × 0.05, 1) seconds. A
	/// change of 4 counts in 0.3 s, and any change of 18 or more takes the full second.
	/// </summary>
	private void ProcessCapacity()
	{
		Vector3 origScale = Vector3.zero;
		for (int i = 0; i < listUpdate.Count; i++)
		{
			UpdateCapacity updateCapacity = listUpdate[i];
			if (updateCapacity.maxDelta == -1f)
			{
				updateCapacity.maxDelta = updateCapacity.delta;
				updateCapacity.valueDelta = (updateCapacity.maxValueDelta = Mathf.Min(0.1f + Mathf.Abs(updateCapacity.curValue - updateCapacity.prevValue) * 0.05f, 1f));
				if (DnMainFrame.sceneType == DnMainFrame.SceneType.dungeon)
				{
					// In a dungeon all buttons were hidden by OnEnable, so the changed button is
					// shown for the animation.
					DnGUITools.SetActive(updateCapacity.button.gameObject, isActive: true);
					updateCapacity.hideDelta = 1f;
				}
			}
			updateCapacity.delta -= Time.deltaTime;
			updateCapacity.valueDelta -= Time.deltaTime;
			if (updateCapacity.valueDelta <= 0f)
			{
				updateCapacity.valueDelta = 0f;
			}
			// Wobble over: set the final text and scale. An entry with hide time left stays in the
			// list until that runs out and the button is hidden. The index steps back because
			// Remove shifts later entries down.
			if (updateCapacity.delta <= 0f)
			{
				updateCapacity.label.text = $"{updateCapacity.curValue:#,0}";
				updateCapacity.icon.cachedTransform.localScale = updateCapacity.origScale;
				if (updateCapacity.hideDelta > 0f)
				{
					updateCapacity.hideDelta -= Time.deltaTime;
					if (updateCapacity.hideDelta > 0f)
					{
						continue;
					}
					DnGUITools.SetActive(updateCapacity.button.gameObject, isActive: false);
				}
				listUpdate.Remove(updateCapacity);
				i--;
				continue;
			}
			origScale = updateCapacity.origScale;
			// Added scale is sin(elapsed × 10) × 20 × remaining, so the swing fades linearly to
			// zero over the second. At elapsed 0.157 s, sin ≈ 1 and remaining 0.843 add about 16.9
			// to x and y.
			float wobble = Mathf.Sin((updateCapacity.maxDelta - updateCapacity.delta) * 10f) * (20f * updateCapacity.delta);
			origScale.x += wobble;
			origScale.y += wobble;
			updateCapacity.icon.cachedTransform.localScale = origScale;
			// Linear count from prev to cur over the counting time. With 100→104 and 0.3 s, after
			// 0.15 s: 100 + 4 / 0.3 × 0.15 = 102. Once valueDelta clamps to 0, the label holds cur
			// while the icon keeps wobbling.
			int value = (int)(updateCapacity.prevValue + (updateCapacity.curValue - updateCapacity.prevValue) / updateCapacity.maxValueDelta * (updateCapacity.maxValueDelta - updateCapacity.valueDelta));
			updateCapacity.label.text = $"{value:#,0}";
		}
	}

	private void OnButtonCash()
	{
		MonoSingleton<UIManager>.instance.OpenUI(UIList.Shop_CashStoreUI);
	}

	/// <summary>
	/// Opens the purchase popup only when the wealth table has entry 1; otherwise the click does
	/// nothing. Key and ticket do the same with entries 3 and 7.
	/// </summary>
	private void OnButtonGold()
	{
		if (Task<ItemStoreTask>.Instance.m_DicWealthInfo.ContainsKey(1))
		{
			((GoldBuyUI)MonoSingleton<UIManager>.instance.OpenUI(UIList.GoldBuyUI)).Disp(Task<ItemStoreTask>.Instance.m_DicWealthInfo[1]);
		}
	}

	private void OnButtonKey()
	{
		if (Task<ItemStoreTask>.Instance.m_DicWealthInfo.ContainsKey(3))
		{
			((GoldBuyUI)MonoSingleton<UIManager>.instance.OpenUI(UIList.GoldBuyUI)).Disp(Task<ItemStoreTask>.Instance.m_DicWealthInfo[3]);
		}
	}

	private void OnButtonTicket()
	{
		if (Task<ItemStoreTask>.Instance.m_DicWealthInfo.ContainsKey(7))
		{
			((GoldBuyUI)MonoSingleton<UIManager>.instance.OpenUI(UIList.GoldBuyUI)).Disp(Task<ItemStoreTask>.Instance.m_DicWealthInfo[7]);
		}
	}

	public void ShowCashButton(bool bShow)
	{
		DnGUITools.SetActive(mButtonCash.gameObject, bShow);
	}

	/// <summary>
	/// Spawns a clone 0.1 units in front of the parent on the gui layer, then parents it, adds the
	/// offset in local space and tilts it 90° about x. An index of -1 skips tracking, so every call
	/// spawns a new clone.
	/// </summary>
	private void PlayEffect(GameObject goOrigEffect, Transform parent, Vector3 vOffset, int idx = -1)
	{
		if (idx >= 0 && effectIdx[idx] != null)
		{
			return;
		}
		GameObject gameObject = SundriesFunc.Instantiate(goOrigEffect);
		if (null == gameObject)
		{
			return;
		}
		SundriesFunc.ChangeLayer(gameObject, "gui");
		gameObject.transform.position = new Vector3(parent.position.x, parent.position.y, parent.position.z - 0.1f);
		gameObject.transform.parent = parent;
		gameObject.transform.localPosition += vOffset;
		gameObject.transform.localRotation = Quaternion.Euler(new Vector3(90f, 0f, 0f));
		if (idx >= 0)
		{
			effectIdx[idx] = gameObject;
		}
	}

	public void SetAnchorDepth(float fValue)
	{
	}

	/// <summary>
	/// Changes all six buttons at once with forceCall off.
	/// </summary>
	public void ForceEnableButton(bool bEnable)
	{
		DnGUITools.SetActiveEnabled(mButtonKey.gameObject, bEnable, forceCall: false);
		DnGUITools.SetActiveEnabled(mButtonCash.gameObject, bEnable, forceCall: false);
		DnGUITools.SetActiveEnabled(mButtonGold.gameObject, bEnable, forceCall: false);
		DnGUITools.SetActiveEnabled(mButtonStar.gameObject, bEnable, forceCall: false);
		DnGUITools.SetActiveEnabled(mButtonStageStar.gameObject, bEnable, forceCall: false);
		DnGUITools.SetActiveEnabled(mButtonTicket.gameObject, bEnable, forceCall: false);
	}

	public void ForceActivateButton(Type eType, bool bEnable)
	{
		switch (eType)
		{
		case Type.Gold:
			DnGUITools.SetActive(mButtonGold.gameObject, bEnable);
			break;
		case Type.Cash:
			DnGUITools.SetActive(mButtonCash.gameObject, bEnable);
			break;
		case Type.Key:
			DnGUITools.SetActive(mButtonKey.gameObject, bEnable);
			break;
		case Type.Ticket:
			DnGUITools.SetActive(mButtonTicket.gameObject, bEnable);
			break;
		case Type.Star:
			DnGUITools.SetActive(mButtonStar.gameObject, bEnable);
			break;
		case Type.StageStar:
			DnGUITools.SetActive(mButtonStageStar.gameObject, bEnable);
			break;
		case Type.None:
			DnGUITools.SetActive(mButtonKey.gameObject, bEnable);
			DnGUITools.SetActive(mButtonCash.gameObject, bEnable);
			DnGUITools.SetActive(mButtonGold.gameObject, bEnable);
			DnGUITools.SetActive(mButtonStar.gameObject, bEnable);
			DnGUITools.SetActive(mButtonStageStar.gameObject, bEnable);
			break;
		}
	}

	/// <summary>
	/// Coroutine is started and stopped by name, so its method name must match these strings.
	/// </summary>
	public void StopButtonEffect()
	{
		StopCoroutine("LoopButtonEffect");
	}

	/// <summary>
	/// Stopping first leaves at most one loop running; a new type replaces the old one.
	/// </summary>
	public void PlayButtonEffect(Type eType)
	{
		StopCoroutine("LoopButtonEffect");
		StartCoroutine("LoopButtonEffect", eType);
	}

	/// <summary>
	/// Spawns an untracked effect every second, without the slot limit, until StopButtonEffect or
	/// PlayButtonEffect stops it.
	/// </summary>
	protected IEnumerator LoopButtonEffect(Type eType)
	{
		while (true)
		{
			switch (eType)
			{
			case Type.Gold:
				PlayEffect(mgoGoldEffect, mButtonGold.transform, new Vector3(0f, 0f, 0f));
				break;
			case Type.Cash:
				PlayEffect(mgoGoldEffect, mButtonCash.transform, Vector3.zero);
				break;
			case Type.Key:
				PlayEffect(mgoTicketEffect, mButtonKey.transform, new Vector3(0f, 0f, 0f));
				break;
			case Type.Ticket:
				PlayEffect(mgoTicketEffect, mButtonTicket.transform, new Vector3(0f, 0f, 0f));
				break;
			case Type.Star:
				PlayEffect(mgoStarEffect, mButtonStar.transform, new Vector3(0f, 0f, 0f));
				break;
			case Type.StageStar:
				PlayEffect(mgoStageStarEffect, mButtonStageStar.transform, new Vector3(0f, 0f, 0f));
				break;
			}
			yield return new WaitForSeconds(1f);
		}
	}

	/// <summary>
	/// Opening the star guide hides the reward particle until Update finds a new reward again.
	/// </summary>
	private void OpenStarGuideUI()
	{
		if (starGuideEffect.active)
		{
			starGuideEffect.SetActive(value: false);
		}
		StarGuideUI.Instance.Open();
	}

	/// <summary>
	/// A shop already open is closed first, so it reopens on the market tab and category given
	/// here.
	/// </summary>
	private void OpenHeartShop()
	{
		if (ShopUI._IS_INSTANCED && ShopUI.Instance.mIsOpen)
		{
			ShopUI.Instance.Close();
		}
		ShopUI.Instance.Open(CashStoreUI.StoreItemUIType.Market, eMAIN_CATEGORY_TYPE.ITEM, ePURCHASE_CATEGORY_TYPE.DRAGONSTONE);
	}

	/// <summary>
	/// Open is called only when OpenUI returns a window.
	/// </summary>
	private void OnClickMail()
	{
		PostUI postUI = (PostUI)MonoSingleton<UIManager>.instance.OpenUI(UIList.PostUI);
		if ((bool)postUI)
		{
			postUI.Open();
		}
	}
}
