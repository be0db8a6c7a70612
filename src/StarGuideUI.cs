/*
 * Builds the star guide window. It lists every growup table row that has a positive _StageStar
 * requirement, marks how many the player has cleared, scrolls to the player's current tier, and
 * routes shortcut buttons to other windows. Open activates the window and calls Init. Init builds
 * the sorted row list once, then creates one StarGuideListItem per row, updates the
 * "cleared/total" title, and starts a coroutine that sets the scroll position a frame later. Close
 * destroys the created rows so the next Open rebuilds them. The items call IsHaveShortCut and
 * GoShortCut through Instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StarGuideUI : MonoBehaviour
{
	public static string _MY_NAME	= "StarGuideUI";

	public static bool _IS_INSTANCED
	{
		get
		{
			return m_Instance != null;
		}
	}
	
	public static StarGuideUI Instance
	{
		get
		{
			// When the window does not exist yet, Instance asks UIMng to load it, deactivated, by
			// _MY_NAME, then returns m_Instance. Awake is what sets m_Instance.
			if(m_Instance == null)
			{
				if(Singleton<UIMng>.Instance != null)
					Singleton<UIMng>.Instance.LoadDeactiveUI(_MY_NAME);
			}
			return m_Instance;
		}
	}
	
	private static StarGuideUI m_Instance;
	
	List<GameObject> dragItemList = new List<GameObject>(); 
	List<THgrowup> growUpTableList = new List<THgrowup>(); 

	private UILabel titleLabel;
	private UIDraggablePanel draggablePanel;
	private UIGrid grid;
	
	private GameObject dragObj;

	bool isSetGrowUpTableList;
	int clearCount;

	private void Awake()
	{
		m_Instance = this;
		clearCount = 0;
		
		draggablePanel = SundriesFunc.GetComponentInChildren<UIDraggablePanel>(gameObject, "DraggablePanel", false);
		grid = SundriesFunc.GetComponentInChildren<UIGrid>(gameObject, "Grid", false);
		dragObj = Singleton<EtResMng>.Instance.Load<GameObject>("UI/StarGuideListItem");
		titleLabel	= SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "TitleLabel", false);
	}

	private void Init()
	{
		if (isSetGrowUpTableList == false)
			SetGrowUpTableList();
		
		// clearCount is rebuilt from scratch by AddList on every Open.
		clearCount = 0;
		
		AddList();
		Disp();
	}
	
	public void Open()
	{
		gameObject.SetActiveRecursively(true);
		Init();
	}
	
	private void Disp()
	{
		// Example: 5 cleared rows out of 20 produce "5/20", which is passed into the format string
		// with id 10402.
		string countText = string.Format("{0}/{1}", clearCount, growUpTableList.Count);
		titleLabel.text = Singleton<UIStringMng>.Instance.GetStringFormat(10402, countText);
	}

	// 리스트 생성.
	private void AddList()
	{
		GameObject parent = grid.gameObject;
		int maxStarCount = 0;
		bool isNewStarCountItem = false;
		for (int i = 0; i < growUpTableList.Count; i++)
		{
			GameObject dragGameObject = NGUITools.AddChild(parent, dragObj);
			StarGuideListItem item = dragGameObject.GetComponent<StarGuideListItem>();
			
			isNewStarCountItem = false;
			// The list is sorted by ascending _StageStar, so a row is the first of a new tier
			// exactly when its requirement exceeds every earlier one. Requirements 10, 10, 20 give
			// flags true, false, true.
			if(growUpTableList[i]._StageStar > maxStarCount)
			{
				maxStarCount = growUpTableList[i]._StageStar;
				isNewStarCountItem = true;
			}
			
			item.Init(growUpTableList[i], isNewStarCountItem, i + 1);
			
			if(item.isClear == true)
				clearCount++;
			
			dragItemList.Add(dragGameObject);
		}
		
		draggablePanel.ResetPosition();
		grid.Reposition();
		
		// The scroll is set in a coroutine so it happens after the grid has repositioned the new
		// rows.
		StartCoroutine(SetDragPosition());
	}
	
	private void SetGrowUpTableList()
	{
		// The table is read only once per window instance. Later Opens reuse the cached, sorted
		// list.
		if (isSetGrowUpTableList)
			return;
		
		EtTable table = Singleton<DnTableMng>.Instance.GetTable("growup");
		foreach (ITableHeader data in table.Values)
		{
			THgrowup value = data as THgrowup;
			if (value._StageStar>0)
				growUpTableList.Add(value);
		}
		
		// Rows are ordered only by _StageStar. List.Sort is not stable, so rows that share a
		// requirement may come out in any order among themselves.
		growUpTableList.Sort(delegate(THgrowup a, THgrowup b) 
			{ 
			return a._StageStar.CompareTo(b._StageStar);
			}
		);
		isSetGrowUpTableList = true;
	}
	
	// 닫기.
	private void Close()
	{
		// The rows are destroyed before the window is deactivated. Otherwise the next Open would
		// add a second set next to the old ones.
		ClearDragList();
		gameObject.SetActiveRecursively(false);
	}
	
	void ClearDragList()
	{
		for(int i = 0; i < dragItemList.Count; i++) {
			Destroy(dragItemList[i]);
		}
		
		dragItemList.Clear();
	}
	
	/// <summary>
	/// Returns the index of the first row in the highest tier the player has reached. Example:
	/// requirements [5, 10, 10, 20] with 12 cleared stars stop at index 2, the last row with
	/// requirement 10 or less. The second loop then moves back to index 1, the first row needing
	/// 10. If nothing is cleared, or only the first tier is reached, the result is 0.
	/// </summary>
	private int FindPosotion()
	{
		int clearStarCount = Task<DungeonTask>.Instance.GetTotalClearRankCount(false);
		int firstCount = 0;
		for (int i = 0; i < growUpTableList.Count; ++i)
		{
			if (growUpTableList[i]._StageStar <= clearStarCount)
			{
				firstCount = i; 
			}
			else 
				break;
		}
		
		if (firstCount != 0)
		{
			int star = growUpTableList[firstCount]._StageStar;
			for (int i = 0; i < growUpTableList.Count; ++i)
			{
				if(growUpTableList[i]._StageStar == star)
				{
					firstCount = i;
					break;
				}
			}
		}
		
		return  firstCount;
			
	}
	
	IEnumerator SetDragPosition()
	{
		yield return new WaitForEndOfFrame();
		// index is a float, so the division below is floating point rather than integer.
		float index = FindPosotion();
		// Scroll fraction = index / (row count - 8). With 20 rows and index 6, this is 6/12 = 0.5.
		draggablePanel.SetDragAmount(0, index / (growUpTableList.Count - 8), false);
	}
	
	public bool IsHaveShortCut(ShortcutType type)
	{
		// The listed types never get a button. Every other value does, including
		// ActiveSkillSlotCount, CharacterSlotCount, FriendCount, RuneSlotCount, AltarOfDragonOpen,
		// and any number outside the enum.
		switch(type)
		{	
		case ShortcutType.PartyCount:
		case ShortcutType.KeyCount:
		case ShortcutType.TicketCount:
		case ShortcutType.InvenSlotCount:
		case ShortcutType.LevelCount:
		case ShortcutType.Simulation:
		case ShortcutType.PvpOpen:
		case ShortcutType.PvpRealayOpen:
			return false;
		default:
			return true;
		}
	}
	
	#region ShortCut
	
	public enum ShortcutType
	{
		PartyCount	 				= 1,
		ActiveSkillSlotCount		= 2,
		CharacterSlotCount			= 3,
		FriendCount                 = 4,
		RuneSlotCount 				= 5,
		KeyCount 					= 6,
		TicketCount 				= 7,
		InvenSlotCount				= 8,
		LevelCount					= 9,	// 의미 없음.
		Simulation					= 10,	// 의미 없음.
		PvpOpen						= 11,	// 의미 없음.
		PvpRealayOpen				= 12,	// 대전격투장 입장 레벨 오픈
		AltarOfDragonOpen			= 13,	// 드래곤 제단 입장 레벨 오픈
	};
	
	/// <summary>
	/// Each window is closed only if it reports _IS_INSTANCED and is active, so windows that were
	/// never created or are already hidden are skipped. CharacterInfoUI is the exception and is
	/// checked through Instance instead.
	/// </summary>
	void CloseInfoUIList()
	{
		#region EnterOpen
		if (EnterDungeonWorldUINew._IS_INSTANCED && EnterDungeonWorldUINew.Instance.gameObject.activeSelf)
		{
			EnterDungeonWorldUINew.Instance.OnClose();
		}

		if (EnterAltarOfDragonUI._IS_INSTANCED && EnterAltarOfDragonUI._IS_INSTANCED && EnterAltarOfDragonUI.Instance.gameObject.activeSelf)
		{
			EnterAltarOfDragonUI.Instance.OnClose();
		}
		#endregion
		
		#region LeftOpen
		if (SkillTreeUI._IS_INSTANCED && SkillTreeUI.Instance.gameObject.activeSelf)
		{
			SkillTreeUI.Instance.OnClose();
		}
		
		if (CharInfoUI._IS_INSTANCED && CharInfoUI.Instance.gameObject.activeSelf)
		{
			CharInfoUI.Instance.Close();
		}
		
		if (MissionListUI._IS_INSTANCED && MissionListUI.Instance.gameObject.activeSelf)
		{
			MissionListUI.Instance.Close();
		}
		
		if (ShopUI._IS_INSTANCED && ShopUI.Instance.gameObject.activeSelf)
		{
			ShopUI.Instance.Close();
		}
		
		if (FriendListUI._IS_INSTANCED && FriendListUI.Instance.gameObject.activeSelf)
		{
			FriendListUI.Instance.Close();
		}
		if (RankUI._IS_INSTANCED && RankUI._IS_INSTANCED && RankUI.Instance.gameObject.activeSelf)
		{
			RankUI.Instance.Close();
		}
		
		if (SettingUI._IS_INSTANCED && SettingUI._IS_INSTANCED && SettingUI.Instance.gameObject.activeSelf)
		{
			SettingUI.Instance.OnClose();
		}
		#endregion
		
		#region Enter
		if (EnterNestSelectUIRE._IS_INSTANCED && EnterNestSelectUIRE.Instance.gameObject.activeSelf)
		{
			EnterNestSelectUIRE.Instance.OnClose();
		}
		#endregion
		
		
		#region 기타
		if (CharacterInfoUI.Instance != null && CharacterInfoUI.Instance.gameObject.activeSelf)
		{
			CharacterInfoUI.Instance.Close();
		}
		
		if(MonsterCollectionUI._IS_INSTANCED && MonsterCollectionUI.Instance.gameObject.activeSelf)
		{
			MonsterCollectionUI.Instance.Close();
		}
		
		if(CraftInfoUI._IS_INSTANCED && CraftInfoUI.Instance.gameObject.activeSelf)
		{
			CraftInfoUI.Instance.Close();
		}
		#endregion
		
		#region Not Use
		if (EnterRaidSelectUIRE._IS_INSTANCED && EnterRaidSelectUIRE.Instance.gameObject.activeSelf)
		{
			EnterRaidSelectUIRE.Instance.OnClose();
		}

		if (EnterDungeonStageInfoUIRE._IS_INSTANCED && EnterDungeonStageInfoUIRE.Instance.gameObject.activeSelf)
		{
			EnterDungeonStageInfoUIRE.Instance.OnClose();
		}
		
		if (DungeonCharacterSelectUI._IS_INSTANCED && DungeonCharacterSelectUI.Instance.gameObject.activeSelf)
		{
			DungeonCharacterSelectUI.Instance.OnClose();
		}
		
		if (CharacterSelectUI._IS_INSTANCED && CharacterSelectUI.Instance.gameObject.activeSelf)
		{
			CharacterSelectUI.Instance.OnClose();
		}
		#endregion
	}
	
	public void GoShortCut(ShortcutType type)
	{
		// The first switch closes this guide and the other open windows before any jump. The types
		// in the break group do neither.
		switch(type)
		{
		case ShortcutType.PartyCount:
		case ShortcutType.KeyCount:
		case ShortcutType.TicketCount:
		case ShortcutType.LevelCount:
		case ShortcutType.Simulation:
		case ShortcutType.PvpOpen:
			break;
		default:
			Close();
			CloseInfoUIList();
		break;
		}
		
		// The second switch opens the destination window for the type. PvpRealayOpen,
		// CharacterSlotCount and InvenSlotCount open nothing.
		switch(type)
		{	
		case ShortcutType.PvpRealayOpen:
			
			break;
		case ShortcutType.AltarOfDragonOpen:
			EnterAltarOfDragonUI.Instance.Open();
			break;
		case ShortcutType.ActiveSkillSlotCount:
			SkillTreeUI.Instance.Open();
			break;
		case ShortcutType.CharacterSlotCount:
			
			break;
		case ShortcutType.FriendCount:
			if(FriendListUI.Instance)
			{
				FriendListUI.Instance.OpenUI(true);
			}
			break;
		case ShortcutType.RuneSlotCount:
			// The rune shortcut opens character info on the All category first, then its rune
			// equipment view.
			CharInfoUI.Instance.OpenWithCategory(CharInfoUI.CATEGORY_TYPE.CATEGORY_TYPE_All);
			CharInfoUI.Instance.OpenEquipRuneInfo();
			break;
		case ShortcutType.InvenSlotCount:
			
			break;
		}
	}
	
	#endregion
}
