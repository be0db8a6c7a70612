/*
 * Runs the dungeon menu on the HUD. It enables or greys out the raid, nest and altar buttons
 * depending on whether their entry conditions are met, and shows new-content markers where the
 * furthest enterable dungeon differs from the one last clicked. It also pulses a PvP alarm while
 * PvP counts remain. Awake publishes the instance and caches child objects, Start applies button
 * state and markers once, and Update re-checks the make-room guide flag and the PvP count every
 * frame. The static Instance getter asks UIMng to load the UI when none exists yet, and OnDestroy
 * clears the instance and the ACTIVE flag.
 */
using UnityEngine;
using System.Collections.Generic;

public class HUD_DungeonMenuUI : MonoBehaviour
{
	private static HUD_DungeonMenuUI m_Instance;
	/// <summary>
	/// When no instance exists and UIMng is up, asks UIMng to load the UI by _MY_NAME; the return
	/// value is whatever m_Instance holds afterwards, so it is still null if that load did not run
	/// Awake.
	/// </summary>
	public static HUD_DungeonMenuUI Instance {
		get
		{
			if( m_Instance == null && Singleton<UIMng>.Instance != null )
				Singleton<UIMng>.Instance.LoadDeactiveUI(_MY_NAME);

			return m_Instance;
		}
	}

	public static bool ACTIVE;
	
	public static string _MY_NAME = "HUD_DungeonMenuUI";
	/// <summary>
	/// Unlike Instance, this check never triggers a load.
	/// </summary>
	public static bool _IS_INSTANCED { get { return m_Instance != null; } }
	
	private GameObject		pvpAlarmPoint;
	private TweenScale      pvpAlarmTS;
	/// <summary>
	/// Seconds left on the PvP alarm scale tween; it is set to 10 when the remaining count changes,
	/// and Update counts it down and disables the tween at zero.
	/// </summary>
	private float			pvpAlarmDelta;
	/// <summary>
	/// Starts at 0, and Update only compares it when the count is positive, so the first positive
	/// count always starts the tween.
	/// </summary>
	private int				lastUpdatePvPRemainCount;
	private TweenColorAllChild m_MakeRoomTween;
	/// <summary>
	/// Last make-room guide flag applied to m_MakeRoomTween, so the tween is switched only when the
	/// flag changes.
	/// </summary>
	private bool m_MakeRoomEffect;
	private TweenColorAllChild m_MakeNestTween;
	private bool m_MakeNestEffect;
	public bool m_EnablePartyPlayBtn;

	private GameObject m_RaidBtnObj;
	private GameObject m_NestBtnObj;
	private GameObject m_PvPBtnObj;
	private GameObject m_AltarBtnObj;

	void Awake()
	{
		m_Instance = this;
		ACTIVE = true;
		m_RaidBtnObj = SundriesFunc.FindChildObject(this.gameObject, "Button_Raid");
		m_NestBtnObj = SundriesFunc.FindChildObject(this.gameObject, "Button_Nest");
		m_PvPBtnObj = SundriesFunc.FindChildObject(this.gameObject, "Button_PvP");
		m_AltarBtnObj = SundriesFunc.FindChildObject(this.gameObject, "Button_AltarOfDragon");

		// The alarm point is searched under the PvP button, so m_PvPBtnObj must be found first; it
		// starts hidden until Update shows it.
		this.pvpAlarmPoint = SundriesFunc.FindChildObject(m_PvPBtnObj, "AlarmPoint");
		this.pvpAlarmTS = SundriesFunc.GetComponent<TweenScale>(pvpAlarmPoint);
		this.pvpAlarmPoint.SetActiveRecursively(false);

		// Both tweens start disabled; Update turns the make-room tween on or off from the guide
		// flag.
		m_MakeRoomTween = SundriesFunc.GetComponentInChildren<TweenColorAllChild>(gameObject, "Button_MakeRoom", false);
		m_MakeRoomTween.enabled = false;

		m_MakeNestTween = SundriesFunc.GetComponentInChildren<TweenColorAllChild>(gameObject, "Button_Nest", false);
		m_MakeNestTween.enabled = false;
	}

	void Start()
	{
		OnUpdateButtonHidden();
		SetButtons();
		InitAlram();
	}

	/// <summary>
	/// Raid and nest each test entry against the first table row of their dungeon type, so each
	/// type needs at least one row. When a type is locked, its limit text is the name of the stage
	/// whose clear is required.
	/// </summary>
	public void SetButtons()
	{
		// 레이드 버튼 상황 - 마을 입장 조건 만족 체크
		List<ITableHeader> listRaidDungeon = Singleton<DnTableMng>.Instance.Value2ItemList<int>("dungeonset", "_DungeonType", (int)eDUNGEON_TYPE.RAID);
		THdungeonset expRaid = listRaidDungeon[0] as THdungeonset;
		bool isRaidEnable = Task<DungeonTask>.Instance.CanEnterStage(expRaid.TableID);
		string strLimitRaid = string.Empty;
		if (!isRaidEnable)
		{
			THdungeonset lastStage = Singleton<DnTableMng>.Instance.GetItem<THdungeonset>(expRaid._EnterClearID, false);
			strLimitRaid = Singleton<UIStringMng>.Instance.GetString(lastStage._Name);
			if (!string.IsNullOrEmpty(Singleton<UIStringMng>.Instance.GetString((int)eTEXTID.RaidSectionLimit)))
			{
				// Only the part of the name before the first space is passed into the format; for
				// a name like "Cave 3", only "Cave" is passed.
				strLimitRaid = Singleton<UIStringMng>.Instance.GetStringFormat((int)eTEXTID.RaidSectionLimit, strLimitRaid.Split(' ')[0]);
			}
		}
		ButtonSetting(m_RaidBtnObj, isRaidEnable, "Lobby_RaidBT_N", "Lobby_RaidBT_D", strLimitRaid);

		// 둥지 버튼 상황 - 마을 입장 조건 만족 체크
		List<ITableHeader> listNestDungeon = Singleton<DnTableMng>.Instance.Value2ItemList<int>("dungeonset", "_DungeonType", (int)eDUNGEON_TYPE.NEST);
		THdungeonset expNest = listNestDungeon[0] as THdungeonset;
		bool isNestEnable = Task<DungeonTask>.Instance.CanEnterStage(expNest.TableID);
		string strLimitNest = string.Empty;
		if (!isNestEnable)
		{
			THdungeonset lastStage = Singleton<DnTableMng>.Instance.GetItem<THdungeonset>(expNest._EnterClearID, false);
			strLimitNest = Singleton<UIStringMng>.Instance.GetString(lastStage._Name);
			if (!string.IsNullOrEmpty(Singleton<UIStringMng>.Instance.GetString((int)eTEXTID.RaidSectionLimit)))
			{
				strLimitNest = Singleton<UIStringMng>.Instance.GetStringFormat((int)eTEXTID.RaidSectionLimit, strLimitNest.Split(' ')[0]);
			}
		}
		ButtonSetting(m_NestBtnObj, isNestEnable, "Lobby_NestBT_N", "Lobby_NestBT_D", strLimitNest);
		
		// 드래곤의 제단 버튼 상황 - 마을 입장 조건 만족 체크
		THgrowup tbGrowUp = Singleton<DnTableMng>.Instance.Value2Item<int>("growup", "_Type", (int)GrowupType.AltarOfDragon) as THgrowup;
		// Example: with _StageStar at 30, a total clear rank count of 29 keeps the altar locked,
		// and 30 opens it.
		bool isAltarEnable = tbGrowUp._StageStar <= Task<DungeonTask>.Instance.GetTotalClearRankCount();
		string strLimitAltar = isAltarEnable ? string.Empty : Singleton<UIStringMng>.Instance.GetStringFormat(10174, tbGrowUp._StageStar);
		ButtonSetting(m_AltarBtnObj, isAltarEnable, "Lobby_NeverBT_N", "Lobby_NeverBT_D", strLimitAltar);
		// ButtonSetting only recolors this icon, so its visibility is set here and it is shown
		// only while the altar is locked.
		UISprite sprLimitIcon = SundriesFunc.GetComponentInChildren<UISprite>(m_AltarBtnObj, "LimitAltarIcon", false);
		sprLimitIcon.enabled = !isAltarEnable;
	}

	/// <summary>
	/// Tints every widget on the button first, then resets the background, label and icon colors to
	/// fixed values, so those children do not stay gray. Clicks are enabled or disabled, the
	/// background sprite switches between the two names, and the limit label is visible only while
	/// the button is disabled.
	/// </summary>
	private void ButtonSetting( GameObject ButtonObj, bool Enabled, string EnableTex, string DisableTex, string strLimit = "")
	{
		// 버튼 칼라
		UIWidget[] AllWidget = ButtonObj.GetComponentsInChildren<UIWidget>();
		for (int i = 0; i < AllWidget.Length; ++i)
			AllWidget[i].color = Enabled ? Color.white : Color.gray;

		// 버튼 활성화 / 비활성화
		UIButtonMessage uiBtnMsg = ButtonObj.GetComponent<UIButtonMessage>();
		uiBtnMsg.enabled = Enabled;
		// Both UIButtonMessage and UIImageButton must be present on the button.
		UIImageButton uiImgBtn = ButtonObj.GetComponent<UIImageButton>();
		uiImgBtn.enabled = Enabled;

		// 버튼 텍스쳐 & 라벨 세팅
		// 텍스쳐
		UISprite spriteBackground = SundriesFunc.GetComponentInChildren<UISprite>(ButtonObj, "Background", true);
		spriteBackground.color = Color.white;
		spriteBackground.spriteName = Enabled ? EnableTex : DisableTex;
		// 제한 라벨
		UILabel labelLimit = SundriesFunc.GetComponentInChildren<UILabel>(ButtonObj, "LimitLabel", true);
		labelLimit.color = new Color(0.78431374f, 0.19607843f, 0.19607843f, 1.0f);
		labelLimit.text = strLimit;
		labelLimit.enabled = !Enabled;
		// 버튼 이름
		UILabel labelButton = SundriesFunc.GetComponentInChildren<UILabel>(ButtonObj, "Label", true);
		labelButton.color = new Color(0.99215686f, 1f, 0.3372549f, 1.0f);

		UISprite spriteLimitPvPIcon = SundriesFunc.GetComponentInChildren<UISprite>(ButtonObj, "LimitPvPIcon", true);
		// These icons are optional; the Unity bool check skips buttons that lack them, and the
		// same variable is reused for the altar icon.
		if ((bool)spriteLimitPvPIcon)
		{
			spriteLimitPvPIcon.color = Color.white;
		}

		spriteLimitPvPIcon = SundriesFunc.GetComponentInChildren<UISprite>(ButtonObj, "LimitAltarIcon", true);
		if ((bool)spriteLimitPvPIcon)
		{
			spriteLimitPvPIcon.color = Color.white;
		}
	}

	public void InitAlram()
	{
		CheckNewDungeonAlram();
		CheckNewRaidAlram();
		CheckNewNestAlram();
		CheckNewAltarAlram();
	}

	void Update()
	{
		// This guide check runs before the DungeonTask null check, so it keeps working when
		// DungeonTask is absent.
		bool bFlag = GameUIGuide.GetMakeRoomFlag();
		if(m_MakeRoomEffect != bFlag)
		{
			GameUIGuide.SetTweenFlag(m_MakeRoomTween, bFlag);
			m_MakeRoomEffect = bFlag;
		}

		if(null == Task<DungeonTask>.Instance)
		{
			return;
		}

		// The PvP alarm shows only while the count is above zero and the total clear rank count
		// has reached the PVPTagOpen rank.
		int remainCount = Task<TimeCountTask>.Instance.GetCurrentCount(eTIME_COUNT.PVP);
		if (remainCount <= 0)
		{
			this.pvpAlarmPoint.SetActiveRecursively(false);
		}
		else
		{
			int totalClearCount = Task<DungeonTask>.Instance.GetTotalClearRankCount();
			int pvpTagOpen = GrowUp.GetRankByValue(GrowupType.PVPTagOpen, 0);
			bool canPvP = (totalClearCount >= pvpTagOpen);

			if (canPvP)
			{
				this.pvpAlarmPoint.SetActiveRecursively(true);

				// Example: a count going from 3 to 2 restarts the tween for 10 seconds; if the
				// count then stays at 2, the tween stops after 10 seconds while the point stays
				// visible.
				if (remainCount != this.lastUpdatePvPRemainCount)
				{
					this.lastUpdatePvPRemainCount = remainCount;
					this.pvpAlarmTS.enabled = true;
					this.pvpAlarmTS.Reset();
					this.pvpAlarmTS.Play(true);
					this.pvpAlarmDelta = 10.0f;
				}

				if (this.pvpAlarmDelta > 0.0f)
				{
					this.pvpAlarmDelta -= Time.deltaTime;
					if (this.pvpAlarmDelta <= 0.0f)
					{
						this.pvpAlarmTS.enabled = false;
						this.pvpAlarmDelta = 0.0f;
					}
				}
			}
			else
			{
				this.pvpAlarmPoint.SetActiveRecursively(false);
			}
		}
	}

	void OnClickMakeNest()
	{
		Debug.Log("OnClickMakeNest");
		
		// Each click handler does nothing when its target window is not loaded.
		if(EnterNestSelectUI.Instance != null)
			EnterNestSelectUI.Instance.Open(0);
	}

	void OnClickMakeRoom()
	{
		if (EnterDungeonWorldUINew.Instance != null)
			EnterDungeonWorldUINew.Instance.Open();
	}

	void OnClickPvP()
	{
		MonoSingleton<UIManager>.instance.OpenUI(UIList.PvPMainMenuUI);
	}

	void OnClickMakeRaid()
	{
		if (EnterRaidSelectUI.Instance != null)
			EnterRaidSelectUI.Instance.Open(0);
	}

	// 드래곤의 제단
	void OnClickAltarOfDragon()
	{
		if (EnterAltarOfDragonUI.Instance != null)
			EnterAltarOfDragonUI.Instance.Open();
	}

	public void OnUpdateButtonHidden()
	{
	}

	public void ShowNewDungeonAlram(bool bShow)
	{
		// The marker child is looked up by name on every call.
		GameObject obj = SundriesFunc.FindChildObject(this.gameObject, "NewDungeon");
		DnGUITools.SetActive(obj, bShow);
	}

	public void ShowNewRaidAlram(bool bShow)
	{
		GameObject obj = SundriesFunc.FindChildObject(this.gameObject, "NewRaid");
		DnGUITools.SetActive(obj, bShow);
	}

	public void ShowNewNestAlram(bool bShow)
	{
		GameObject obj = SundriesFunc.FindChildObject(this.gameObject, "NewNest");
		DnGUITools.SetActive(obj, bShow);
	}

	public void ShowNewAltarAlram(bool bShow)
	{
		GameObject obj = SundriesFunc.FindChildObject(this.gameObject, "NewAltar");
		DnGUITools.SetActive(obj, bShow);
	}

	/// <summary>
	/// The normal dungeon marker shows whenever the furthest enterable dungeon differs from the
	/// saved clicked ID, without an entry check.
	/// </summary>
	public void CheckNewDungeonAlram()
	{
		int iLastDungeonID = Task<DungeonTask>.Instance.GetLastCanEnterDungeon(eDUNGEON_TYPE.NORMAL);
		int iClickDungeonID = Task<DungeonTask>.Instance.LoadClickDungeonID(eDUNGEON_TYPE.NORMAL);
		if (iLastDungeonID == iClickDungeonID)
		{
			ShowNewDungeonAlram(false);
		}
		else
		{
			ShowNewDungeonAlram(true);
		}
	}

	public void CheckNewRaidAlram()
	{
		int iLastDungeonID = Task<DungeonTask>.Instance.GetLastCanEnterDungeon(eDUNGEON_TYPE.RAID);
		int iClickDungeonID = Task<DungeonTask>.Instance.LoadClickDungeonID(eDUNGEON_TYPE.RAID);
		// An ID of 0 means no dungeon is available and counts as not enterable, so the marker
		// stays hidden.
		bool bCanEnter = iLastDungeonID == 0 ? false : Task<DungeonTask>.Instance.CanEnterStage(iLastDungeonID);

		if (bCanEnter && (iLastDungeonID != iClickDungeonID))
		{
			ShowNewRaidAlram(true);
		}
		else
		{
			ShowNewRaidAlram(false);
		}
	}

	public void CheckNewNestAlram()
	{
		int iLastDungeonID = Task<DungeonTask>.Instance.GetLastCanEnterDungeon(eDUNGEON_TYPE.NEST);
		int iClickDungeonID = Task<DungeonTask>.Instance.LoadClickDungeonID(eDUNGEON_TYPE.NEST);
		bool bCanEnter = iLastDungeonID == 0 ? false : Task<DungeonTask>.Instance.CanEnterStage(iLastDungeonID);

		if (bCanEnter && iLastDungeonID != iClickDungeonID)
		{
			ShowNewNestAlram(true);
		}
		else
		{
			ShowNewNestAlram(false);
		}
	}

	public void CheckNewAltarAlram()
	{
		// The altar marker is always hidden here.
		ShowNewAltarAlram(false);
	}


	void OnDestroy()
	{
		// Clearing the instance makes the next Instance access request a new load.
		ACTIVE = false;
		m_Instance = null;
	}
}
