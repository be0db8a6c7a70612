/*
 * Tests mail and friends through the client's UI, while the other player is played by RawClient
 * and the server's state is set up or read directly. Accounts, mails and friend links are written
 * into GameServer.ServerState before the client opens a screen, and the results are then checked
 * on both sides. RawClient logs in once to get a session key, then prefixes that key to every
 * request it posts to the web endpoint. The helpers open and close the screens and build the
 * object paths of list rows, which are named from row numbers and account uniques.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using UnityEngine;
using Xunit;

/// <summary>
/// Mail (read, take and delete; send and answer), friends (lists, requests, removal; search).
/// The other player is a raw client of the stand-in (RawClient), made of the game's own packet
/// classes and converter, since the game runs once per process.
/// </summary>
public class MailSocialTests
{
	/// <summary>
	/// The result code as an int, to compare with the replies' m_nResult fields.
	/// </summary>
	const int SUCCESS = (int)DnProtocol.eResult.SUCCESS;

	static GameServer.ServerState State
	{
		get { return GameSession.Server.State; }
	}

	/// <summary>
	/// The other player: logs in on the stand-in's web (LOGIN) and sends requests.
	/// </summary>
	sealed class RawClient
	{
		/// <summary>
		/// One HttpClient shared by every RawClient.
		/// </summary>
		static readonly HttpClient s_Http = new HttpClient();

		public GameServer.Account Account;
		/// <summary>
		/// KEY_SIZE bytes, filled by LogIn from the LOGIN reply and put in front of every request's
		/// data.
		/// </summary>
		byte[] m_Key = new byte[GameServer.Session.KEY_SIZE];

		public static RawClient LogIn( GameServer.Account account )
		{
			RawClient client = new RawClient();
			client.Account = account;
			DnReqLoginLogin req = new DnReqLoginLogin( account.ID, account.Password, 1 );
			req.m_nGameVersion = GameDefine.GetVersionCode();
			DnResLoginLogin login = client.Web<DnResLoginLogin>( DnProtocol.eMainCommand.Login, (byte)DnProtocol.eSubCommand_Login.LOGIN, req );
			Assert.Equal( SUCCESS, login.m_nResult );
			Array.Copy( login.m_bytSessionKey, client.m_Key, client.m_Key.Length );
			return client;
		}

		// A web request and its reply.
		public T Web<T>( DnProtocol.eMainCommand eMain, byte nSub, params object[] body )
		{
			// The data is the key followed by the packed body. With no body it is the key alone,
			// so its length is always KEY_SIZE plus the payload length.
			byte[] payload = body.Length > 0 ? Singleton<PmPacketConverter>.Instance.PacketToBytes( body ) : new byte[0];
			byte[] datas = new byte[m_Key.Length + payload.Length];
			m_Key.CopyTo( datas, 0 );
			payload.CopyTo( datas, m_Key.Length );
			// The server reads three form fields: the main and sub command as decimal text, and
			// the data as hex text.
			FormUrlEncodedContent form = new FormUrlEncodedContent( new Dictionary<string, string>
			{
				{ "MainCmd", ( (byte)eMain ).ToString() },
				{ "SubCmd", nSub.ToString() },
				{ "Datas", HexConverter.BytesToString( datas ) },
			} );
			// Blocks on the POST and reads the whole reply. The packet header is read at offset 0,
			// and the reply is parsed as T.
			byte[] bytes = s_Http.PostAsync( "http://" + GameSession.Server.WebUrl + "/default.aspx", form ).Result.Content.ReadAsByteArrayAsync().Result;
			PacketHelper helper = new PacketHelper();
			helper.ReSet( bytes, 0, new PacketHeader( bytes, 0 ) );
			return helper.GetPacket<T>();
		}

		/// <summary>
		/// Shortcut for Web with the Social main command.
		/// </summary>
		public T Social<T>( DnProtocol.eSubCommand_Social eSub, params object[] body )
		{
			return Web<T>( DnProtocol.eMainCommand.Social, (byte)eSub, body );
		}

	}

	// Another account with a nickname, whose password is its ID.
	static GameServer.Account OtherAccount( params byte[] classes )
	{
		// One character per class byte, in the order given; no bytes gives an account with no
		// characters.
		string id = GameSession.NewId( "soc" );
		GameServer.Account account = State.CreateAccount( id, id, GameSession.NewId( "So" ) );
		foreach( byte classID in classes )
			State.CreateCharacter( account, classID );
		return account;
	}

	/// <summary>
	/// Links both sides in the server's lists only; the client sees this when it next loads its
	/// friends.
	/// </summary>
	static void MakeFriends( GameServer.Account a, GameServer.Account b )
	{
		a.Friends.Add( b.AccountUnique );
		b.Friends.Add( a.AccountUnique );
	}

	/// <summary>
	/// A sender of 0 makes a SYSTEM post, any other a NORMAL one, and Category copies that type.
	/// SendTime is in the same units as ServerState.Now, which the tests subtract from.
	/// </summary>
	static GameServer.PostMail Mail( long nSender, string strSender, string strText, int nSendTime )
	{
		GameServer.PostMail mail = new GameServer.PostMail();
		mail.PostType = (byte)( nSender != 0 ? DnPost.ePOST_TYPE.NORMAL : DnPost.ePOST_TYPE.SYSTEM );
		mail.Category = mail.PostType;
		mail.SenderAccountUnique = nSender;
		mail.SenderNickName = strSender;
		mail.Message = strText;
		mail.SendTime = nSendTime;
		return mail;
	}

	const string POST_LIST = "PostUI/List/Grid/";
	const string FRIENDS = "FriendListUI/_FriendBaseRoot/DraggablePanel/UIGrid/";

	/// <summary>
	/// Waits until the count label reads "n/n" (3 posts gives "3/3"), then steps three more frames
	/// for the rows.
	/// </summary>
	static void OpenMailbox( int nPosts )
	{
		GameSession.Click( "HUD_GoldCash/Button_Mail" );
		GameSession.StepUntil( () => GameSession.IsShown( "PostUI/CountLabel" ) && GameSession.LabelText( "PostUI/CountLabel" ) == nPosts + "/" + nPosts );
		GameSession.Step( 3 );
	}

	static void CloseMailbox()
	{
		GameSession.Click( "PostUI/Button_Back" );
		GameSession.Step( 5 );
	}

	// Opens the detail of the row and waits for it to show the post.
	static void OpenPost( int nRow )
	{
		// Rows are named by a four-digit index, so row 0 is Post_0000 and row 12 is Post_0012. The
		// label test waits until the detail has filled in its time.
		GameSession.Click( POST_LIST + string.Format( "Post_{0:D4}", nRow ) );
		GameSession.StepUntil( () => GameSession.IsShown( "PostDetailInfoUI/Label_Time" ) && GameSession.LabelText( "PostDetailInfoUI/Label_Time" ).Length > 0 );
	}

	static void OpenFriends()
	{
		GameSession.Click( "HUD_LobbyUI_Bottom/Button_Friend" );
		GameSession.Step( 5 );
	}

	static void CloseFriends()
	{
		// Open boxes are dismissed first so the close button can be clicked.
		GameSession.DismissBoxes();
		GameSession.Click( "FriendListUI/Button_Close" );
		GameSession.Step( 5 );
	}

	// The rows of the friend screen's list, by account.
	static string FriendRow( GameServer.Account account, long nOffset = 0 )
	{
		// Ten-digit row names: unique 42 with offset 0 gives "0000000042", and with the 1000000
		// offset the request tests pass gives "0001000042".
		return FRIENDS + ( account.AccountUnique + nOffset ).ToString( "D10" );
	}

	//================================================================================//
	//	Mail																		  //
	//================================================================================//

	[Fact]
	public void TheMailbox_ShowsThePosts_TakesWhatOneHoldsOnce_AndDeletesOne()
	{
		GameServer.Account account = GameSession.InVillage( 1 );
		long nGold = account.Gold;
		int nNow = GameServer.ServerState.Now;
		// Send times are Now minus 30, 60 and 90, and the rows are expected newest first: "A
		// reward" at row 0 and "Just words" at row 2.
		GameServer.PostMail gold = Mail( 0, string.Empty, "A reward", nNow - 30 );
		gold.IncludeType = (byte)DnPost.eINCLUDE_TYPE.GOLD;
		gold.Gold = 500;
		GameServer.PostMail item = Mail( 0, string.Empty, "An item", nNow - 60 );
		item.IncludeType = (byte)DnPost.eINCLUDE_TYPE.ITEM;
		item.Item.ItemID = 90001;
		item.Item.Count = 3;
		State.SendMail( account, gold );
		State.SendMail( account, item );
		State.SendMail( account, Mail( 0, string.Empty, "Just words", nNow - 90 ) );

		OpenMailbox( 3 );
		Assert.Equal( "A reward", GameSession.LabelText( POST_LIST + "Post_0000/Label_Text" ) );
		Assert.Equal( "Just words", GameSession.LabelText( POST_LIST + "Post_0002/Label_Text" ) );
		Assert.Equal( "System", GameSession.LabelText( POST_LIST + "Post_0000/Label_Name" ) );
		// Opening the mailbox clears the client's new-post count.
		Assert.Equal( 0, Task<PostTask>.Instance.newPostCount );

		// The gold comes into the wallet, on both sides; the post shows it as taken.
		OpenPost( 0 );
		Assert.Equal( "500", GameSession.LabelText( "PostDetailInfoUI/Item_root/Label_ItemCount" ) );
		GameSession.Click( "PostDetailInfoUI/Button_Rewards" );
		// The client's wallet is waited for first, then the server's account is checked.
		GameSession.StepUntil( () => Task<PlayerTask>.Instance.Inventory.Gold == nGold + 500 );
		GameSession.Step( 3 );
		Assert.Equal( nGold + 500, account.Gold );
		Assert.True( GameSession.IsShown( "PostDetailInfoUI/NotItem_Root" ) );
		Assert.False( GameSession.IsShown( "PostDetailInfoUI/Button_Rewards" ) );

		// An item's post shows the item; taking everything takes it, and the gold no second time.
		int mark = GameSession.LogMark;
		OpenPost( 1 );
		Assert.DoesNotContain( GameSession.LogSince( mark ), l => l.Contains( "Exception" ) );
		// Take-all takes the item; the gold post, already taken, must not pay again, so the gold
		// stays at nGold + 500.
		GameSession.Click( "PostUI/Button_AllTake" );
		GameSession.StepUntil( () => Task<PlayerTask>.Instance.Inventory.GetList().Exists( i => i.m_nClassID == 90001 ) );
		Assert.Equal( nGold + 500, account.Gold );
		// Exactly one stack of the item, with a count of 3.
		Assert.Single( account.Inventory.FindAll( i => i.ItemID == 90001 && i.Count == 3 ) );

		// A deleted post leaves the box.
		OpenPost( 2 );
		GameSession.Click( "PostDetailInfoUI/Button_Delete" );
		// Three posts less one deleted gives "2/2".
		GameSession.StepUntil( () => GameSession.LabelText( "PostUI/CountLabel" ) == "2/2" );
		Assert.Equal( 2, account.Mails.Count );
		Assert.DoesNotContain( account.Mails, m => m.Message == "Just words" );
		Assert.False( GameSession.IsShown( "PostDetailInfoUI" ) );

		// A post's detail closes with the mailbox.
		OpenPost( 0 );
		// The mailbox is closed while a post's detail is open; both must go.
		CloseMailbox();
		GameSession.StepUntil( () => !GameSession.IsShown( "PostDetailInfoUI" ) && !MonoSingleton<UIManager>.instance.IsActiveUI( UIList.PostUI ) );
	}

	[Fact]
	public void AFirstLetter_GoesToTheFriendTheReceiverButtonChose_AnAnswer_ReachesTheSendersMailbox_AndAnEmptyOneIsNotSent()
	{
		GameServer.Account other = OtherAccount( 2 );
		GameServer.Account account = GameSession.InVillage( 1 );
		// Friends are linked on the server after the client is already in the village.
		MakeFriends( account, other );

		// The first letter: the mailbox's send window takes its receiver from the friend list.
		GameSession.Click( "HUD_FriendMenuUI/Button_Mail/Background" );
		GameSession.StepUntil( () => GameSession.IsShown( "FarmBaseUI/Panel_Base/Btn_AddExtension" ) );
		GameSession.Click( "FarmBaseUI/Panel_Base/TabPanel/UIGrid_Tab/PostSend/Checkbox" );
		GameSession.Click( "FarmBaseUI/Panel_Base/Btn_AddExtension" );
		// Changing the receiver opens the friend list; picking a row fills in the receiver and
		// closes that list.
		GameSession.Click( "PostRewardUI/Btn_ChangeSender" );
		GameSession.StepUntil( () => GameSession.IsShown( FriendRow( other ) + "/Label_Name" ) && GameSession.LabelText( FriendRow( other ) + "/Label_Name" ) == other.NickName );
		GameSession.Click( FriendRow( other ) );
		Assert.Equal( "To: " + other.NickName, GameSession.LabelText( "PostRewardUI/Label_Sender" ) );
		Assert.False( GameSession.IsShown( "FriendListUI/Button_Close" ) );
		GameSession.Type( "PostRewardUI/Input_Message", "Hi, friend" );
		GameSession.Click( "PostRewardUI/Btn_Reward" );
		GameSession.StepUntil( () => other.Mails.Count == 1 );
		Assert.Equal( "Hi, friend", other.Mails[0].Message );
		GameSession.Click( "FarmBaseUI/Panel_Base/Button_Close" );
		GameSession.StepUntil( () => !GameSession.IsShown( "FarmBaseUI/Panel_Base" ) );

		// The other player answers it.
		DnReqSystemPostSend req = new DnReqSystemPostSend();
		req.m_nReceiverAccountUnique = account.AccountUnique;
		req.SetMessage( "Hello there" );
		Assert.Equal( SUCCESS, RawClient.LogIn( other ).Web<DnResSystemPostSend>( DnProtocol.eMainCommand.System, (byte)DnProtocol.eSubCommand_System.POST_SEND, req ).m_nResult );

		OpenMailbox( 1 );
		OpenPost( 0 );
		Assert.Equal( "From: " + other.NickName, GameSession.LabelText( "PostDetailInfoUI/Label_Sender" ) );
		// Answer fills in the receiver from the post's sender and closes the detail.
		GameSession.Click( "PostDetailInfoUI/Button_Answer" );
		Assert.Equal( "To: " + other.NickName, GameSession.LabelText( "PostRewardUI/Label_Sender" ) );
		Assert.False( GameSession.IsShown( "PostDetailInfoUI" ) );

		// Nothing written: nothing goes.
		GameSession.Click( "PostRewardUI/Btn_Reward" );
		GameSession.Step( 10 );
		Assert.Single( other.Mails );
		Assert.True( GameSession.IsShown( "PostRewardUI/Btn_Reward" ) );

		GameSession.Type( "PostRewardUI/Input_Message", "Thanks, friend" );
		GameSession.Click( "PostRewardUI/Btn_Reward" );
		GameSession.StepUntil( () => other.Mails.Count == 2 );
		Assert.Equal( "Thanks, friend", other.Mails[1].Message );
		// The answer's sender is the client's account, as the server records it.
		Assert.Equal( account.AccountUnique, other.Mails[1].SenderAccountUnique );
		// After a real send, the send window closes.
		Assert.False( GameSession.IsShown( "PostRewardUI/Btn_Reward" ) );

		CloseMailbox();
	}

	//================================================================================//
	//	Friends																		  //
	//================================================================================//

	[Fact]
	public void AFriendRequest_AcceptedOnOneAccount_ShowsOnBoth_AndARemovedFriendLeavesBoth()
	{
		// The client's account is made directly, not through InVillage, so the friend requests
		// reach it before it logs in.
		GameServer.Account first = OtherAccount( 2 );
		GameServer.Account second = OtherAccount( 3 );
		string id = GameSession.NewId( "fr" );
		GameServer.Account account = State.CreateAccount( id, id, GameSession.NewId( "Fr" ) );
		State.CreateCharacter( account, 1 );

		// Two players ask to be friends.
		foreach( GameServer.Account other in new[] { first, second } )
		{
			DnReqSocialFriendAdd req = new DnReqSocialFriendAdd();
			req.m_nAddAccountUnique = account.AccountUnique;
			// Each FRIEND_ADD reply must report the Request state, not an instant friendship.
			Assert.Equal( (byte)SocialTask.eSocialState.Request, RawClient.LogIn( other ).Social<DnResSocialFriendAdd>( DnProtocol.eSubCommand_Social.FRIEND_ADD, req ).m_nFriendStste );
		}

		GameSession.LogIn( id, id );
		// The pending requests show the new-friend mark on login.
		GameSession.StepUntil( () => Application.loadedLevelName == "VillageScene" && GameSession.IsShown( "HUD_LobbyUI_Bottom/FriendNewMark" ) );

		// No friends yet: the screen says so and turns to the recommendations.
		OpenFriends();
		GameSession.StepUntil( () => GameSession.IsShown( "MessageBoxUI/Panel" ) );
		GameSession.Click( "MessageBoxUI/Panel/Button_OK" );

		// The follower tab lists the requests under rows named with the account unique plus
		// 1000000.
		GameSession.Click( "FriendListUI/Checkboxes/Checkbox_FriendFollower" );
		GameSession.StepUntil( () => GameSession.IsShown( FriendRow( second, 1000000 ) + "/Label_Name" ) && GameSession.LabelText( FriendRow( second, 1000000 ) + "/Label_Name" ) == second.NickName );
		Assert.True( GameSession.IsShown( FriendRow( first, 1000000 ) ) );
		GameSession.Click( FriendRow( first, 1000000 ) + "/btn_Plus" );
		GameSession.Click( "MessageBoxUI/Panel/Button_OK" );
		GameSession.StepUntil( () => account.Friends.Contains( first.AccountUnique ) );
		// The tab shows the requests again: the other's alone.
		GameSession.StepUntil( () => !GameSession.IsShown( FriendRow( first, 1000000 ) ) && GameSession.IsShown( FriendRow( second, 1000000 ) ) );
		Assert.Contains( account.AccountUnique, first.Friends );
		// On acceptance the request is not left in the account's followers.
		Assert.DoesNotContain( first.AccountUnique, account.Followers );

		GameSession.Click( "FriendListUI/Checkboxes/Checkbox_FriendList" );
		GameSession.StepUntil( () => GameSession.IsShown( FriendRow( first ) + "/Label_Name" ) && GameSession.LabelText( FriendRow( first ) + "/Label_Name" ) == first.NickName );
		// "Friends 1/" is followed by the limit, which is not checked here.
		Assert.StartsWith( "Friends 1/", GameSession.LabelText( "FriendListUI/Label_FriendCount" ) );

		// Removing the friend: asked, then gone from both lists.
		GameSession.Step( 5 );
		GameSession.Click( FriendRow( first ) + "/btn_Delete" );
		Assert.Equal( "Do you want to delete " + first.NickName + " from your friends?", GameSession.LabelText( "Friend_MessageBox/Message" ) );
		// Confirming sends the removal; the server drops the friend from both lists, and a result
		// box shows.
		GameSession.Click( "Friend_MessageBox/Button" );
		GameSession.StepUntil( () => !account.Friends.Contains( first.AccountUnique ) && GameSession.IsShown( "MessageBoxUI/Panel" ) );
		Assert.DoesNotContain( account.AccountUnique, first.Friends );
		// Each removal is counted on the account.
		Assert.Equal( 1, account.FriendDeleteCount );
		CloseFriends();
	}

	[Fact]
	public void AFullFriendList_TakesNoOneMore()
	{
		GameServer.Account friend = OtherAccount( 2 );
		GameServer.Account asking = OtherAccount( 2 );
		string id = GameSession.NewId( "fu" );
		GameServer.Account account = State.CreateAccount( id, id, GameSession.NewId( "Fu" ) );
		State.CreateCharacter( account, 1 );
		// A limit of 1 with one friend, so the list is already full; the asking account's request
		// is linked on both sides.
		account.MaxFriend = 1;
		MakeFriends( account, friend );
		asking.Followers.Add( account.AccountUnique );
		account.Followers.Add( asking.AccountUnique );

		GameSession.LogIn( id, id );
		GameSession.StepUntil( () => Application.loadedLevelName == "VillageScene" && GameSession.IsShown( "HUD_LobbyUI_Bottom/Button_Friend" ) );
		OpenFriends();
		GameSession.Click( "FriendListUI/Checkboxes/Checkbox_FriendFollower" );
		GameSession.StepUntil( () => GameSession.IsShown( FriendRow( asking, 1000000 ) + "/btn_Plus" ) );
		GameSession.Click( FriendRow( asking, 1000000 ) + "/btn_Plus" );

		Assert.Equal( "Your friend list is full.", GameSession.LabelText( "MessageBoxUI/Panel/Message" ) );
		GameSession.Click( "MessageBoxUI/Panel/Button_OK" );
		GameSession.Step( 10 );
		// The friend list is unchanged, and the request stays in the followers.
		Assert.Equal( new[] { friend.AccountUnique }, account.Friends.ToArray() );
		Assert.Contains( asking.AccountUnique, account.Followers );
		CloseFriends();
	}

	[Fact]
	public void TheSearch_FindsAnAccountByNickname_AndAnUnknownNameFindsNobody()
	{
		GameServer.Account other = OtherAccount( 3 );
		GameServer.Account account = GameSession.InVillage( 1 );
		OpenFriends();
		GameSession.StepUntil( () => GameSession.IsShown( "MessageBoxUI/Panel" ) );
		GameSession.Click( "MessageBoxUI/Panel/Button_OK" );
		// After the no-friends box, the search input is waited for.
		GameSession.StepUntil( () => GameSession.IsShown( "_FriendSearchRoot/Input" ) );

		GameSession.Type( "_FriendSearchRoot/Input", "NoSuchName" );
		GameSession.Click( "_FriendSearchRoot/Button_Search" );
		GameSession.StepUntil( () => GameSession.IsShown( "MessageBoxUI/Panel/Message" ) );
		Assert.Equal( "There is no account of that name.", GameSession.LabelText( "MessageBoxUI/Panel/Message" ) );
		GameSession.Click( "MessageBoxUI/Panel/Button_OK" );
		// An unknown name shows a message and no result row.
		Assert.False( GameSession.IsShown( "_FriendSearchRoot/ResultRoot" ) );

		GameSession.Type( "_FriendSearchRoot/Input", other.NickName );
		GameSession.Click( "_FriendSearchRoot/Button_Search" );
		GameSession.StepUntil( () => GameSession.IsShown( "ResultRoot/FriendItem/Label_Name" ) && GameSession.LabelText( "ResultRoot/FriendItem/Label_Name" ) == other.NickName );
		GameSession.Click( "ResultRoot/FriendItem/btn_Plus" );
		GameSession.Click( "MessageBoxUI/Panel/Button_OK" );
		// The plus button sends a request that lands in the other account's followers.
		GameSession.StepUntil( () => other.Followers.Contains( account.AccountUnique ) );
		CloseFriends();

		// The next account to log in has asked no one: its search of the same player offers to ask.
		GameSession.InVillage( 1 );
		OpenFriends();
		GameSession.StepUntil( () => GameSession.IsShown( "MessageBoxUI/Panel" ) );
		GameSession.Click( "MessageBoxUI/Panel/Button_OK" );
		GameSession.StepUntil( () => GameSession.IsShown( "_FriendSearchRoot/Input" ) );
		GameSession.Type( "_FriendSearchRoot/Input", other.NickName );
		GameSession.Click( "_FriendSearchRoot/Button_Search" );
		// Waits for the search request to finish before reading the result row.
		GameSession.StepUntil( () => !Task<SocialTask>.Instance.IsRequestWait( SocialTask.SocialType.Search ) );
		GameSession.Step( 2 );
		Assert.Equal( other.NickName, GameSession.LabelText( "ResultRoot/FriendItem/Label_Name" ) );
		Assert.True( GameSession.IsShown( "ResultRoot/FriendItem/btn_Plus" ) );
		CloseFriends();
	}
}
