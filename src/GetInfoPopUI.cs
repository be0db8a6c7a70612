/*
 * Shows an item's details and a scrollable list of buttons for every place the item can be
 * obtained: dungeon drops, store entries and a crafting recipe. SetItem starts co_Disp, which
 * fills the header, recycles the previous buttons and rebuilds the list from the table manager.
 * Buttons come from a pool through GetButton and are returned by ClearDragList, so every rebuild
 * must clear first. Clicks come back through OnClickEvent. There they either open another UI or
 * swap the list between the grouped dungeon view and one theme's dungeon list.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;

public class GetInfoPopUI : GeneralUI
{
	public GameObject prefabButtonObject;

	public UILabel txtItemName;
	public UISprite sprItemBg;	// 아이템 등급에 따른 배경 스프라이트
	public UISprite sprItemIcon;

	public UILabel txtPrice;
	public UILabel txtClass;
	public UILabel txtType;

	public UILabel lblNoInfo;

	public Transform dropListPool;	// 넣어둘 장소
	public UIGrid grid;

	/// <summary>
	/// The item being shown; every list-building method reads it, so it must be set before co_Disp
	/// runs.
	/// </summary>
	THitem		thItem;
	/// <summary>
	/// Distinct, sorted raw dungeon IDs from the last LoadDungeonList; kept so LoadStageList can
	/// expand a theme without querying the tables again.
	/// </summary>
	List<int>	dropDungeonidList = new List<int>();

	/// <summary>
	/// Idle buttons, parked under dropListPool, ready for reuse by GetButton.
	/// </summary>
	Queue<GetInfoButton> buttonPool = new Queue<GetInfoButton>();
	/// <summary>
	/// Buttons currently shown in the grid, in creation order; ClearDragList drains this back into
	/// buttonPool.
	/// </summary>
	Queue<GetInfoButton> buttonUsedPool = new Queue<GetInfoButton>();

	public void SetItem(THitem item)
	{
		thItem = item;
		// A null item closes the popup instead of showing an empty panel.
		if (thItem == null)
		{
			OnClose();
			return;
		}
		StartCoroutine(co_Disp());
	}
	IEnumerator co_Disp()
	{
		DisplayItemInfo();

		// Must run before any button is added, or the previous item's buttons would stay in the
		// grid and in the used queue.
		ClearDragList();

		LoadDungeonList();

		GetInfoButton btn;

		// _StoreID holds store table IDs separated by ';', parsed with int.Parse. A store row with
		// a positive _ItemID gives a market button, otherwise a positive _RandomBoxID gives a
		// gacha button, and rows with neither add nothing.
		if(thItem._StoreID.Length > 0)
		{
			string[] storeList = thItem._StoreID.Split(';');

			for(int idx=0; idx<storeList.Length; ++idx)
			{
				THitemstore store = Singleton<DnTableMng>.Instance.GetItem<THitemstore>(int.Parse(storeList[idx]));
				if(store == null)
					continue;
				if(0 < store._ItemID)
				{
					THitemstorecategory cat = Singleton<DnTableMng>.Instance.GetItem<THitemstorecategory>(store._CategoryID);
					btn = GetButton();
					btn.SetMarket(cat);
				}
				else if(0 < store._RandomBoxID)
				{
					THitem theRandomBoxItem = Singleton<DnTableMng>.Instance.GetItem<THitem>(store._RandomBoxID);
					THitemstorecategory cat = Singleton<DnTableMng>.Instance.GetItem<THitemstorecategory>(store._CategoryID);
					btn = GetButton();
					btn.SetGacha(cat, theRandomBoxItem);
				}
			}
		}

		if(0 < thItem._CraftRecipeID)
		{
			THcraftrecipe thCraft = Singleton<DnTableMng>.Instance.GetItem<THcraftrecipe>(thItem._CraftRecipeID);
			// A recipe whose _CategoryID is 0 adds no button.
			if(0 != thCraft._CategoryID)
			{
				btn = GetButton();
				btn.SetMakeItem(thCraft);
			}
		}


		// The check below waits until the end of the frame, after the buttons have been added
		// under the grid.
		yield return new WaitForEndOfFrame();


		// The child count works here because ClearDragList moves recycled buttons out of the grid.
		// More than 5 buttons enable dragging; with 5 or fewer the panel stays fixed after its
		// position reset.
		if(0 >= grid.transform.childCount)
		{
			lblNoInfo.gameObject.SetActive(true);
			grid.gameObject.SetActive(false);
		}
		else
		{
			lblNoInfo.gameObject.SetActive(false);
			grid.gameObject.SetActive(true);
			grid.repositionNow = true;
			UIDraggablePanel dragPanel = grid.gameObject.GetComponent<UIDraggablePanel>();
			dragPanel.ResetPosition();
			dragPanel.enabled = grid.transform.childCount > 5;
		}
	}

	void LoadDungeonList()
	{
		// Items not flagged _Drop get no dungeon buttons at all.
		if(thItem._Drop)
		{
			List<ITableHeader> retList = Singleton<DnTableMng>.Instance.Value2ItemList<int>("dungeonitemdrop", "_ItemID", thItem.TableID);

			EtTable dungeonSet = Singleton<DnTableMng>.Instance.GetTable("DungeonSet");

			dropDungeonidList.Clear();

			if(null != retList)
			foreach(THdungeonitemdrop dropDungeon in retList)
			{
				if(false == dropDungeonidList.Contains(dropDungeon._DungeonID))
					dropDungeonidList.Add(dropDungeon._DungeonID);
			}

			// Besides exact item matches, it also collects dungeons that drop the same grade by
			// sub-type when both type and sub-type are nonzero, or by type alone when only the
			// type is set. Contains keeps each dungeon ID once.
			if(0 != thItem._ItemType && 0 != thItem._ItemSubType)
			{
				retList = Singleton<DnTableMng>.Instance.Value2ItemList<int>("dungeonitemdrop", "_ItemSubType", thItem._ItemSubType);	// 상위 카테고리 서치
				if(null != retList)
				foreach(THdungeonitemdrop dropDungeon in retList)
				{
					if(dropDungeon._ItemGrade == thItem._ItemGrade &&
						false == dropDungeonidList.Contains(dropDungeon._DungeonID))
						dropDungeonidList.Add(dropDungeon._DungeonID);
				}
			}
			else if(0 != thItem._ItemType)
			{
				retList = Singleton<DnTableMng>.Instance.Value2ItemList<int>("dungeonitemdrop", "_ItemType", thItem._ItemType);	// 상위 카테고리 서치
				if(null != retList)
				foreach(THdungeonitemdrop dropDungeon in retList)
				{
					if(dropDungeon._ItemGrade == thItem._ItemGrade &&
						false == dropDungeonidList.Contains(dropDungeon._DungeonID))
						dropDungeonidList.Add(dropDungeon._DungeonID);
				}
			}

			// Ascending order makes the individual dungeon buttons appear by ID.
			dropDungeonidList.Sort(); // sort by dungeonid

			GetInfoButton btn;

			// One flag per theme, so each of the four themes gets at most one button no matter how
			// many of its dungeons drop the item.
			bool[] ExistExr = {false, false, false, false};
			// jungle, catacom, bluecave, yellowcave
			for(int i=0; i<dropDungeonidList.Count; ++i)
			{
				// IDs are reduced modulo 1000000 before bucketing. For example, 1002005 becomes
				// 2005, which is below 2999 and not below 1999, so it falls into the second theme.
				int dungeonID = dropDungeonidList[i] % 1000000;

				if(dungeonID < 1999)
				{
					if( false == ExistExr[0])
					{
						ExistExr[0] = true;
						btn = GetButton();
						btn.SetTheme(GetInfoButton.ButtonType.GREENJUNGLE);
					}
				}
				else if(dungeonID < 2999)
				{
					if( false == ExistExr[1])
					{
						ExistExr[1] = true;
						btn = GetButton();
						btn.SetTheme(GetInfoButton.ButtonType.CATACOM);
					}
				}
				else if(dungeonID < 3999)
				{
					if( false == ExistExr[2])
					{
						ExistExr[2] = true;
						btn = GetButton();
						btn.SetTheme(GetInfoButton.ButtonType.BLUEISLAND);
					}
				}
				else if(dungeonID < 4999)
				{
					if( false == ExistExr[3])
					{
						ExistExr[3] = true;
						btn = GetButton();
						btn.SetTheme(GetInfoButton.ButtonType.YELLOWCAVE);
					}
				}
				else if(dungeonID < 19999)
				{
					btn = GetButton();
					btn.SetDungeonDrop(dungeonSet.GetItem<THdungeonset>(dropDungeonidList[i]));
				}
				else if(dungeonID < 29999)
				{
					btn = GetButton();
					btn.SetDungeonDrop(dungeonSet.GetItem<THdungeonset>(dropDungeonidList[i]));
				}
			}
		}
	}

	// jungle, catacom, bluecave, yellowcave
	void LoadStageList(GetInfoButton.ButtonType type)
	{
		ClearDragList();

		GetInfoButton btn;
		// Upper bound of the chosen theme's range; the filter below keeps reduced IDs strictly
		// between dungeonIdHigh-999 and dungeonIdHigh, e.g. 2000 to 2998 for the second theme.
		int dungeonIdHigh = 0;
		switch(type)
		{
		case GetInfoButton.ButtonType.GREENJUNGLE:
			// The first button of the expanded list carries the matching _ONBACK type so a click
			// returns to the grouped list.
			btn = GetButton();
			btn.SetCloseStageList(GetInfoButton.ButtonType.GREENJUNGLE_ONBACK);
			dungeonIdHigh = 1999;
			break;
		case GetInfoButton.ButtonType.CATACOM:
			btn = GetButton();
			btn.SetCloseStageList(GetInfoButton.ButtonType.CATACOM_ONBACK);
			dungeonIdHigh = 2999;
			break;
		case GetInfoButton.ButtonType.BLUEISLAND:
			btn = GetButton();
			btn.SetCloseStageList(GetInfoButton.ButtonType.BLUEISLAND_ONBACK);
			dungeonIdHigh = 3999;
			break;
		case GetInfoButton.ButtonType.YELLOWCAVE:
			btn = GetButton();
			btn.SetCloseStageList(GetInfoButton.ButtonType.YELLOWCAVE_ONBACK);
			dungeonIdHigh = 4999;
			break;
		default:
			return;
		}

		EtTable dungeonSet = Singleton<DnTableMng>.Instance.GetTable("DungeonSet");
		for(int i=0; i<dropDungeonidList.Count; ++i)
		{
			int dungeonID = dropDungeonidList[i] % 1000000;
			if(dungeonIdHigh-999 < dungeonID && dungeonID < dungeonIdHigh)
			{
				btn = GetButton();
				btn.SetDungeonDrop(dungeonSet.GetItem<THdungeonset>(dropDungeonidList[i]));					
			}
		}

		// refresh
		grid.repositionNow = true;
		// Same refresh as the end of co_Disp. This runs synchronously, without waiting a frame.
		UIDraggablePanel dragPanel = grid.gameObject.GetComponent<UIDraggablePanel>();
		dragPanel.ResetPosition();
		dragPanel.enabled = grid.transform.childCount > 5;
	}

	/// <summary>
	/// Takes an idle button if one exists, otherwise instantiates the prefab. The button is then
	/// attached to the grid with zero local position and unit scale, so the grid's repositioning
	/// decides its place.
	/// </summary>
	GetInfoButton GetButton()
	{
		GetInfoButton btn;

		if(buttonPool.Count > 0)
			btn = buttonPool.Dequeue();
		else
		{
			GameObject btnObj = (GameObject)Instantiate(prefabButtonObject);
			btn = btnObj.GetComponent<GetInfoButton>();
		}

		btn.transform.parent = grid.transform;

		btn.transform.localPosition = Vector3.zero;	// batch-position
		btn.transform.localScale = Vector3.one;

		// Gives the button a reference to this popup.
		btn.parent = this;	// 펑션도 넘겨주고 유저 인터페이스도 지휘권 넘겨준다.

		// Tracking the button here is what lets ClearDragList find and recycle it later.
		buttonUsedPool.Enqueue(btn);

		btn.gameObject.SetActive(true);

		return btn;
	}

	/// <summary>
	/// Returns all shown buttons to the pool before the base close.
	/// </summary>
	protected override void Close()
	{
		ClearDragList();

		base.Close();
	}

	/// <summary>
	/// Clears each button's data, hides it and reparents it under dropListPool. This takes it out
	/// of the grid's child count and lets GetButton reuse it.
	/// </summary>
	void ClearDragList()
	{
		while(buttonUsedPool.Count > 0)
		{
			GetInfoButton btn = buttonUsedPool.Dequeue();
			btn.RemoveData();

			btn.gameObject.SetActive(false);
			buttonPool.Enqueue(btn);
			btn.transform.parent = dropListPool;
		}
	}

	void DisplayItemInfo()
	{
		// Fills the header only; it does not touch the button list.
		UIUtil.SetJobClassText(thItem.TableID, txtClass);
		UIUtil.SetItemTypeText((DnItem.ItemGrade) thItem._ItemGrade, (DnItem.ItemType) (byte) thItem._ItemType, (DnItem.ItemSubType) thItem._ItemSubType, txtType);

		txtPrice.text = thItem._SellPrice.ToString();

		txtItemName.text = Singleton<UIStringMng>.Instance.GetString( thItem._Name );

		txtItemName.color = DnGameAttribute.GetItemGradeColor((DnItem.ItemGrade)thItem._ItemGrade);

		sprItemBg.spriteName = DnGameAttribute.GetItemGradeColorNewSprite((DnItem.ItemGrade) thItem._ItemGrade, false);

		sprItemIcon.atlas = DnGUITools.GetUIAtlas(thItem._AtlasName);
		sprItemIcon.spriteName = thItem._IconName;
		sprItemIcon.MakePixelPerfect();

	}

	/// <summary>
	/// Dispatches on the clicked button's type: shop and craft types move through AchievementTask,
	/// the Shop_EtcUI types open that UI on a specific tab, and dungeon types open stage
	/// information.
	/// </summary>
	internal void OnClickEvent(GetInfoButton useOnly)
	{
		switch(useOnly.buttonTtype)
		{
		case GetInfoButton.ButtonType.SPECIAL_GACHA: 	// 가차 특수
			Task<AchievementTask>.Instance.GoToMoveType(DnAchievement.eMoveType.SHOP_SPECIAL);
			break;
		case GetInfoButton.ButtonType.HEART_GACHA_CRAFT:// 가차 재료
			Task<AchievementTask>.Instance.GoToMoveType(DnAchievement.eMoveType.SHOP_HEART_MATERIAL);
			break;
		case GetInfoButton.ButtonType.HEART_GACHA_SKILLSTONE:	// 가차 숫돌
			Task<AchievementTask>.Instance.GoToMoveType(DnAchievement.eMoveType.SHOP_HEART_ABRASIVE);
			break;
		case GetInfoButton.ButtonType.COSTUME_NORMAL_GACHA: 	// 가차 코스튬
			Task<AchievementTask>.Instance.GoToMoveType(DnAchievement.eMoveType.SHOP_COSTUME_NORMAL);
			break;
		case GetInfoButton.ButtonType.COSTUME_SP_GACHA:		// 가차 코스튬 프리미엄
			Task<AchievementTask>.Instance.GoToMoveType(DnAchievement.eMoveType.SHOP_COSTUME_SP);
			break;
		case GetInfoButton.ButtonType.MAKE_SETITEM:			// 세트제작
			Task<AchievementTask>.Instance.GoToMoveType(DnAchievement.eMoveType.MAKE_SET);
			break;
		case GetInfoButton.ButtonType.MAKE_GEM:	 			// 보석제작
			Task<AchievementTask>.Instance.GoToMoveType(DnAchievement.eMoveType.MAKE_GEM);
			break;
		case GetInfoButton.ButtonType.MAKE_RUNE:			// 룬제작
			Task<AchievementTask>.Instance.GoToMoveType(DnAchievement.eMoveType.MAKE_RUNE);
			break;
		case GetInfoButton.ButtonType.MAKE_ETC:			// 잡템제작
			Task<AchievementTask>.Instance.GoToMoveType(DnAchievement.eMoveType.MAKE_ETC);
			break;
		case GetInfoButton.ButtonType.BLACK_MARKET:			// 암시장
			Task<AchievementTask>.Instance.GoToMoveType(DnAchievement.eMoveType.SHOP_BLACKMARKET);
			break;
		case GetInfoButton.ButtonType.DUNGEON_DROP:			// 스테이지 이동
			// Dungeons with _DungeonType 4 open the nest info UI with the dungeon row; other
			// dungeons open the stage info UI by table ID.
			if(useOnly.thDungeon._DungeonType == 4)
			{
				EnterNestShowInfoUIRE nestInfoUI = MonoSingleton<UIManager>.instance.OpenUI(UIList.EnterRaid_NestInfoUIRE) as EnterNestShowInfoUIRE;
				nestInfoUI.Init(useOnly.thDungeon);
			}
			else
			{
				MonoSingleton<UIManager>.instance.OpenUI(UIList.EnterDungeonStageInfoUIRE);
				EnterDungeonStageInfoUIRE.Instance.Init(useOnly.thDungeon.TableID);
			}
			break;
		case GetInfoButton.ButtonType.DUNGEON_DROP_DISABLE:
			{
				MessageBoxUI.Show(Singleton<UIStringMng>.Instance.GetString( 12175 ));
			}
			break;
		// Theme buttons replace the grouped list with that theme's dungeons.
		case GetInfoButton.ButtonType.GREENJUNGLE:
		case GetInfoButton.ButtonType.CATACOM:
		case GetInfoButton.ButtonType.BLUEISLAND:
		case GetInfoButton.ButtonType.YELLOWCAVE:
			LoadStageList(useOnly.buttonTtype);
			break;
		case GetInfoButton.ButtonType.GREENJUNGLE_ONBACK:
		case GetInfoButton.ButtonType.CATACOM_ONBACK:
		case GetInfoButton.ButtonType.BLUEISLAND_ONBACK:
		// Back buttons rebuild the whole view from thItem, including the header, store and craft
		// buttons.
		case GetInfoButton.ButtonType.YELLOWCAVE_ONBACK:
			StartCoroutine(co_Disp());
			break;
		case GetInfoButton.ButtonType.CACHA_GEM:
			{
				Shop_EtcUI ui = MonoSingleton<UIManager>.instance.OpenUI(UIList.Shop_EtcUI) as Shop_EtcUI;
				ui.Set( Shop_EtcUI.eTabs.Gem );
			}
			break;
		case GetInfoButton.ButtonType.CACHA_HEROSTONE:
			{
				Shop_EtcUI ui = MonoSingleton<UIManager>.instance.OpenUI(UIList.Shop_EtcUI) as Shop_EtcUI;
				ui.Set( Shop_EtcUI.eTabs.HeroStone );
			}
			break;
		case GetInfoButton.ButtonType.CACHA_SPECIAL_EQUIPMENT:
			{
				Shop_EtcUI ui = MonoSingleton<UIManager>.instance.OpenUI(UIList.Shop_EtcUI) as Shop_EtcUI;
				ui.Set( Shop_EtcUI.eTabs.Costume );
			}
			break;
		}

	}

}
