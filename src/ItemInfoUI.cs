/*
 * Shows a two-panel comparison between the local actor's equipped item and a selected item, and
 * decides which action buttons are visible and clickable: equip or unequip, enchant or grade-up,
 * sell, buy, socket and gem actions, and a jump to a dungeon that drops the item. Each public Open
 * overload ends up in the main Open. That method resets state through Init and then sets each
 * button from the item's type, sockets, sell flag, enchant state and the current scene. The button
 * handlers read the stored selection, mode and store fields, start the action and usually call
 * Close. Close hides the panel and destroys any temporary item an overload created.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemInfoUI : MonoBehaviour
{
	public static string												_MY_NAME						= "ItemInfoUI";
	
	private static ItemInfoUI											m_Instance						= null;
	public static bool													_IS_INSTANCED					//< 인스턴스 생성 유무
	{
		get
		{
			return m_Instance != null;
		}
	}
	/// <summary>
	/// When no instance exists yet, asks UIMng to load this UI by _MY_NAME, then returns
	/// m_Instance. The result stays null if UIMng is absent or loading did not run Awake.
	/// </summary>
	public static ItemInfoUI											Instance						//< 인스턴스 습득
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
	
	private ItemDetailInfoUI											mEquipItemInfo					= null;
	private ItemDetailInfoUI											mSelectItemInfo					= null;
	
	private UIImageButton												mEquipBtn						= null;
	private UILabel														mEquipBtnLabel					= null;
	private UIImageButton												mEnchantBtn						= null;
	private UIImageButton												mGradeUpBtn						= null;
	private UIImageButton												mSellBtn						= null;

	public UILabel											txtUpgradeBtn;

	/// <summary>
	/// True means the equip button puts mSelectItem on. Open sets it false when the selected item
	/// is the equipped one, and the button then takes it off.
	/// </summary>
	private bool														mIsEquip						= true;

	private DnItem														mSelectItem						= null;
	/// <summary>
	/// Item built from network data by Open(DnItemNet). This UI owns it and destroys it in Close.
	/// </summary>
	private DnItem														mItemTemp						= null;

	private UISlicedSprite												mBG								= null;
	private UISlicedSprite												mBG2							= null;

	private GameObject													mSocketMenu 					= null;
	private bool														mSocketMenuOpen					= false;
	private UIImageButton												mRemoveGemBtn					= null;
	private UIImageButton												mReturnGemBtn					= null;
	private UIImageButton												mAddSocketBtn					= null;
	private UIImageButton												mEquipGemBtn					= null;

	private UIImageButton												mBuyBtn							= null;

	private UIAnchor													mAnchor							= null;

	private GameObject													m_BaseButtonGroup				= null;
	private UIImageButton												m_LeftItemSetBtn				= null;
	private UILabel														m_LeftItemSetBtnLabel			= null;
	private UIImageButton												m_RightItemSetBtn				= null;
	private UILabel 													m_RightItemSetBtnLabel			= null;

	private UIImageButton												m_btnGoToGet					= null;
	/// <summary>
	/// Highest enterable dungeon that drops the shown item; 0 means none was found, and OnGoToGet
	/// then does nothing.
	/// </summary>
	private int															m_nGettableDungeonID			= 0;

	/// <summary>
	/// Set only by the store Open overload. While it stays PURCHASE, or the table ID stays 0,
	/// OnBuyBtn returns without buying.
	/// </summary>
	private eSTORE_TYPE													m_eStoreType					= eSTORE_TYPE.PURCHASE;
	private int															m_nItemStoreTableID				= 0;

	/// <summary>
	/// Finds every child widget by name, and the later methods use these references without null
	/// checks. The socket buttons are looked up under mSocketMenu, and the labels under their
	/// buttons, so those parents must be found first.
	/// </summary>
	private void Awake()
	{
		m_Instance	= this;
		
		mEquipItemInfo					= SundriesFunc.GetComponentInChildren<ItemDetailInfoUI>(gameObject, "EquipItemInfo");
		mEquipItemInfo.SetItemSetUI( SundriesFunc.GetComponentInChildren<ItemSetUI>(gameObject, "_ItemSetUI_Equip") );
		mSelectItemInfo					= SundriesFunc.GetComponentInChildren<ItemDetailInfoUI>(gameObject, "SelectItemInfo");
		mSelectItemInfo.SetItemSetUI( SundriesFunc.GetComponentInChildren<ItemSetUI>(gameObject, "_ItemSetUI_Select") );

		mEquipBtn						= SundriesFunc.GetComponentInChildren<UIImageButton>(gameObject, "EquipBtn");
		mEquipBtnLabel					= SundriesFunc.GetComponentInChildren<UILabel>(mEquipBtn.gameObject, "Label");
		mEnchantBtn						= SundriesFunc.GetComponentInChildren<UIImageButton>(gameObject, "EnchantBtn");
		mGradeUpBtn						= SundriesFunc.GetComponentInChildren<UIImageButton>(gameObject, "GradeUpBtn");
		mSellBtn						= SundriesFunc.GetComponentInChildren<UIImageButton>(gameObject, "SellBtn");
		mBuyBtn							= SundriesFunc.GetComponentInChildren<UIImageButton>(gameObject, "BuyBtn");
		mBG								= SundriesFunc.GetComponentInChildren<UISlicedSprite>(SundriesFunc.FindChildObject(gameObject, "Panel_Back"), "BG");
		mBG2							= SundriesFunc.GetComponentInChildren<UISlicedSprite>(gameObject, "BG2");
		mSocketMenu						= SundriesFunc.FindChildObject(gameObject, "SocketMenu");
		mRemoveGemBtn					= SundriesFunc.GetComponentInChildren<UIImageButton>(mSocketMenu, "RemoveGem");
		mReturnGemBtn					= SundriesFunc.GetComponentInChildren<UIImageButton>(mSocketMenu, "ReturnGem");
		mAddSocketBtn					= SundriesFunc.GetComponentInChildren<UIImageButton>(mSocketMenu, "AddSocket");
		mEquipGemBtn					= SundriesFunc.GetComponentInChildren<UIImageButton>(mSocketMenu, "EquipGem");

		mAnchor							= SundriesFunc.GetComponent<UIAnchor>(gameObject);
		
		m_BaseButtonGroup               = SundriesFunc.FindChildObject( gameObject, "BaseButtonGroup" );
		m_LeftItemSetBtn                = SundriesFunc.GetComponentInChildren<UIImageButton>( gameObject, "LeftItemSetBtn" );
		m_LeftItemSetBtnLabel           = SundriesFunc.GetComponentInChildren<UILabel>( m_LeftItemSetBtn.gameObject, "Label" );
		m_RightItemSetBtn               = SundriesFunc.GetComponentInChildren<UIImageButton>( gameObject, "RightItemSetBtn" );
		m_RightItemSetBtnLabel          = SundriesFunc.GetComponentInChildren<UILabel>( m_RightItemSetBtn.gameObject, "Label" );

		m_btnGoToGet					= SundriesFunc.GetComponentInChildren<UIImageButton>( gameObject, "GoToGetBtn" );
	}

	private void OnDestroy()
	{
		m_Instance						= null;
	}

	private void OnClose()
	{
		Close();
	}

	/// <summary>
	/// Detaches the temporary item from its parent before Destroy, so it leaves the hierarchy at
	/// once rather than at the end of the frame when Destroy takes effect.
	/// </summary>
	public void								Close()
	{
		gameObject.SetActive( false );
		mSelectItem							= null;

		if( mItemTemp != null )
		{
			mItemTemp.gameObject.transform.parent	= null;
			Destroy( mItemTemp.gameObject );
			mItemTemp							= null;
		}
	}

	/// <summary>
	/// The listener is registered only while the panel is active, so a "SellItem" message reaches
	/// SellItem only while this UI is visible.
	/// </summary>
	private void OnEnable()
	{
		EtMessenger.AddListener("SellItem",		SellItem);
	}

	private void OnDisable()
	{
		EtMessenger.RemoveListener("SellItem",		SellItem);
	}

	/// <summary>
	/// The same instance is reused for every Open, so buttons, mode and store fields return to
	/// defaults here: enchant shown, grade-up and buy hidden, everything clickable, equip mode on.
	/// </summary>
	private void Init()
	{
		mEnchantBtn.gameObject.SetActive( true );
		mGradeUpBtn.gameObject.SetActive( false );
		mBuyBtn.gameObject.SetActive( false );

		mEquipBtn.enabled				= true;
		mEnchantBtn.enabled				= true;
		mGradeUpBtn.enabled				= true;
		mSellBtn.enabled				= true;
		mIsEquip						= true;
		mSocketMenuOpen					= false;

		m_eStoreType					= eSTORE_TYPE.PURCHASE;
		m_nItemStoreTableID				= 0;
	}
	
	private void CheckDepth()
	{
		if( ShopUI._IS_INSTANCED && ShopUI.Instance.gameObject.active )
		{
			mAnchor.depthOffset = -10;
		}
		else
		{
			mAnchor.depthOffset = -10;
		}
	}

	/// <summary>
	/// Builds a temporary item from network data and finds the equipped part it would replace. It
	/// then opens with action buttons disabled, as a view-only panel.
	/// </summary>
	public void Open( DnItemNet itemNet )
	{
		mItemTemp								= DnItem.Create( itemNet, false );
		DnItem kEquipItem						= DnActor.s_LocalActor.PartsBody.GetParts( mItemTemp );
		Open( kEquipItem, mItemTemp, true, false, true );
	}

	/// <summary>
	/// Must set the store fields after the main Open, because Init inside it resets them and hides
	/// the buy button.
	/// </summary>
	public void Open( DnItem kEquipItem, DnItem kSelectItem, eSTORE_TYPE eStoreType, int nItemStoreTableID )
	{
		Open( kEquipItem, kSelectItem, true, false, true );

		m_eStoreType							= eStoreType;
		m_nItemStoreTableID						= nItemStoreTableID;

		if( mBuyBtn )
		{
			mBuyBtn.gameObject.SetActiveRecursively( true );
		}
	}

	/// <summary>
	/// The selected item must not be null, since its grade is read at once. Buttons are also
	/// disabled whenever CharInfoUI is missing or inactive, so actions are offered only from the
	/// character screen.
	/// </summary>
	public void Open( DnItem kEquipItem, DnItem kSelectItem, bool isDisableBtn = false, bool isMyItem = true, bool canSell = true )
	{
		CheckDepth();
		gameObject.SetActiveRecursively( true );

		Init();

		isDisableBtn						= isDisableBtn || CharInfoUI.Instance == null || !CharInfoUI.Instance.gameObject.activeSelf;

		mSelectItem							= kSelectItem;

		if((int)mSelectItem.m_ItemGrade >= 5)
		{
			txtUpgradeBtn.text = Singleton<UIStringMng>.Instance.GetString(11880);
		}
		else
		{
			txtUpgradeBtn.text = Singleton<UIStringMng>.Instance.GetString(7159);
		}
		// A fully enchanted item with a craft recipe swaps the enchant button for grade-up.
		// Otherwise enchant is only greyed out when the item has no enchant type or is already at
		// max.
		bool bEnchantMax					= kSelectItem.IsEnchantMax();
		if( bEnchantMax && kSelectItem.craftRecipeID > 0 )
		{
			mGradeUpBtn.gameObject.SetActiveRecursively( true );
			mEnchantBtn.gameObject.SetActiveRecursively( false );
		}
		else if( kSelectItem.enchantType <= 0 || bEnchantMax )
		{
			mEnchantBtn.enabled				= false;
		}

		if( kSelectItem.sellYN == false || canSell == false )
		{
			mSellBtn.enabled				= false;
		}

		// Comparing the equipped item with itself switches to unequip mode. The local kSelectItem
		// is cleared so the right panel is empty and later checks fall back to kEquipItem, while
		// mSelectItem keeps the item for the handlers.
		if( kEquipItem == kSelectItem )
		{
			mEquipBtnLabel.text				= Singleton<UIStringMng>.Instance.GetString(7157);

			mIsEquip						= false;

			kSelectItem						= null;
		}
		else
		{
			mEquipBtnLabel.text				= Singleton<UIStringMng>.Instance.GetString(7156);

			if( mSelectItem.m_ItemType == DnItem.ItemType._Rune )
			{
			}
			else if( mSelectItem.m_ItemType == DnItem.ItemType._RuneMaterial || mSelectItem.m_ItemType == DnItem.ItemType._RuneRecipe )
			{
				mEquipBtn.enabled			= false;
			}
			else if( DnItem.CheckPermitClass(kSelectItem.m_nClassID, DnActor.s_LocalActor.State.actorType) == false )
			{
				mEquipBtn.enabled			= false;
			}
		}

		// Stat difference shown on the right panel, and attack wins over defence. Example:
		// selected attack 120 against equipped 100 gives +20. It stays 0 when either item is
		// missing.
		int nIncValue						= 0;
		if( kEquipItem != null && kSelectItem != null )
		{
			// 공격력이 높은지, 방어력이 높은지
			if( kSelectItem.attackValue != 0 )
			{
				nIncValue = kSelectItem.attackValue - kEquipItem.attackValue;
			}
			else if( kSelectItem.defenceValue != 0 )
			{
				nIncValue = kSelectItem.defenceValue - kEquipItem.defenceValue;
			}
		}
		
		// 장착중인 아이템의 정보
		mEquipItemInfo.SetItem( kEquipItem, 0 );
		// The set button appears only when SetItem left the item-set panel visible; the panel is
		// then hidden so it starts collapsed.
		m_LeftItemSetBtn.gameObject.SetActive( mEquipItemInfo.IsItemSetVisible() );
		mEquipItemInfo.SetItemSetVisible( false );

		// 비교 아이템의 정보
		mSelectItemInfo.SetItem( kSelectItem, nIncValue, true );
		m_RightItemSetBtn.gameObject.SetActive( mSelectItemInfo.IsItemSetVisible() );
		mSelectItemInfo.SetItemSetVisible( false );

		// Either kSelectItem is still set, or it was cleared because it equalled kEquipItem, so
		// one of them is non-null here.
		int nItemID							= ( kSelectItem != null ) ? kSelectItem.m_nClassID : kEquipItem.m_nClassID;
		m_nGettableDungeonID				= GetGettableDungeonID( nItemID );
		// The button is clickable only when a dungeon was found, and it is shown only in the
		// village scene.
		m_btnGoToGet.enabled				= m_nGettableDungeonID != 0;
		m_btnGoToGet.gameObject.SetActive( DnMainFrame.sceneType == DnMainFrame.SceneType.village );

		// View-only path: hides the four main buttons, disables the socket buttons and returns,
		// which skips the sell, enchant and scene rules below.
		if( isDisableBtn == true )
		{
			NGUITools.SetActive(mEquipBtn.gameObject, false);
			NGUITools.SetActive(mEnchantBtn.gameObject, false);
			NGUITools.SetActive(mGradeUpBtn.gameObject, false);
			NGUITools.SetActive(mSellBtn.gameObject, false);
			
			EnableSocketMenus( false );

			return;
		}
		
		if( isMyItem == false )
		{
			mSocketMenu.SetActive( false );
		}

		// 액션 버튼 처리
		DnItem kItem						= ( kSelectItem == null ) ? kEquipItem : kSelectItem;

		EnableSocketMenus( true );

		if( kItem.m_ItemType == DnItem.ItemType._Gem || kItem.m_ItemType == DnItem.ItemType._SpecialGem || kItem.m_ItemType == DnItem.ItemType._Material || kItem.m_ItemType == DnItem.ItemType._SkillStone )
		{
			mEquipBtn.enabled				= false;
		}
		
		// Gems have no sockets. For other items, remove and return need at least one used socket,
		// and equip-gem needs a free one.
		if(kItem.m_ItemType != DnItem.ItemType._Gem )
		{
			EnableSocketMenus( kItem.MaxSocketCount > 0 );

			if( kItem.UseSocketCount > 0 )
			{
				mRemoveGemBtn.enabled		= true;
				mReturnGemBtn.enabled		= true;
			}
			else
			{
				mRemoveGemBtn.enabled		= false;
				mReturnGemBtn.enabled		= false;
			}

			if( kItem.SocketCount > kItem.UseSocketCount )
			{
				mEquipGemBtn.enabled		= true;
			}
			else
			{
				mEquipGemBtn.enabled		= false;
			}

			// 소켓 추가는 조심히 추가하자
			THspecialgem kGemTable			= null;
			// Adding a socket needs the first SpecialGem row with _Type 0 whose grade matches the
			// item, and room below MaxSocketCount.
			foreach( THspecialgem i in Singleton<DnTableMng>.Instance.GetTable("SpecialGem").GetItemList() )
			{
				if( i._Type == 0 && (int)kItem.m_ItemGrade == i._ItemGrade )
				{
					kGemTable				= i;
					break;
				}
			}

			if( kItem.MaxSocketCount > kItem.SocketCount && kGemTable != null )
			{
				mAddSocketBtn.enabled		= true;
			}
			else
			{
				mAddSocketBtn.enabled		= false;
			}
		}
		else
		{
			EnableSocketMenus( false );
		}
		
		if( kEquipItem != null )
		{
			// Blocks selling an equipped rune when it is compared with itself, and otherwise
			// follows the original selection's sell flag. Both the click message and the button
			// are switched so a disabled button sends nothing.
			bool bEquipCheck				= !( kEquipItem.m_ItemType == DnItem.ItemType._Rune && kSelectItem == null ) && mSelectItem.sellYN;
			
			mSellBtn.gameObject.GetComponent<UIButtonMessage>().enabled = ( bEquipCheck && canSell );
			mSellBtn.enabled = ( bEquipCheck && canSell );
		}
		else if( kEquipItem == null && kSelectItem != null )
		{
			mSellBtn.gameObject.GetComponent<UIButtonMessage> ().enabled = ( kSelectItem.sellYN && canSell);
			mSellBtn.enabled = ( kSelectItem.sellYN && canSell);
		}

		// 인챈트 아이템이 있냐?
		System.Collections.Generic.List< DnItem >	transEnchantList	= new System.Collections.Generic.List<DnItem>();
		// Enchant stays enabled only if the inventory holds some enchant material other than the
		// item itself.
		transEnchantList.AddRange( Task<PlayerTask>.Instance.Inventory.GetList().ToArray() );
		if( mEnchantBtn.gameObject.activeSelf && mEnchantBtn.enabled )
		{
			bool bEnchantCheck				= false;
			foreach( DnItem i in transEnchantList )
			{
				if( i.enchantMaterialYN && kItem != i )
				{
					bEnchantCheck			= true;
					break;
				}
			}
			mEnchantBtn.enabled				= bEnchantCheck;
		}

		if( mGradeUpBtn.gameObject.active && mGradeUpBtn.enabled )
		{
			mGradeUpBtn.enabled				= true;
		}

		// The dragon altar and PvP scenes hide the socket menu and the base button group whatever
		// was set above.
		if( DnMainFrame.sceneType == DnMainFrame.SceneType.altarofdragon )
		{
			mSocketMenu.SetActive(false);
			m_BaseButtonGroup.SetActive( false );
		}
		else if( DnMainFrame.sceneType == DnMainFrame.SceneType.pvp )
		{
			mSocketMenu.SetActive(false);
			m_BaseButtonGroup.SetActive( false );
		}
	}
	
	/// <summary>
	/// In equip mode, runes go through RuneTask, rune recipes craft a rune, and other items are
	/// swapped in with CmdChangeItem(new, null). The character screen is first switched to the
	/// matching tab. In unequip mode a full inventory shows a message and keeps the panel open.
	/// Otherwise the item is removed with the argument order reversed.
	/// </summary>
	private void OnEquip()
	{
		if( mIsEquip == true )
		{
			if( mSelectItem == null )
			{
				return;
			}
		
			CharInfoUI.Instance.mEventFlag			= true; // 이벤트 강제 받기

			EquipInfoParentUI.EquipType equipUIType	= CharInfoUI.Instance.GetEquipType();

			if( mSelectItem.m_ItemType == DnItem.ItemType._Rune )
			{
				if( equipUIType != EquipInfoParentUI.EquipType.Rune )
				{
					CharInfoUI.Instance.OpenEquipRuneInfo();
				}
				Task<RuneTask>.Instance.ChangeRune( DnActor.s_LocalActor, mSelectItem, null );
			}
			else if( mSelectItem.m_ItemType == DnItem.ItemType._RuneRecipe )
			{
				Task<RuneTask>.Instance.MakeRune( mSelectItem );
			}
			else
			{
				if( equipUIType != EquipInfoParentUI.EquipType.Item )
				{
					CharInfoUI.Instance.OpenEuipItemInfo();
				}

				DnActor.s_LocalActor.CmdChangeItem( mSelectItem, null);
			}

		}
		else
		{
			if( mSelectItem == null )
			{
				return;
			}

			if( Task<PlayerTask>.Instance.Inventory.IsInventoryFull )
			{
				CharInfoUI.Instance.InvenAdd( Singleton<UIStringMng>.Instance.GetString( 7407 ) );
				return;
			}
		
			CharInfoUI.Instance.mEventFlag			= true; // 이벤트 강제 받기

			if( mSelectItem.m_ItemType == DnItem.ItemType._Rune )
			{
				// 룬 착용시에는 착용 패킷이 따로 있다.
				Task<RuneTask>.Instance.ChangeRune( DnActor.s_LocalActor, null, mSelectItem );
			}
			else
			{
				DnActor.s_LocalActor.CmdChangeItem( null, mSelectItem );
			}
		}

		Close();
	}
	
	/// <summary>
	/// Does nothing, and leaves the panel open, unless the character screen is active.
	/// </summary>
	private void OnEnchant()
	{
		if( CharInfoUI._IS_INSTANCED && CharInfoUI.Instance.gameObject.activeSelf )
		{
			CharInfoUI.Instance.OpenEnchant( mSelectItem );
			Close();
		}
	}

	private void OnGradeUp()
	{
		if( CharInfoUI._IS_INSTANCED && CharInfoUI.Instance.gameObject.activeSelf )
		{
			ItemUpgradeUI.Instance.Open( mSelectItem );
			Close();
		}
	}

	private void OnSell()
	{
		if( mSelectItem == null )
		{
			return;
		}

		// Total for the whole stack, for example a price of 50 times a count of 3 gives 150.
		long nPrice								= mSelectItem.sellPrice * mSelectItem.m_nCount;

		string strText							= Singleton<UIStringMng>.Instance.GetStringFormat(6759, new object[]{ mSelectItem.m_szItemName, mSelectItem.m_nCount, nPrice });
		
		// The confirm action is named "SellItem", the same name OnEnable registers with
		// EtMessenger.
		MessageBoxUI.ShowCustom( Singleton<UIStringMng>.Instance.GetString(6211), strText, Singleton<UIStringMng>.Instance.GetString(4653), "SellItem" );
	}

	/// <summary>
	/// Sends the sell request by serial ID and closes at once, without waiting for the reply.
	/// </summary>
	private void SellItem()
	{
		DnReqItemSell kPacket					= new DnReqItemSell();
		kPacket.m_nSerialID						= mSelectItem.UniqueID;
		Singleton<PmNetworkManager>.Instance.SendWebPacketItem( DnProtocol.eSubCommand_Item.SELL_ITEM, kPacket );
		Close();
	}

	/// <summary>
	/// Closes the character screen, then opens the world and stage-info UIs in that order before
	/// pointing the stage info at the stored dungeon.
	/// </summary>
	void OnGoToGet()
	{
		if (m_nGettableDungeonID == 0)
			return;

		if( CharInfoUI._IS_INSTANCED )
		{
			CharInfoUI.Instance.Close();
		}

		if( HUD_Quick_Menu.Instance != null )
		{
			HUD_Quick_Menu.Instance.Close_OpenBtn( CharInfoUI.Instance );
		}

		MonoSingleton<UIManager>.instance.OpenUI( UIList.EnterDungeonWorldUIRE );
		MonoSingleton<UIManager>.instance.OpenUI( UIList.EnterDungeonStageInfoUIRE );
		EnterDungeonStageInfoUIRE.Instance.Init(m_nGettableDungeonID);

		Close();
	}

	private void OnSocketBtn()
	{
		if( mSelectItem.m_ItemType == DnItem.ItemType._Gem )
		{
			return;
		}

		mSocketMenuOpen						= !mSocketMenuOpen;
	}

	/// <summary>
	/// Like the enchant handler, it acts only while the character screen is active.
	/// </summary>
	private void OnEquipGem()
	{
		if( CharInfoUI._IS_INSTANCED && CharInfoUI.Instance.gameObject.active )
		{
			CharInfoUI.Instance.OpenEquipGem( mSelectItem );
			
			Close();
		}
	}

	/// <summary>
	/// The remove, add-socket and return handlers differ only in the GemRemoveUI mode they pass.
	/// </summary>
	private void OnRemoveGem()
	{
		if( GemRemoveUI.Instance != null )
		{
			GemRemoveUI.Instance.Open( mSelectItem, GemRemoveUI.UI_TYPE.Remove );

			Close();
		}
	}

	private void OnAddSocket()
	{
		if( GemRemoveUI.Instance != null )
		{
			GemRemoveUI.Instance.Open( mSelectItem, GemRemoveUI.UI_TYPE.AddSocket );

			Close();
		}
	}

	private void OnReturnGem()
	{
		if( GemRemoveUI.Instance != null )
		{
			GemRemoveUI.Instance.Open( mSelectItem, GemRemoveUI.UI_TYPE.GainGem );

			Close();
		}
	}

	/// <summary>
	/// Closes before checking the cash store's selected item, so the panel is gone even when the
	/// purchase check fails.
	/// </summary>
	private void OnBuyBtn()
	{
		if( m_eStoreType == eSTORE_TYPE.PURCHASE || m_nItemStoreTableID == 0 )
		{
			return;
		}

		Close();

		if( CashStoreUI.Instance.m_kSelectMarketStoreItem.BuyStateCheck() == false )
		{
			return;
		}

		Task<ItemStoreTask>.Instance.MakeItem( m_eStoreType, m_nItemStoreTableID, null );
	}

	/// <summary>
	/// Flips the left set panel. The label becomes string 11148 when the panel was visible and
	/// 11149 when it was hidden.
	/// </summary>
	private void OnLeftItemSetOpen()
	{
		bool bState							= mEquipItemInfo.IsItemSetVisible();

		if( bState == true )
		{
			m_LeftItemSetBtnLabel.text		= Singleton<UIStringMng>.Instance.GetString( 11148 );
		}
		else
		{
			m_LeftItemSetBtnLabel.text		= Singleton<UIStringMng>.Instance.GetString( 11149 );
		}

		mEquipItemInfo.SetItemSetVisible( !bState );
	}

	private void OnRightItemSetOpen()
	{
		bool bState							= mSelectItemInfo.IsItemSetVisible();

		if( bState == true )
		{
			m_RightItemSetBtnLabel.text		= Singleton<UIStringMng>.Instance.GetString( 11148 );
		}
		else
		{
			m_RightItemSetBtnLabel.text		= Singleton<UIStringMng>.Instance.GetString( 11149 );
		}

		mSelectItemInfo.SetItemSetVisible( !bState );
	}

	/// <summary>
	/// Changes only whether the socket buttons respond, not whether they are shown.
	/// </summary>
	private void EnableSocketMenus( bool bEnable )
	{
		mRemoveGemBtn.enabled				= bEnable;
		mReturnGemBtn.enabled				= bEnable;
		mAddSocketBtn.enabled				= bEnable;
		mEquipGemBtn.enabled				= bEnable;
	}

	/// <summary>
	/// Picks the highest dungeon ID among the item's drop rows that the player can enter. Example:
	/// rows for dungeons 3, 7 and 12, with 12 locked, give 7. It returns 0 when there is no table
	/// or no enterable row.
	/// </summary>
	int GetGettableDungeonID( int nItemID )
	{
		int desDungeonID					= 0;
		List<ITableHeader> table			= Singleton<DnTableMng>.Instance.Value2ItemList<int>("dungeonitemdrop", "_ItemID", nItemID);
		if( table != null )
		{
			foreach( THdungeonitemdrop i in table )
			{
				if (nItemID == i._ItemID)
					if ((desDungeonID < i._DungeonID) && Task<DungeonTask>.Instance.CanEnterStage( i._DungeonID ))
						desDungeonID = i._DungeonID;
			}
		}

		return desDungeonID;
	}



}
