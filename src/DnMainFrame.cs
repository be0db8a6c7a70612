using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Text.RegularExpressions;
using System.Security.Cryptography;
using System.Text;

public class DnMainFrame : MonoBehaviour
{
	public static SceneType preSceneType = SceneType.none;
	private static SceneType _sceneType = SceneType.none;
	public static SceneType sceneType {
		get {
			return _sceneType;
		}
		set {
			// A switch into the loading scene does not overwrite preSceneType, so after loading it
			// still names the scene before loading and not the loading scene itself.
			if( _sceneType != SceneType.loading )
				preSceneType = _sceneType;
			_sceneType = value;
		}
	}

	public static DnMainFrame Instance = null;
	private const float PAUSE_TIME = 600.0f;

	private static bool bInit = false;

	/// <summary>
	/// Entries 0 to 3 are the ASCII punctuation ranges and are only checked when special characters
	/// are allowed. Entries from 4 on are digits, Latin letters, Hangul syllables and Hangul jamo.
	/// IsAllowedWord relies on this order.
	/// </summary>
	private static string[] sPattern = new string[] { "[ -/]", "[:-@]", "[[-`]", "[{-~]", "[0-9]", "[A-Z]", "[a-z]", "[가-힣]", "[ᄀ-ᄒ]", "[\u3130-ㅣ]" };

	private int hideUICullingMask = 0;
	
	private List<string> prohibitWordList = new List<string>();

	void Awake()
	{
		DontDestroyOnLoad(this);
		Instance = this;
		Application.RegisterLogCallback(new Application.LogCallback(HandleLog));
	}

	public enum SceneType
	{
		none,
		title,
		login,
		createCharacter,
		village,
		dungeon,
		tutorial,
		loading,
		pvp,
		altarofdragon,
		patch,
		Island,
		dragonroad,
		singlemap,
	}

	void HandleLog(string logString, string stackTrace, LogType type)
	{
		System.Text.StringBuilder sb = new System.Text.StringBuilder( "DN_LOG" );
		sb.AppendLine();
		sb.AppendLine( "================================" );
		sb.AppendLine( type.ToString() );
		sb.AppendLine( logString );
		sb.AppendLine( stackTrace );
		sb.AppendLine( "================================" );
		Debug.Log( sb );
	}

	// 허용된 문자이면 true.
	bool IsAllowedWord(char _ch, bool bSpecialChar = false)
	{
		bool bAllowed = false;
		// Starting at 4 skips the punctuation patterns. A character must match at least one
		// remaining pattern, so a space fails unless bSpecialChar is true.
		for( int i = bSpecialChar ? 0 : 4; i < sPattern.Length; ++i )
		{
			if( Regex.IsMatch( _ch.ToString(), sPattern[i] ) )
			{
				bAllowed = true;
				break;
			}
		}

		return bAllowed;
	}

	//_str안의 문자열 전체가 문제 없으면 true, 아니면 false
	bool IsAllowedWordString( string _str, bool bSpecialChar = false )
	{
		bool bResult = true;
		// An empty string passes because the loop never runs.
		for( int i = 0; i < _str.Length; ++i )
		{
			if( !IsAllowedWord( _str[i], bSpecialChar ) )
			{
				bResult = false;
				break;
			}
		}

		return bResult;
	}

	void InitProhibitWordList()
	{
		EtTable table = Singleton<DnTableMng>.Instance.GetTable( "ProhibitedWord" );
		if( table == null )
			return;
		int itemCount = table.GetItemCount();
		for( int i = 0; i < itemCount; ++i )
		{
			THprohibitedword item = table.Index2Item<THprohibitedword>( i );
			// Each table row can add up to three words, one per language column. Empty columns are
			// skipped so that Contains never tests an empty word, which every string would match.
			if( !string.IsNullOrEmpty( item._ProhibitedChinese ) )
				prohibitWordList.Add( item._ProhibitedChinese );
			if( !string.IsNullOrEmpty( item._ProhibitedKorean ) )
				prohibitWordList.Add( item._ProhibitedKorean );
			if( !string.IsNullOrEmpty( item._ProhibitedEnglish ) )
				prohibitWordList.Add( item._ProhibitedEnglish );
		}
	}

	public bool CheckRestrictNick(string name)
	{
		// Returns true when the nickname is rejected. Null, empty, fewer than 2 characters or more
		// than 10 characters is rejected before any other check, so "a" fails here and is never
		// searched for banned words.
		if (string.IsNullOrEmpty(name) || name.Length < 2 || name.Length > 10)
		{
			Debug.Log(name + "은 2글자 이하이거나 10글가 이상입니다. 혹은 빈 문자열입니다.");
			return true;
		}

		for (int i = 0; i < prohibitWordList.Count; i++)
		{
			if (!string.IsNullOrEmpty(prohibitWordList[i]) && name.Contains(prohibitWordList[i]))
			{
				Debug.Log(name + "은 금칙어가 포함되어 있습니다.");
				return true;
			}
		}

		// Special characters are never allowed in nicknames, so a name with a space or with '!' is
		// rejected.
		if (IsAllowedWordString(name, false))
			return false;
		else
		{
			Debug.Log(name + "은 특수문자가 포함되어 있습니다.");
			return true;
		}
	}

	/// <summary>
	/// Returns true when a banned word is found. There is no length or character check, and a null
	/// name would throw on Contains.
	/// </summary>
	public bool CheckRestrictChat(string name)
	{
		for (int i = 0; i < prohibitWordList.Count; i++)
		{
			if (!string.IsNullOrEmpty(prohibitWordList[i]) && name.Contains(prohibitWordList[i]))
			{
				Debug.Log(name + "은 금칙어가 포함되어 있습니다.");
				return true;
			}
		}
		

		return false;
	}

	//금칙어 필터링 
	public void ReplaceBadWord(ref string str)
	{
		// Words are replaced in list order, so the result of an earlier replacement can change
		// what a later word matches. Matching is case-sensitive, ordinal Contains/Replace.
		for (int i = 0; i < prohibitWordList.Count; i++)
		{
			if (!string.IsNullOrEmpty(prohibitWordList[i]) && str.Contains(prohibitWordList[i]))
			{
				str = str.Replace(prohibitWordList[i], GetStarMark(prohibitWordList[i]));
			}
		}
	}

	/// <summary>
	/// The mask caps at five stars, so a seven-letter word becomes "*****" and does not show its
	/// length.
	/// </summary>
	string GetStarMark(string name)
	{
		switch (name.Length)
		{
			case 1:
				return "*";

			case 2:
				return "**";

			case 3:
				return "***";

			case 4:
				return "****";

			default:
				return "*****";
		}
	}

	void Start()
	{
		Debug.Log("DnMainFrame Start");
	}

	void OnApplicationQuit()
	{
		FinalizeFrame();
	}

	IEnumerator OnApplicationPause(bool pause)
	{
		if (pause)
		{
			Debug.Log( "=========================================================================== OnApplicationPause True Start =============================================================================" );

			Debug.Log( "=========================================================================== OnApplicationPause True End =============================================================================" );
		}
	    else
		{
			Debug.Log( "=========================================================================== OnApplicationPause False Start =============================================================================" );

			Debug.Log( "=========================================================================== OnApplicationPause True Start =============================================================================" );
		}

		yield return null;
	}

	void OnDestroy()
	{
		FinalizeFrame();
	}

	public void ShowApplicationQuitMessageBox()
	{
		MessageBoxUI.Show(Singleton<UIStringMng>.Instance.GetString(4908), Singleton<UIStringMng>.Instance.GetString(4909), MessageBoxUI.MessageBoxType.OK_CANCEL, OnApplicationQuitMessageBox, null);
		// Freezes the game while the quit box is open. OnApplicationQuitMessageBox restores it on
		// any answer.
		Time.timeScale = 0.0f;
	}

	void Update()
	{
		ProcessFrame();

		if (Input.GetKeyDown(KeyCode.Escape))
		{
			// Back first closes a full-screen banner if one is open, and that press does nothing
			// else.
			if (MonoSingleton<SDKHelper>.instance.CloseFullBanner())
				return;

			// Back is ignored while loading, because opening or closing UI mid-load is not handled
			// here.
			if (!Task<LoadingTask>.Instance.loadingComplete || MonoSingleton<UIManager>.instance.IsActiveUI(UIList.LoadingTipUI) == true)
				return;

			// 던전에서는 귀환 확인 메시지를 띄움
			if( sceneType == SceneType.dungeon || sceneType == SceneType.dragonroad || sceneType == SceneType.altarofdragon || sceneType == SceneType.pvp )
			{
				// In combat scenes back toggles the revival menu. If the revival UI is in the
				// stack but not on top, only the top UI is closed.
				if( MonoSingleton<UIManager>.instance.ContainsStack( UIList.Revival_UI_Item ) == true )
				{
					if( MonoSingleton<UIManager>.instance.IsCurUI( UIList.Revival_UI_Item ) == true )
					{
						MonoSingleton<UIManager>.instance.CloseUI( UIList.Revival_UI_Item ); 
					}
					else
						MonoSingleton<UIManager>.instance.CloseUI();
				}
				else if( MonoSingleton<UIManager>.instance.IsCurUI( UIList.ClearResultBoxUI ) == true )
				{
					MonoSingleton<SDKHelper>.instance.ShowExitPopup();
				}
				else
					MonoSingleton<UIManager>.instance.OpenUI( UIList.Revival_UI_Item );
			}
			else if( sceneType == SceneType.village || sceneType == SceneType.Island )
			{
				// On the island, while the camera animation runs with the gauge hidden and the map
				// view not on top, back is ignored.
				if( sceneType == SceneType.Island && MonoSingleton<UIManager>.instance.IsCurUI( UIList.SkyIslandUI_MapView ) == false  && MonoSingleton<UIManager>.instance.gaugeRoot.activeSelf == false && DnIslandFrame.Instance.AniCam.activeSelf == true )
					return;
				
				// Back shows the exit popup when no UI is open and the gauge root is visible. NPC
				// talk, map view and success popups also lead to the exit popup instead of being
				// closed.
				if( MonoSingleton<UIManager>.instance.OpenCount() <= 0 && MonoSingleton<UIManager>.instance.gaugeRoot.activeSelf == true )
					MonoSingleton<SDKHelper>.instance.ShowExitPopup();

				else if( MonoSingleton<UIManager>.instance.IsCurUI( UIList.NpcTalkUI2 ) == true || MonoSingleton<UIManager>.instance.ContainsStack( UIList.NpcTalkUI2 ) == true
					|| MonoSingleton<UIManager>.instance.IsCurUI( UIList.SkyIslandUI_MapView ) == true || MonoSingleton<UIManager>.instance.ContainsStack( UIList.SkyIslandUI_MapView ) == true
					|| MonoSingleton<UIManager>.instance.IsCurUI( UIList.SuccessInfoPopUI ) == true )
				{
					MonoSingleton<SDKHelper>.instance.ShowExitPopup();
				}
				else
				{
					MonoSingleton<UIManager>.instance.CloseUI();
				}
			}
			else
			{
				MonoSingleton<SDKHelper>.instance.ShowExitPopup();
			}
		}
	}

	void OnApplicationQuitMessageBox(MessageBoxUI.MessageBoxReturnType eReturnType, object objParam)
	{
		// Undoes the pause set in ShowApplicationQuitMessageBox, whether the player confirms or
		// cancels.
		Time.timeScale = 1.0f;

		if (MessageBoxUI.MessageBoxReturnType.OK == eReturnType)
		{
			GameQuit();
		}
	}

	public void GameQuit()
	{
		Application.Quit();
	}

	void InitializeFrame()
	{
		// bInit is static, so a second call in the same run only logs a warning and returns.
		if (bInit)
		{
			Debug.LogWarning("already DnMainFrame InitializeFrame called");
			return;
		}

		// Only Korean is kept. Any other system language falls back to English.
		if( DnLocalize.GetSystemLanguage() == DnLocalize.Language.Korea )
		{
			Singleton<DnLocalize>.Instance.PreSettingLanguage = GameDefine.language = DnLocalize.Language.Korea;
		}
		else
		{
			Singleton<DnLocalize>.Instance.PreSettingLanguage = GameDefine.language = DnLocalize.Language.English;
		}
		DnLocalize.Language systemLanguage = Singleton<DnLocalize>.Instance.PreSettingLanguage;

		Singleton<DnLocalize>.Instance.Initialize("UIString/Localize", systemLanguage);
		// The table manager must be set up before InitProhibitWordList, which reads the
		// "ProhibitedWord" table at the end of this method.
		Singleton<DnTableMng>.Instance.Initialize("Table/TableList");

		Singleton<GameSetting>.Instance.LoadSetting();

		Singleton<UIMng>.Instance.Initialize();

		Singleton<EtActionCoreMng>.Instance.Initialize(true);

		Singleton<TaskManager>.Instance.Initialize();

		Singleton<EtSoundMng>.Instance.Initialize();

		Singleton<DnGameAttribute>.Instance.Initialize();

		// --------------------------
		//            Task 생성 
		// --------------------------
		Singleton<TaskManager>.Instance.AddTask(new ItemTask()); ;
		Singleton<TaskManager>.Instance.AddTask(new DungeonTask());
		Singleton<TaskManager>.Instance.AddTask(new VillageTask());
		Singleton<TaskManager>.Instance.AddTask(new PlayerTask());
		Singleton<TaskManager>.Instance.AddTask(new PartyTask());
		Singleton<TaskManager>.Instance.AddTask(new PostTask());
		Singleton<TaskManager>.Instance.AddTask(new TriggerTask());
		Singleton<TaskManager>.Instance.AddTask(new CutsceneTask());
		Singleton<TaskManager>.Instance.AddTask(new TutorialTask());
		Singleton<TaskManager>.Instance.AddTask(new MissionTask());
		Singleton<TaskManager>.Instance.AddTask(new LoadingTask());
		Singleton<TaskManager>.Instance.AddTask(new ChatTask());
		Singleton<TaskManager>.Instance.AddTask(new RankingTask());
		Singleton<TaskManager>.Instance.AddTask(new SearchTask());
		Singleton<TaskManager>.Instance.AddTask(new AiBattleTask());
		Singleton<TaskManager>.Instance.AddTask(new SocialTask());
		Singleton<TaskManager>.Instance.AddTask( new ExchangeTask() );
		Singleton<TaskManager>.Instance.AddTask( new GachaTask() );
		Singleton<TaskManager>.Instance.AddTask( new LoginTask() );
		Singleton<TaskManager>.Instance.AddTask( new AchievementTask() );
		Singleton<TaskManager>.Instance.AddTask( new CollectionTask() );
		Singleton<TaskManager>.Instance.AddTask( new SkillTreeTask() );
		Singleton<TaskManager>.Instance.AddTask( new OperatorTask() );
		Singleton<TaskManager>.Instance.AddTask( new SocketTask() );
		Singleton<TaskManager>.Instance.AddTask( new TimeCountTask() );
		Singleton<TaskManager>.Instance.AddTask( new RuneTask() );
		Singleton<TaskManager>.Instance.AddTask( new AltarOfDragonTask() );
		Singleton<TaskManager>.Instance.AddTask( new ItemStoreTask() );
		Singleton<TaskManager>.Instance.AddTask( new VipSystemTask() );
		Singleton<TaskManager>.Instance.AddTask( new CraftItemTask() );
		Singleton<TaskManager>.Instance.AddTask( new EventTask() );
		Singleton<TaskManager>.Instance.AddTask( new PvPTask() );
		Singleton<TaskManager>.Instance.AddTask( new SkillTask() );
		Singleton<TaskManager>.Instance.AddTask( new DragonRoadTask() );
		Singleton<TaskManager>.Instance.AddTask( new CashTask() );
		Singleton<NotificationMng>.Instance.Initialize();
		Singleton<LevelDifference>.Instance.Initialize();

		DnEnchantItem.Initialize();
		InitProhibitWordList();

		bInit = true;
	}

	void FinalizeFrame()
	{
		// Called from both OnApplicationQuit and OnDestroy, so it can run twice. Each step must
		// tolerate repeated calls.
		Singleton<ObjectPoolMng>.Instance.ResetPools(true);

		// Not every task added in InitializeFrame is removed here. The rest remain until
		// TaskManager.Uninitialize.
		Singleton<TaskManager>.Instance.RemoveTask<GachaTask>();
		Singleton<TaskManager>.Instance.RemoveTask<PvPTask>();
		Singleton<TaskManager>.Instance.RemoveTask<ChatTask>();
		Singleton<TaskManager>.Instance.RemoveTask<LoadingTask>();
		Singleton<TaskManager>.Instance.RemoveTask<TutorialTask>();
		Singleton<TaskManager>.Instance.RemoveTask<CutsceneTask>();
		Singleton<TaskManager>.Instance.RemoveTask<TriggerTask>();
		Singleton<TaskManager>.Instance.RemoveTask<PostTask>();
		Singleton<TaskManager>.Instance.RemoveTask<ItemTask>();
		Singleton<TaskManager>.Instance.RemoveTask<PartyTask>();
		Singleton<TaskManager>.Instance.RemoveTask<PlayerTask>();
		Singleton<TaskManager>.Instance.RemoveTask<VillageTask>();
		Singleton<TaskManager>.Instance.RemoveTask<DungeonTask>();
		Singleton<TaskManager>.Instance.RemoveTask<MissionTask>();
		Singleton<TaskManager>.Instance.RemoveTask<RankingTask>();
		Singleton<TaskManager>.Instance.RemoveTask<SearchTask>();
		Singleton<TaskManager>.Instance.RemoveTask<AiBattleTask>();
		Singleton<TaskManager>.Instance.RemoveTask<SocialTask>();
		Singleton<TaskManager>.Instance.RemoveTask<ExchangeTask>();
		Singleton<TaskManager>.Instance.RemoveTask<LoginTask>();
		Singleton<TaskManager>.Instance.RemoveTask<AchievementTask>();
		Singleton<TaskManager>.Instance.RemoveTask<CollectionTask>();
		Singleton<TaskManager>.Instance.RemoveTask<OperatorTask>();
		Singleton<TaskManager>.Instance.RemoveTask<TimeCountTask>();
		Singleton<TaskManager>.Instance.RemoveTask<ItemStoreTask>();
		Singleton<TaskManager>.Instance.RemoveTask<EventTask>();
		Singleton<TaskManager>.Instance.RemoveTask<SkillTask>();

		Singleton<UIMng>.Instance.Uninitialize();
		Singleton<EtActionCoreMng>.Instance.Uninitialize();
		Singleton<TaskManager>.Instance.Uninitialize();
		Singleton<EtSoundMng>.Instance.Uninitialize();

		Singleton<EtResMng>.Instance.Uninitialize();
	}

	void ProcessFrame()
	{
		Singleton<TaskManager>.Instance.Process();
		Singleton<EtSoundMng>.Instance.Process();
		Singleton<UIMng>.Instance.Process();
	}

	public static void Initialize()
	{
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		Application.targetFrameRate = 60;
		Input.multiTouchEnabled = true;
		// The seed is truncated from the 64-bit tick count, so only the low bits vary.
		UnityEngine.Random.seed = (int)DateTime.Now.Ticks;
		// -1 keeps the screen from sleeping.
		Screen.sleepTimeout = -1;

		// -------------------------
		//         초기화
		// -------------------------
		if (Instance != null)
			return;

		GameObject obj;

		obj = Singleton<EtResMng>.Instance.Load<GameObject>("SceneFrame/MainFrame", false);
		Instance = SundriesFunc.Instantiate(obj).GetComponent<DnMainFrame>();
		Instance.name = "MainFrame";

		PmNetworkGO.CreateGameObject();

		// Must run after Instance is assigned, because InitializeFrame is an instance method.
		Instance.InitializeFrame();

		GameObject XigncodeSDK = GameObject.Find( "XignCodeSDK" );
		if( XigncodeSDK == null )
		{
			XigncodeSDK = new GameObject( "XignCodeSDK" );
			XigncodeSDK.AddComponent<XignCodeSDK>();
		}
	}

	public static void GoLoginScene()
	{
		if (Singleton<EtSoundMng>.Instance != null)
			Singleton<EtSoundMng>.Instance.StopBGM();

		if (Task<PlayerTask>.Instance != null)
			Task<PlayerTask>.Instance.Initialize();
		if (Task<DungeonTask>.Instance != null)
			Task<DungeonTask>.Instance.Initialize();

		Application.LoadLevel("LoginScene");
	}

	public static void GoCheckNetworkScene()
	{
		if (Singleton<EtSoundMng>.Instance != null)
			Singleton<EtSoundMng>.Instance.StopBGM();

		// 로딩씬이면,
		if (MonoSingleton<UIManager>.instance.IsActiveUI(UIList.LoadingTipUI) || sceneType == SceneType.loading)
		{
			// 로딩 실행중을 외부에서 강제로 취소시킨다.
			Task<LoadingTask>.Instance.forceCancelLoading = true;    // 로딩 강제 종료는 LoadingTask.cs의 Process() -> forceCancelLoading = true 확인
		}
		else
		{
			Application.LoadLevel("NetworkFailedScene");
		}
	}
}
