/*
 * Drives the account login flow against the game's web server and, once login succeeds, spreads
 * the account data across the other game tasks. Public request methods record the user ID and send
 * a login-channel packet, and the handlers marked with DnRPC_* attributes take the matching
 * responses. A failed login can lead to account creation, then nickname creation, which in turn
 * calls RequestLogin again, so userID and accountID are shared state that must survive between
 * those round trips. A successful login fills the singleton network manager and several Task<T>
 * instances, then sends follow-up requests. The RANDOM_ITEM_STORE response to one of them is what
 * moves the PlayMaker FSM on to the game or character-creation screen.
 */
using System;
using System.Collections.Generic;
using Devil;
using Devil.AssetManagement;
using LitJson;
using UnityEngine;

internal class LoginTask : Task<LoginTask>, IDnNetMsg, IDnNetMsgWorker
{
	/// <summary>
	/// State machine that OnResItem_RandomItemStore sends "LOGIN" or "CHARCREATE" to; it must be
	/// assigned before that response arrives, or the SendEvent call throws.
	/// </summary>
	public PlayMakerFSM currentFSM;

	private bool m_bAutoLogin;

	public DnNetMsgOperator NetMsgOperator
	{
		get;
		private set;
	}

	public ResAuthResult resAuthResult
	{
		get;
		private set;
	}

	public string userID
	{
		get;
		private set;
	}

	public long accountID
	{
		get;
		private set;
	}

    public LoginTask()
    {
        // Turns on IME composition so that text typed into the login and nickname fields can use
        // an input method editor.
        Input.imeCompositionMode = IMECompositionMode.On;

        Instance = this;

        // The message operator is built around this instance.
        this.NetMsgOperator = new DnNetMsgOperator(this);

        Singleton<DnLocalize>.Instance.PreSettingLanguage = GameDefine.language;
        
        // Points the web packet layer at the configured game URL before any request in this class
        // is sent.
        WebPacketManager.SetURL(GameDefine.Server.game_web_url);
        Debug.Log("SetURL : " + GameDefine.Server.game_web_url);
    }

	public override void Destroy()
	{
		Singleton<PmNetworkManager>.Instance.RemoveNetMsgWorker(this);
		Singleton<ObjectPoolMng>.Instance.ClearPool();
		Singleton<EtActionCoreMng>.Instance.ClearAction();
	}

	public void RequestLogin(string id, string pass)
	{
		// OpenUI's result is cast with "as", so if the opened UI is not a New_LoginUI the cast
		// yields null and the Set call throws.
		New_LoginUI new_LoginUI = MonoSingleton<UIManager>.instance.OpenUI(UIList.New_LoginUI) as New_LoginUI;
		new_LoginUI.Set(New_LoginUI.eState.DoingLogin);
		Debug.Log("RequestLogin : " + id);
		// Kept so later steps (account creation, nickname creation, re-login) can reuse the same
		// ID after the response arrives.
		this.userID = id;
		DnReqLoginLogin pkParam = new DnReqLoginLogin(id, pass, Singleton<PmNetworkManager>.Instance.CurrentPlatform(), null, null);
		Singleton<PmNetworkManager>.Instance.SendWebPacketLogin(DnProtocol.eSubCommand_Login.LOGIN, new object[] { pkParam });
		// Remembers the last ID under a per-platform key, e.g. "UserID_Android" on
		// RuntimePlatform.Android, and removes any stored password entry under the matching
		// "UserPW_" key.
		PlayerPrefs.SetString(string.Format("UserID_{0}", Application.platform.ToString()), id);
		PlayerPrefs.DeleteKey(string.Format("UserPW_{0}", Application.platform.ToString()));
	}

	public void RequestCreateAccount(string id, string pass, string nick = null)
	{
		this.userID = id;
		// Both branches send the same CREATE_ACCOUNT request with the network manager's public IP;
		// the LoginType.Fenvirio branch only adds a debug log.
		if (GameDefine.loginType == LoginType.Fenvirio)
		{
			Debug.Log("~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~DnReqLoginCreateAccount" + Singleton<PmNetworkManager>.Instance.publicIP);
			DnReqLoginCreateAccount pkParam = new DnReqLoginCreateAccount(id, pass, Singleton<PmNetworkManager>.Instance.publicIP);
			Singleton<PmNetworkManager>.Instance.SendWebPacketLogin(DnProtocol.eSubCommand_Login.CREATE_ACCOUNT, new object[] { pkParam });
		}
		else
		{
			DnReqLoginCreateAccount pkParam = new DnReqLoginCreateAccount(id, pass, Singleton<PmNetworkManager>.Instance.publicIP);
			Singleton<PmNetworkManager>.Instance.SendWebPacketLogin(DnProtocol.eSubCommand_Login.CREATE_ACCOUNT, new object[] { pkParam });
		}
		PlayerPrefs.SetString(string.Format("UserID_{0}", Application.platform.ToString()), id);
		PlayerPrefs.DeleteKey(string.Format("UserPW_{0}", Application.platform.ToString()));
	}

	[DnRPC_Login(DnProtocol.eSubCommand_Login.LOGIN_CHINA)]
	private void OnResLoginChina(DnResLoginLogin kResponse)
	{
        Debug.Log("OnResLoginChina begin");
		// Only SUCCESS continues into the normal login handler; 1050000001 is ignored silently and
		// every other code shows its number in an error box.
		switch (kResponse.m_nResult)
		{
			case 1050000001:
				break;
			case (int)DnProtocol.eResult.SUCCESS:
				this.OnResLogin(kResponse);
				break;
			default:
				MessageBoxUI.Show("UnknownError", kResponse.m_nResult.ToString());
				break;
		}
	}

    //로그인 응답 함수
	[DnRPC_Login(DnProtocol.eSubCommand_Login.LOGIN)]
	private void OnResLogin(DnResLoginLogin kResponse)
	{
		Debug.Log(string.Format("LOGIN RESULT : {0}/{1}", kResponse.m_nResult, kResponse.m_nPhase));
		// Each failure code shows its own message or changes the login UI, and the method returns
		// before any account state is touched.
		if (kResponse.m_nResult != (int)DnProtocol.eResult.SUCCESS)
		{
			switch (kResponse.m_nResult)
			{
				case -1:
					MessageBoxUI.Show(Singleton<UIStringMng>.Instance.GetString(13693));
					break;
				case -100:
					MessageBoxUI.Show(Singleton<UIStringMng>.Instance.GetString(13694));
					break;
				case -10002:
					MessageBoxUI.Show(Singleton<UIStringMng>.Instance.GetString(8857));
					break;
				case -2:
					{
						// Saves the account unique from the response so OnReqCreateNick can send
						// it with the nickname.
						this.accountID = kResponse.m_nAccountUnique;
						New_LoginUI new_LoginUI = MonoSingleton<UIManager>.instance.OpenUI(UIList.New_LoginUI) as New_LoginUI;
						new_LoginUI.Set(New_LoginUI.eState.CreateNick);
						break;
					}
				case 1050000003:
					// For this code, Android creates an account at once, iPhone does nothing, and
					// other platforms create an account only for LoginType.Fenvirio; otherwise
					// they return to the login screen and show a message. The user ID is passed as
					// both ID and password here.
					switch (Application.platform)
					{
						case RuntimePlatform.Android:
							this.RequestCreateAccount(this.userID, this.userID, null);
							break;
						case RuntimePlatform.IPhonePlayer:
							break;
						default:
							if (GameDefine.loginType == LoginType.Fenvirio)
							{
								this.RequestCreateAccount(this.userID, this.userID, null);
							}
							else
							{
								this.accountID = kResponse.m_nAccountUnique;
								New_LoginUI new_LoginUI3 = MonoSingleton<UIManager>.instance.OpenUI(UIList.New_LoginUI) as New_LoginUI;
								new_LoginUI3.Set(New_LoginUI.eState.Login);
								MessageBoxUI.Show(Singleton<UIStringMng>.Instance.GetString(8890));
							}
							break;
					}
					break;
				// int.MinValue sends the player back to server selection.
				case -2147483648:
					{
						New_LoginUI new_LoginUI2 = MonoSingleton<UIManager>.instance.OpenUI(UIList.New_LoginUI) as New_LoginUI;
						new_LoginUI2.Set(New_LoginUI.eState.ServerSelect);
						break;
					}
				default:
					MessageBoxUI.Show(Singleton<UIStringMng>.Instance.GetString(12091), kResponse.m_nResult.ToString());
					break;
			}
			return;
		}
		Singleton<PmNetworkManager>.Instance.countryCode = string.Empty;
		// The country code arrives as a fixed char array padded with '\0'; only the non-null chars
		// are appended, so ['K','R','\0','\0'] becomes "KR".
		string text = new string(kResponse.m_szCountryCode);
		for (int i = 0; i < text.Length; i++)
		{
			if (text[i] != '\0')
			{
				Singleton<PmNetworkManager>.Instance.countryCode += text[i];
			}
		}
		if (GameDefine.loginType == LoginType.Fenvirio)
		{
			PlayerPrefs.SetString("FenvirioLoginStatus", "Login");
		}
		Singleton<PmNetworkManager>.Instance.AccountUnique = kResponse.m_nAccountUnique;
		Singleton<PmNetworkManager>.Instance.GameServerIP = NetworkUtility.CharToString(kResponse.m_szGSIP);
		Singleton<PmNetworkManager>.Instance.GameServerPort = kResponse.m_nGSPort;
		Singleton<PmNetworkManager>.Instance.SessionKey = kResponse.m_bytSessionKey;
		Singleton<PmNetworkManager>.Instance.GOLevel = kResponse.m_nGOLevel;
		Singleton<PmNetworkManager>.Instance.LoginTimeStemp(kResponse.m_nServerLoginTime);
		Task<VillageTask>.Instance.CurrentVillageAccountUnique = kResponse.m_nAccountUnique;
		// PlayerTask is initialized before any of its fields below are written.
		Task<PlayerTask>.Instance.Initialize();
		Task<PlayerTask>.Instance.Inventory.SetWealth(kResponse.m_nGold, kResponse.m_nChargeCash, kResponse.m_nGameCash, kResponse.m_nStar);
		Task<PlayerTask>.Instance.Inventory.BaseInvenCount = kResponse.m_nMaxBaseInventory;
		Task<PlayerTask>.Instance.Inventory.ClearRankInvenCount = kResponse.m_nMaxClearRankInventory;
		Task<PlayerTask>.Instance.CurrentCharacterUnique = kResponse.m_nCurrentCharacterUnique;
		Task<PlayerTask>.Instance.SetCharacterUniques(kResponse.m_nCharacterUnique, kResponse.m_kCharNick, kResponse.m_nAvatarID);
		Task<PlayerTask>.Instance.LobbyCharacterListInit(false);
		Task<PlayerTask>.Instance.NickName = NetworkUtility.CharToString(kResponse.m_szNickName);
		Task<PlayerTask>.Instance.VIPPoint = kResponse.m_nVIPPoint;
		int vipGrade = 0;
		// VIP grade is derived from the VIP point total just stored; it stays 0 if GetVipGrade
		// leaves the ref value unchanged.
		DnVipSystem.GetVipGrade(Task<PlayerTask>.Instance.VIPPoint, ref vipGrade);
		Task<PlayerTask>.Instance.VIPGrade = vipGrade;
		Task<PlayerTask>.Instance.TeamLevel = kResponse.m_nTeamLevel;
		Debug.Log("팀 레벨 : " + kResponse.m_nTeamLevel);
		Task<PlayerTask>.Instance.TeamExp = kResponse.m_nTeamExp;
		Debug.Log("팀 레벨 경험치 : " + kResponse.m_nTeamExp);
		Task<PlayerTask>.Instance.SetHeroBookFocusInfo(kResponse.m_HeroCollectionFocus);
		// These four unlock flags and counts are all read from TeamLevel, so TeamLevel must be set
		// above before these lines run.
		Task<PlayerTask>.Instance.IsOpenPVP = DnTeamLevelSystem.CanEnterPVPAndAlterDungeon(Task<PlayerTask>.Instance.TeamLevel, DnTeamLevelSystem.E_TYPE.E_PVP_TAG_MATCH_OPEN);
		Debug.Log("pvp 입장 가능 여부 : " + Task<PlayerTask>.Instance.IsOpenPVP);
		Task<PlayerTask>.Instance.IsOpenAlterDungeon = DnTeamLevelSystem.CanEnterPVPAndAlterDungeon(Task<PlayerTask>.Instance.TeamLevel, DnTeamLevelSystem.E_TYPE.E_ALTER_OPEN);
		Debug.Log("용의 제단 입장 가능 여부 : " + Task<PlayerTask>.Instance.IsOpenAlterDungeon);
		Task<PlayerTask>.Instance.CanMakeCharacterCount = DnTeamLevelSystem.GetlowboundValue(Task<PlayerTask>.Instance.TeamLevel, DnTeamLevelSystem.E_TYPE.E_CHAR_SLOT_CNT);
		Debug.Log("캐릭터 생성 가능 갯수 : " + Task<PlayerTask>.Instance.CanMakeCharacterCount);
		Task<PlayerTask>.Instance.MaxPartyCount = DnTeamLevelSystem.GetlowboundValue(Task<PlayerTask>.Instance.TeamLevel, DnTeamLevelSystem.E_TYPE.E_PARTY_CNT);
		Debug.Log("최대 파티원 갯수 : " + Task<PlayerTask>.Instance.MaxPartyCount);
		Task<VipSystemTask>.Instance.m_nVipRewardItemFlag = kResponse.m_nVipRewardItemFlag;
		Task<VipSystemTask>.Instance.VIP_PartyCostExemptionDate = kResponse.m_nPartyCostExemptionUpdateDate;
		Task<VipSystemTask>.Instance.VIP_PartyCostCount = kResponse.m_nPartyCostExemptionCnt;
		Task<PostTask>.Instance.newPostCount = kResponse.m_nNoneReadPostCount;
		// Upsert by wealth type: an existing entry is replaced, a new one added, so a repeated
		// login never throws on a duplicate key.
		for (int j = 0; j < kResponse.m_kWealthInfos.Length; j++)
		{
			if (Task<ItemStoreTask>.Instance.m_DicWealthInfo.ContainsKey(kResponse.m_kWealthInfos[j].m_nWealthType))
			{
				Task<ItemStoreTask>.Instance.m_DicWealthInfo[kResponse.m_kWealthInfos[j].m_nWealthType] = kResponse.m_kWealthInfos[j];
			}
			else
			{
				Task<ItemStoreTask>.Instance.m_DicWealthInfo.Add(kResponse.m_kWealthInfos[j].m_nWealthType, kResponse.m_kWealthInfos[j]);
			}
		}
		for (int k = 0; k < kResponse.m_kTreasureBoxInfos.Length; k++)
		{
			// Treasure boxes are keyed by position from REGULAR_TREASURE_BOX_TABLE_ID, so with a
			// base of B the first two entries go to B and B+1; the same upsert pattern avoids
			// duplicate-key errors.
			if (Task<ItemTask>.Instance.m_dicTreasureNet.ContainsKey(GameModifire.REGULAR_TREASURE_BOX_TABLE_ID + k))
			{
				Task<ItemTask>.Instance.m_dicTreasureNet[GameModifire.REGULAR_TREASURE_BOX_TABLE_ID + k] = kResponse.m_kTreasureBoxInfos[k];
			}
			else
			{
				Task<ItemTask>.Instance.m_dicTreasureNet.Add(GameModifire.REGULAR_TREASURE_BOX_TABLE_ID + k, kResponse.m_kTreasureBoxInfos[k]);
			}
			// A box whose purchase expiry lies before DnDate.CurrentDiffSeconds() gets a reset
			// request sent right away, one packet per expired box.
			if (kResponse.m_kTreasureBoxInfos[k].m_nBuyExpireDate < DnDate.CurrentDiffSeconds())
			{
				DnReqTreasureBoxReset dnReqTreasureBoxReset = new DnReqTreasureBoxReset();
				dnReqTreasureBoxReset.m_nType = kResponse.m_kTreasureBoxInfos[k].m_nType;
				dnReqTreasureBoxReset.m_nQuest = 0;
				Singleton<PmNetworkManager>.Instance.SendWebPacketItem(DnProtocol.eSubCommand_Item.RESET_TREASURE_BOX, new object[] { dnReqTreasureBoxReset });
			}
		}
		// The monthly goods list is cleared first so a new login replaces the old entries rather
		// than adding to them; a null array leaves it empty.
		Task<ItemTask>.Instance.m_arrMonthlyGoodsNet.Clear();
		if (kResponse.m_kMonthlyGoodsInfos != null)
		{
			for (int l = 0; l < kResponse.m_kMonthlyGoodsInfos.Length; l++)
			{
				Task<ItemTask>.Instance.m_arrMonthlyGoodsNet.Add(kResponse.m_kMonthlyGoodsInfos[l]);
			}
		}
		Task<TimeCountTask>.Instance.AddTimeCount(kResponse.m_kTimeCounts);
		Task<SocialTask>.Instance.MAX_FRIEND_COUNT = kResponse.m_nMaxFriend;
		Task<SocialTask>.Instance.FRIEND_DELETE_COUNT = kResponse.m_nFriendDeleteCount;
		Task<SocialTask>.Instance.FRIEND_DELETE_TIME = kResponse.m_nFriendDeleteTime;
		DnReqSocialFollowerList pkParam = new DnReqSocialFollowerList();
		Singleton<PmNetworkManager>.Instance.SendWebPacketSocial(DnProtocol.eSubCommand_Social.FRIEND_REGISTRATION, new object[] { pkParam });
		byte tagCharIndex = 0;
		// Tag-match slots hold 1-based indexes into the character list, with 0 meaning empty: an
		// index of 2 stores m_nCharacterUnique[1], and 0 stores 0.
		for (int m = 0; m < 3; m++)
		{
			tagCharIndex = kResponse.m_nTagMatchCharacterIndex[m];
			if (tagCharIndex != 0)
			{
				Task<PvPTask>.Instance.playerTagMatchCharacterUniqueIDs[m] = kResponse.m_nCharacterUnique[tagCharIndex - 1];
			}
			else
				Task<PvPTask>.Instance.playerTagMatchCharacterUniqueIDs[m] = 0;
		}
		DateTime dateTime = DnDate.GetDateTime(kResponse.m_nServerLoginTime);
		Debug.Log("Server Login Time : " + dateTime.ToString("yy/MM/dd HH:mm"));
		Debug.Log(string.Format("IP:{0}/PORT:{1}/AccountUnique:{2}/GOlv:{3}", new object[]
		{
			Singleton<PmNetworkManager>.Instance.GameServerIP,
			Singleton<PmNetworkManager>.Instance.GameServerPort,
			Singleton<PmNetworkManager>.Instance.AccountUnique,
			Singleton<PmNetworkManager>.Instance.GOLevel
		}));
		string format = "[FRIEND] {0}=={1}";
		object arg = kResponse.m_nFriendDeleteCount;
		DateTime dateTime2 = DnDate.GetDateTime(kResponse.m_nFriendDeleteTime);
		Debug.Log(string.Format(format, arg, dateTime2.ToString("yy/MM/dd HH:mm")));
		Task<DungeonTask>.Instance.RequestDungeonResult(true, eDUNGEON_RESULT.NONE);
        // Full character info is requested only if not all of the player's characters are loaded
        // yet; the replies arrive through OnResCharInfo.
        if (!Task<PlayerTask>.Instance.IsMyCharacterLoadAll)
        {
            Task<PlayerTask>.Instance.RequestAllCharacterInfo();
        }
        // With exactly one character and no current character set, the first character is made
        // current on the server.
        if (Task<PlayerTask>.Instance.CreateCharacterCount == 1 && (long)kResponse.m_nCurrentCharacterUnique == 0)
		{
			DnReqCharChangeCurrentChar dnReqCharChangeCurrentChar = new DnReqCharChangeCurrentChar();
			dnReqCharChangeCurrentChar.m_nChangeCharacterUnique = kResponse.m_nCharacterUnique[0];
			Singleton<PmNetworkManager>.Instance.SendWebPacketChar(DnProtocol.eSubCommand_Char.CHANGE_CURRENT_CHAR, new object[] { dnReqCharChangeCurrentChar });
		}
		// The web login flag is set only after all account data has been stored;
		// OnLogoutAndGoLoginscene clears it again on non-mobile platforms.
		Singleton<PmNetworkManager>.Instance.IsLoginWeb = true;
		Singleton<PmNetworkManager>.Instance.SendWebPacketCollection(DnProtocol.eSubCommand_Collection.MONSTER, new object[0]);
		// The reply to this request is handled by OnResItem_RandomItemStore, which performs the
		// screen transition after login.
		Singleton<PmNetworkManager>.Instance.SendWebPacketItem(DnProtocol.eSubCommand_Item.RANDOM_ITEM_STORE, new object[0]);
		Task<AltarOfDragonTask>.Instance.RequestAltarInfo();
	}

    //캐릭터 만들 ID(Account)생성 응답함수
	[DnRPC_Login(DnProtocol.eSubCommand_Login.CREATE_ACCOUNT)]
	private void OnResCreateAccount(DnResLoginCreateAccount kResponse)
	{
		Debug.Log(string.Format("CREATE_ACCOUNT RESULT : {0}", kResponse.m_nResult));
		// Each known failure code maps to its own string, and unknown codes fall back to a generic
		// message; the method returns without changing accountID.
		if (kResponse.m_nResult != (int)DnProtocol.eResult.SUCCESS)
		{
			switch (kResponse.m_nResult)
			{
				case -1:
					MessageBoxUI.Show(Singleton<UIStringMng>.Instance.GetString(6365));
					break;
				case -2:
					MessageBoxUI.Show(Singleton<UIStringMng>.Instance.GetString(6366));
					break;
				case -3:
					MessageBoxUI.Show(Singleton<UIStringMng>.Instance.GetString(6367));
					break;
				case -101:
					MessageBoxUI.Show(Singleton<UIStringMng>.Instance.GetString(6368));
					break;
				case -201:
					MessageBoxUI.Show(Singleton<UIStringMng>.Instance.GetString(6369));
					break;
				default:
					MessageBoxUI.Show(Singleton<UIStringMng>.Instance.GetString(13698));
					break;
			}
			Debug.Log("Fail CREATE_NICKNAME !! result =" + kResponse.m_nResult);
			return;
		}
		// The new account ID is kept for the CREATE_NICKNAME request, and the UI moves to nickname
		// entry.
		this.accountID = kResponse.m_nAccountID;
		New_LoginUI new_LoginUI = MonoSingleton<UIManager>.instance.OpenUI(UIList.New_LoginUI) as New_LoginUI;
		new_LoginUI.Set(New_LoginUI.eState.CreateNick);
	}

	public void OnReqCreateNick(string nick)
	{
		// Sends the typed nickname together with the accountID and userID saved by an earlier
		// login or account-creation response, so one of those must have run first.
		DnReqCreateNickName dnReqCreateNickName = new DnReqCreateNickName();
		dnReqCreateNickName.m_cNickName = nick.ToCharArray();
		dnReqCreateNickName.m_nAccountID = this.accountID;
		dnReqCreateNickName.m_cID = this.userID.ToCharArray();
		Singleton<PmNetworkManager>.Instance.SendWebPacketLogin(DnProtocol.eSubCommand_Login.CREATE_NICKNAME, new object[] { dnReqCreateNickName });
	}

    //캐릭터 생성(닉네임)
	[DnRPC_Login(DnProtocol.eSubCommand_Login.CREATE_NICKNAME)]
	private void OnReqCreateNick(DnResCreateNickName kResponse)
	{
		// Unlike OnResCreateAccount there is no default case, so unlisted failure codes only log;
		// every failure then reopens nickname entry so the player can retry.
		if (kResponse.m_nResult != (int)DnProtocol.eResult.SUCCESS)
		{
			switch (kResponse.m_nResult)
			{
				case -1:
					MessageBoxUI.Show(Singleton<UIStringMng>.Instance.GetString(6365));
					break;
				case -2:
					MessageBoxUI.Show(Singleton<UIStringMng>.Instance.GetString(6366));
					break;
				case -3:
					MessageBoxUI.Show(Singleton<UIStringMng>.Instance.GetString(6367));
					break;
				case -101:
					MessageBoxUI.Show(Singleton<UIStringMng>.Instance.GetString(6368));
					break;
				case -201:
					MessageBoxUI.Show(Singleton<UIStringMng>.Instance.GetString(6369));
					break;
			}
			Debug.Log("Fail CREATE_NICKNAME !! result =" + kResponse.m_nResult);
			New_LoginUI new_LoginUI = MonoSingleton<UIManager>.instance.OpenUI(UIList.New_LoginUI) as New_LoginUI;
			new_LoginUI.Set(New_LoginUI.eState.CreateNick);
			return;
		}
		// After a nickname is created, logging in again runs the full OnResLogin path, with the
		// user ID passed as both ID and password.
		this.RequestLogin(this.userID, this.userID);
	}

	[DnRPC_Login(DnProtocol.eSubCommand_Login.ACCOUNT_CHECK)]
	private void OnResCreateAccount(DnResLoginAccountCheck kResponse)
	{
		Debug.Log("[ACCOUNT_CHECK] : " + kResponse.m_nResult);
		if (kResponse.m_nResult != (int)DnProtocol.eResult.SUCCESS)
		{
			MessageBoxUI.Show(Singleton<UIStringMng>.Instance.GetString(5019), "ACCOUNT_CHECK : Unknown Network Error");
			return;
		}
		// An existing account logs in only for LoginType.Fenvirio and does nothing for other login
		// types; a missing account is created first.
		if (kResponse.m_bMake)
		{
			if (GameDefine.loginType == LoginType.Fenvirio)
			{
				this.RequestLogin(this.userID, this.userID);
				return;
			}
		}
		else
		{
			this.RequestCreateAccount(this.userID, this.userID, null);
		}
	}

    //캐릭터 정보
	[DnRPC_Char(DnProtocol.eSubCommand_Char.CHAR_INFO)]
	private void OnResCharInfo(PacketHelper kPacketHelper)
	{
		Debug.Log("CHAR_INFO");
		// Character info is parsed here only while the login scene is active; outside it this
		// handler just logs.
		if (DnMainFrame.sceneType == DnMainFrame.SceneType.login)
		{
			Task<PlayerTask>.Instance.ParseMyCharacterInfo(kPacketHelper);
		}
	}

	[DnRPC_System(DnProtocol.eSubCommand_System.GOCOMMAND_LIST)]
	private void OnResSystem_GOCommandList(DnResSystemGOCommandList kResponse)
	{
		// Each GO command from the list is handed to GOCommandManager in the order received.
		for (int i = 0; i < kResponse.m_kGOCommandNets.Length; i++)
		{
			Singleton<GOCommandManager>.Instance.AddCommand(kResponse.m_kGOCommandNets[i]);
		}
	}

    //랜덤아이템 스토어
	[DnRPC_Item(DnProtocol.eSubCommand_Item.RANDOM_ITEM_STORE)]
	private void OnResItem_RandomItemStore(DnResItemRandomItemStore kResponse)
	{
		Debug.Log(string.Format("[RANDOM_ITEM_STORE] Result : {0}", kResponse.m_nResult));
		// The screen change happens whatever the result code: no characters starts the intro
		// movie, a current character fires "LOGIN", otherwise "CHARCREATE". Only the store data
		// itself depends on SUCCESS.
		if (Task<PlayerTask>.Instance.CreateCharacterCount == 0)
		{
			if (DnLoginFrame.Instance != null)
			{
				DnLoginFrame.Instance.StartIntroMovie();
			}
		}
		else
		{
			DnActorBaseNet currentActorBaseNet = Task<PlayerTask>.Instance.GetCurrentActorBaseNet();
			if (currentActorBaseNet != null)
			{
				Debug.Log("게임 화면으로 이동");
				this.currentFSM.SendEvent("LOGIN");
			}
			else
			{
				Debug.Log("캐릭터 생성 화면으로 이동");
				this.currentFSM.SendEvent("CHARCREATE");
			}
		}
		if (kResponse.m_nResult != (int)DnProtocol.eResult.SUCCESS)
		{
			return;
		}
		Task<ItemStoreTask>.Instance.RandomItem.Set(kResponse);
	}

    //캐릭터 인벤토리(initialization)
	[DnRPC_Item(DnProtocol.eSubCommand_Item.GET_INVENTORY)]
	private void OnResItem_GetInventory(DnResItemGetInventory kResponse)
	{
		Debug.Log(string.Format("[ITEM INVENTORY] Result : {0} - {1}", kResponse.m_nResult, kResponse.m_kInventory.Length));
		if (kResponse.m_nResult != (int)DnProtocol.eResult.SUCCESS)
		{
			MessageBoxUI.Show(Singleton<UIStringMng>.Instance.GetString(5019), string.Format("{0}\n ErrorCode : {1}", Singleton<UIStringMng>.Instance.GetString(13959), kResponse.m_nResult));
		}
		// The inventory is broadcast to any "OnRecvItemList" listener even when the result is a
		// failure, so listeners must check m_nResult themselves.
		if (EtMessenger<DnResItemGetInventory>.Contains("OnRecvItemList"))
		{
			EtMessenger<DnResItemGetInventory>.Broadcast("OnRecvItemList", kResponse);
		}
		// Focus info is applied only on success, after listeners have seen the response.
		if (kResponse.m_nResult == (int)DnProtocol.eResult.SUCCESS)
		{
			Singleton<FocusManager>.Instance.SetFocusInfo(kResponse.m_kHeroFocusInfo);
			Debug.Log(string.Format("[ITEM INVENTORY] SUCCESS : {0} - {1}", kResponse.m_nResult, kResponse.m_kInventory.Length));
		}
	}

	public void OnLogoutAndGoLoginscene()
	{
		// Android logs out through SDKHelper and iPhone does nothing here; other platforms clear
		// the web login flag and go straight to the login scene.
		switch (Application.platform)
		{
			case RuntimePlatform.Android:
				MonoSingleton<SDKHelper>.instance.Logout();
				break;
			case RuntimePlatform.IPhonePlayer:
				break;
			default:
				Singleton<PmNetworkManager>.Instance.IsLoginWeb = false;
				DnMainFrame.GoLoginScene();
				break;
		}
	}

    //로그아웃
	[DnRPC_Login(DnProtocol.eSubCommand_Login.LOGOUT)]
	private void OnResLogout(DnResLoginLogout kResponse)
	{
		if (kResponse.m_nResult != (int)DnProtocol.eResult.SUCCESS)
		{
			return;
		}
	}

	private void ChangeLaguage()
	{
		// Forces the language to Korean, reloads the localization table, and then resets every
		// UIXmlLocalize found on a UILabel so existing labels pick up the new strings before the
		// login scene reloads.
		GameDefine.language = DnLocalize.Language.Korea;
		Singleton<DnLocalize>.Instance.PreSettingLanguage = GameDefine.language;
		Singleton<DnLocalize>.Instance.Initialize("UIString/Localize", GameDefine.language);
		UILabel[] array = UnityEngine.Object.FindObjectsOfType(typeof(UILabel)) as UILabel[];
		UIXmlLocalize uIXmlLocalize;
		for (int i = 0; i < array.Length; i++)
		{
			uIXmlLocalize = array[i].GetComponent<UIXmlLocalize>();
			if (uIXmlLocalize != null)
			{
				uIXmlLocalize.Reset();
			}
		}
		Task<LoadingTask>.Instance.LoadScene("LoginScene");
	}

	public void GoToLogin(bool bAutoLogin = true)
	{
		// The auto-login choice is stored before the scene load starts.
		this.m_bAutoLogin = bAutoLogin;
		Task<LoadingTask>.Instance.LoadScene("LoginScene");
	}

	public void AccountCheck(string strUserID)
	{
		// The ID is saved so the ACCOUNT_CHECK handler can log in or create an account with it.
		this.userID = strUserID;
		DnReqLoginAccountCheck pkParam = new DnReqLoginAccountCheck(strUserID);
		Singleton<PmNetworkManager>.Instance.SendWebPacketLogin(DnProtocol.eSubCommand_Login.ACCOUNT_CHECK, new object[] { pkParam });
	}

	public void LoginChina(string strNickName = null)
	{
	}

    //check version
	public void ReqCheckVersion()
	{
		DnReqAuth dnReqAuth = new DnReqAuth();
		// Sends the client version code so the server can reject an outdated client in
		// ResCheckVersion.
		dnReqAuth.m_client_version = GameDefine.GetVersionCode();
		Singleton<PmNetworkManager>.Instance.SendWebPacketLogin(DnProtocol.eSubCommand_Login.AUTH, new object[] { dnReqAuth });
	}

    //check version
	[DnRPC_Login(DnProtocol.eSubCommand_Login.AUTH)]
	public void ResCheckVersion(DnResAuth kResponse)
	{
		// A rejected version shows an OK box whose callback, OnQuit, ends the game; success needs
		// no action here.
		if (kResponse.m_nResult != (int)DnProtocol.eResult.SUCCESS)
		{
			MessageBoxUI.Show(string.Empty, Singleton<UIStringMng>.Instance.GetString(8857), MessageBoxUI.MessageBoxType.OK, new MessageBoxUI.OnReturnCallBack(this.OnQuit), null);
			return;
		}
	}

	[DnRPC_Login(DnProtocol.eSubCommand_Login.BACK_GROUND)]
	private void OnReqBackGround(DnReqBackGround kResponse)
	{
	}

	[DnRPC_Login(DnProtocol.eSubCommand_Login.FORE_GROUND)]
	private void OnReqForeGround(DnReqForeGround kResponse)
	{
	}

	private void OnQuit(MessageBoxUI.MessageBoxReturnType eReturnType, object objParam)
	{
		DnMainFrame.Instance.GameQuit();
	}

	public void SetResAuthResult(ResAuthResult result)
	{
		this.resAuthResult = result;
		// The decrypted auth data is parsed as a JSON object, and its "no" field, when present,
		// becomes userID; otherwise userID keeps its earlier value.
		Dictionary<string, object> dictionary = JsonMapper.ToObject<Dictionary<string, object>>(this.resAuthResult.DecryptAuthData);
		if (dictionary.ContainsKey("no"))
		{
			this.userID = dictionary["no"].ToString();
		}
		else
		{
			Debug.Log(" not Conrainskey (no) in userdic!!");
		}
	}

	public WorldServerInfo GetCurrntSelectServerInfo()
	{
		// Returns null until SetResAuthResult has run.
		if (this.resAuthResult == null)
		{
			return null;
		}
		// Picks the first server whose URL appears as a substring of the current web packet URL,
		// so list order decides the match when one URL contains another.
		for (int i = 0; i < this.resAuthResult.ServerList.Count; i++)
		{
			if (WebPacketManager.ms_strURL.Contains(this.resAuthResult.ServerList[i].ServerURL))
				return this.resAuthResult.ServerList[i];
		}
		return null;
	}

	public WorldServerInfo GetLastServer()
	{
		if (this.resAuthResult == null)
		{
			return null;
		}
		// Looks up the server whose number equals CurrentServerNum; List.Find returns null when
		// none matches.
		return this.resAuthResult.ServerList.Find((WorldServerInfo p) => p.ServerNumber == this.resAuthResult.CurrentServerNum);
	}
}
