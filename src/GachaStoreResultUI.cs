/*
 * Shows the result of a gacha draw as a popup for one item at a time. Instance loads the UI
 * through UIMng when no instance exists yet, and Awake registers it. A call to OpenUI while the
 * popup is visible is queued. Each OK broadcasts the stored callback message and then opens the
 * oldest queued entry, or hides the popup when the queue is empty. An optional particle effect can
 * play behind the item.
 */
using System.Collections.Generic;
using UnityEngine;

public class GachaStoreResultUI : MonoBehaviour
{
	public static	string _MY_NAME = "Gacha_Store_03";

	public static bool _IS_INSTANCED { get { return m_Instance != null; } }

	/// <summary>
	/// The ignoreQueue flag is not stored here because a queued entry is always reopened with
	/// ignoreQueue set to true.
	/// </summary>
	private struct	QueueInfo
	{
		public DnItem	item;
		public bool		playEffect;
		public bool		selfDestroy;
		public string	callBack;

		public QueueInfo(DnItem kItem, bool bPlayEffect, bool bSelfDestroy, string strCallback) { item = kItem; playEffect = bPlayEffect; selfDestroy = bSelfDestroy; callBack = strCallback; }
	}

	private static GachaStoreResultUI	m_Instance = null;

	private ItemDetailInfo							itemDetailInfo;
	private GameObject								mgoEffect = null;
	private TweenScale								mtsOpenAni;
	private string									onOkCallback = string.Empty;
	private List<QueueInfo>							listQueue = new List<QueueInfo>();


	public static GachaStoreResultUI Instance
	{
		get
		{
			if (m_Instance == null)
			{
				if (null != Singleton<UIMng>.Instance)
				{
					Singleton<UIMng>.Instance.LoadDeactiveUI(_MY_NAME);
				}
			}
			return m_Instance;
		}
	}

	void Awake()
	{
		m_Instance = this;

		itemDetailInfo = SundriesFunc.GetComponent<ItemDetailInfo>(gameObject);
		mtsOpenAni = SundriesFunc.GetComponentInChildren<TweenScale>(gameObject, null);
		mgoEffect = Singleton<EtResMng>.Instance.Load<GameObject>("Particle@/Common/village_select_pc/village_select_pc_effect03_prefab", false);
	}

	public  bool			HasQueue()			{ return listQueue.Count > 0 ? true : false; }
	/// <summary>
	/// This reads index 0 without a check, so call it only after HasQueue returns true. Entries are
	/// taken in first-in, first-out order.
	/// </summary>
	public  void			OpenQueue()			{ QueueInfo kQueue = listQueue[0]; listQueue.RemoveAt(0); OpenUI(kQueue.item, kQueue.playEffect, true, kQueue.selfDestroy, kQueue.callBack); }
	public  void			OpenUI(DnItem item, bool playEffect = true, bool ignoreQueue = false, bool selfDestroy = false, string callBack = null)
	{
		if (null == item)
		{
			Debug.Log("GachaStoreResultUI : NULL ITEM");
			return;
		}

		// The popup's own active state serves as the busy flag, so a second result that arrives
		// while one is on screen waits in the queue.
		if (false == ignoreQueue && true == gameObject.active)
		{
			QueueInfo kQueue = new QueueInfo(item, playEffect, selfDestroy, callBack);
			listQueue.Add(kQueue);
			return;
		}

		gameObject.SetActiveRecursively(true);

		DnItem itemHuman = DnActor.s_LocalActor.PartsBody.GetParts(item);

		itemDetailInfo.SetItem(item, itemHuman);

		// The item is destroyed only after SetItem has read it, so with selfDestroy the caller
		// hands the item object over to this popup.
		if (selfDestroy)
			GameObject.DestroyImmediate(item.gameObject);

		if (mtsOpenAni)
		{
			mtsOpenAni.Reset();
			mtsOpenAni.Play(true);
		}

		if (playEffect == true)
			PlayEffect();

		this.onOkCallback = callBack;
	}

	private void OnOK()
	{
		if (string.IsNullOrEmpty(this.onOkCallback) == false)
		{
			// The callback is broadcast before the next queued result opens, so each result's
			// callback fires once, when its own OK is pressed.
			EtMessenger.Broadcast(this.onOkCallback, MessengerMode.DONT_REQUIRE_LISTENER);
		}
		
		this.onOkCallback = string.Empty;
		
		if (listQueue.Count > 0)
		{
			OpenQueue();
		}
		else
		{
			gameObject.SetActiveRecursively(false);
		}
	}

	private void PlayEffect()
	{
		GameObject goEffect = SundriesFunc.Instantiate(mgoEffect);
		if (null == goEffect) return;

		SundriesFunc.ChangeLayer(goEffect, "gui");

		UIPanel panelBack = SundriesFunc.GetComponentInChildren<UIPanel>(gameObject, "Panel_Back");

		goEffect.transform.parent = this.gameObject.transform;
		// The position of Panel_Back, taken relative to its parent, becomes the effect's local
		// position under this popup, offset by -1 on z.
		goEffect.transform.localPosition = new Vector3(panelBack.transform.localPosition.x, panelBack.transform.localPosition.y, panelBack.transform.localPosition.z-1);
	}
}
