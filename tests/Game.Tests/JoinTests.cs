using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs that join areas built apart: the currency bar's buttons, the event shop inside the events
/// and the farm panel's mail tabs (from the friend menu's mail button), each reached from the
/// village.
/// </summary>
public class JoinTests
{
	static GameServer.Server Server
	{
		get { return GameSession.Server; }
	}

	// An account with one character and this wallet, logged in and standing in the village.
	static GameServer.Account InVillageWith( long gold, int cash )
	{
		string id = GameSession.NewId( "join" );
		GameServer.Account account = Server.State.CreateAccount( id, id, GameSession.NewId( "Jo" ) );
		account.Gold = gold;
		account.ChargeCash = cash;
		Server.State.CreateCharacter( account, 1 );
		GameSession.LogIn( id, id );
		GameSession.StepUntil( () => Application.loadedLevelName == "VillageScene" && GameSession.IsShown( "LobbyCharInfo/CharTouch0" ) );
		GameSession.Step( 10 );
		return account;
	}

	static void WaitShown( string path )
	{
		GameSession.StepUntil( () => GameSession.IsShown( path ) );
		GameSession.Step( 2 );
	}

	// Clicks the currency bar's button, waits for the screen's object, and closes it with its close
	// button: back in the village, with no more open than before.
	static void OpensAndCloses( string button, string shown, string close )
	{
		int open = MonoSingleton<UIManager>.instance.OpenCount();
		GameSession.Click( "HUD_GoldCash/" + button );
		WaitShown( shown );
		GameSession.Click( close );
		GameSession.StepUntil( () => !GameSession.IsShown( shown ) );
		Assert.Equal( open, MonoSingleton<UIManager>.instance.OpenCount() );
		Assert.True( GameSession.IsShown( "HUD_GoldCash/Button_Gold" ) );
	}

	[Fact]
	public void EachButtonOfTheCurrencyBar_OpensItsScreen_WhichClosesBackToTheVillage()
	{
		InVillageWith( 12345, 0 );
		GameSession.StepUntil( () => GameSession.LabelText( "HUD_GoldCash/Button_Gold/Label_Gold" ) == "12,345" );

		OpensAndCloses( "Button_Gold", "GoldBuyUI/Title", "GoldBuyUI/Button_Cancel" );
		OpensAndCloses( "Button_Key", "GoldBuyUI/Title", "GoldBuyUI/Button_Cancel" );
		OpensAndCloses( "Button_Cash", "CashStoreUI/VipInfo/Button_VIP", "ShopUI/Button_Close" );
		OpensAndCloses( "Button_Star", "ShopUI/ShopSubTab/ShopSubTabItem(Clone)1", "ShopUI/Button_Close" );
		OpensAndCloses( "Button_StageStar", "StarGuideUI/TitleLabel", "StarGuideUI/Button_Close" );
		OpensAndCloses( "Button_Mail", "PostUI/CountLabel", "PostUI/Button_Back" );
		// The ticket (PvP's) shows in the dungeons, not in the village.
		Assert.False( GameSession.IsShown( "HUD_GoldCash/Button_Ticket" ) );
	}

	const string GOODS = "CashStoreUI/Panel/UIGrid/ShopMarketStoreItem(Clone)";

	// Picks the good and presses the item screen's buy button.
	static void Buy( int tableID )
	{
		GameSession.Click( GOODS + tableID );
		GameSession.Click( "ItemInfoUI/BaseButtonGroup/BuyBtn" );
	}

	[Fact]
	public void TheEventShop_FromTheLobbysEventButton_SellsItsGoods_AndSaysWhenTheWalletIsShort()
	{
		GameServer.Account account = InVillageWith( 10000, 5 );

		// The lobby's event button shows the attendance, today's reward first.
		GameSession.Click( "HUD_LobbyUI_Left/Btn_Event" );
		WaitShown( "Event_RewardPopUI/Button_Close" );
		GameSession.Click( "Event_RewardPopUI/Button_Close" );
		int items = account.Inventory.Count;
		long gold = account.Gold;
		GameSession.Click( "EventUI/Button_EventShop" );
		WaitShown( GOODS + "120002" );
		Assert.Equal( "Event", GameSession.LabelText( "ShopUI/ShopSubTabLabel" ) );
		Assert.Equal( new long[] { 120001, 120002 }, Task<EventTask>.Instance.eventShopInfo.Select( g => g.m_nID ) );

		// A ruby for 3,000 gold, three enchant stones for five dragon stones.
		Buy( 120001 );
		GameSession.StepUntil( () => Task<PlayerTask>.Instance.Inventory.Gold == gold - 3000 );
		GameSession.Click( "GetItemUI/Button_Close" );
		Buy( 120002 );
		GameSession.StepUntil( () => Task<PlayerTask>.Instance.Inventory.Cash == 0 );
		Assert.Equal( 3, Task<PlayerTask>.Instance.Inventory.GetItemCount( 50002 ) );
		GameSession.Click( "GetItemUI/Button_Close" );
		Assert.Equal( gold - 3000, account.Gold );
		Assert.Equal( 0, account.ChargeCash );
		Assert.Equal( items + 2, account.Inventory.Count );

		// No stones left: the box for too little, and nothing is bought.
		Buy( 120002 );
		WaitShown( "CashStoreNotEnoughMessageBox/Button_Cancel" );
		Assert.Equal( "5", GameSession.LabelText( "CashStoreNotEnoughMessageBox/Value" ) );
		GameSession.Click( "CashStoreNotEnoughMessageBox/Button_Cancel" );
		GameSession.Step( 20 );
		Assert.Equal( items + 2, account.Inventory.Count );

		GameSession.Click( "ShopUI/Button_Close" );
		GameSession.Click( "EventUI/Button_Close" );
		GameSession.Step( 15 );
		Assert.False( MonoSingleton<UIManager>.instance.IsActiveUI( UIList.EventUI ) );
	}

	static GameServer.PostMail Letter( GameServer.Account sender, string text, int sendTime )
	{
		GameServer.PostMail mail = new GameServer.PostMail();
		mail.PostType = (byte)DnPost.ePOST_TYPE.NORMAL;
		mail.Category = mail.PostType;
		mail.SenderAccountUnique = sender.AccountUnique;
		mail.SenderNickName = sender.NickName;
		mail.Message = text;
		mail.SendTime = sendTime;
		return mail;
	}

	[Fact]
	public void TheFriendMenusPostBox_ListsThePosts_DeletesOneWithWhatItHeld_AndSendsNoLetterWithoutAReceiver()
	{
		string otherID = GameSession.NewId( "pen" );
		GameServer.Account other = Server.State.CreateAccount( otherID, otherID, GameSession.NewId( "Pe" ) );
		string id = GameSession.NewId( "join" );
		GameServer.Account account = Server.State.CreateAccount( id, id, GameSession.NewId( "Jo" ) );
		Server.State.CreateCharacter( account, 1 );
		int now = GameServer.ServerState.Now;
		GameServer.PostMail gift = Letter( other, "Some gold for you", now - 120 );
		gift.IncludeType = (byte)DnPost.eINCLUDE_TYPE.GOLD;
		gift.Gold = 700;
		Server.State.SendMail( account, gift );
		Server.State.SendMail( account, Letter( other, "Just saying hi", now - 300 ) );
		string giftRow = "UIGrid_mail/Post_" + DnDate.ToString( gift.SendTime );
		string hiRow = "UIGrid_mail/Post_" + DnDate.ToString( now - 300 );
		GameSession.LogIn( id, id );
		GameSession.StepUntil( () => Application.loadedLevelName == "VillageScene" && GameSession.IsShown( "HUD_FriendMenuUI/Button_Mail/Background" ) );
		GameSession.Step( 10 );

		GameSession.Click( "HUD_FriendMenuUI/Button_Mail/Background" );
		WaitShown( hiRow + "/Label_Text" );
		Assert.Equal( "Some gold for you", GameSession.LabelText( giftRow + "/Label_Text" ) );
		Assert.Equal( "2/2", GameSession.LabelText( "FarmBaseUI/Panel_Base/SlotGauge/Slot Number" ) );

		// The post picked and deleted leaves the box; its gold is taken first, and told.
		GameSession.Click( giftRow );
		GameSession.Click( "FarmBaseUI/Panel_Base/Item_Del" );
		GameSession.StepUntil( () => !GameSession.IsShown( giftRow ) && Task<PlayerTask>.Instance.Inventory.Gold == 10700 );
		Assert.Single( account.Mails );
		Assert.True( GameSession.IsShown( hiRow ) );
		Assert.Equal( 10700, account.Gold );
		Assert.Equal( "700", GameSession.LabelText( "WealthGetMessageBoxUI/Value" ) );
		GameSession.Click( "WealthGetMessageBoxUI/Button_OK" );

		// The send tab's letter has no receiver yet: it is not sent and its window stays.
		GameSession.Click( "UIGrid_Tab/PostSend/Checkbox" );
		GameSession.Click( "FarmBaseUI/Panel_Base/Btn_AddExtension" );
		Assert.Equal( "Choose Friend", GameSession.LabelText( "PostRewardUI/Btn_ChangeSender" ) );
		GameSession.Type( "PostRewardUI/Input_Message", "To nobody" );
		GameSession.Click( "PostRewardUI/Btn_Reward" );
		GameSession.Step( 20 );
		Assert.True( GameSession.IsShown( "PostRewardUI/Btn_Reward" ) );
		GameSession.Click( "PostRewardUI/Btn_Close" );

		GameSession.Click( "FarmBaseUI/Panel_Base/Button_Close" );
		GameSession.StepUntil( () => !FarmBaseUI.Instance.gameObject.activeSelf );
	}
}
