/*
 * Shows a scrollable list of the player's characters and lets one be chosen for a slot. Open
 * stores the UI type and slot index, activates the window, sets the title and starts a coroutine
 * that rebuilds the grid from PlayerTask's character list. Each grid item calls SelectCharacter
 * when picked, which moves the highlight and fills the equipment panel and the level, class, icon
 * and index labels. OnSelect leaves the decision to the caller's SCB callback and closes only when
 * it returns true. The arrow handlers pass +1 or -1 to SlotSCB and refresh the info when it
 * succeeds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CharacterSelectUI : MonoBehaviour
{
	public delegate bool		SelectCB();

	public delegate bool		SlotSelectCB( int addIndex );

	/// <summary>
	/// Lazily asks the UI manager to load this UI, by _MY_NAME, in a deactivated state. The value
	/// returned is whatever Awake has stored in m_Instance by then, so it can still be null.
	/// </summary>
	public static CharacterSelectUI	Instance
	{
		get
		{
			if ( m_Instance == null && Singleton< UIMng >.Instance != null )
				Singleton< UIMng >.Instance.LoadDeactiveUI( _MY_NAME );

			return	m_Instance;
		}
	}
	/// <summary>
	/// Name under which the UI manager loads this window.
	/// </summary>
	public static string			_MY_NAME = "CharacterSelectUI";
	public static bool				_IS_INSTANCED { get { return ( m_Instance != null ); } }

	private static CharacterSelectUI			m_Instance;
	/// <summary>
	/// Currently highlighted item; null until the first SelectCharacter call.
	/// </summary>
	public CharacterSelectItem		selectItem { get; private set; }
	public int						slotIndex { get; private set; }
	/// <summary>
	/// Holds one entry per character, in listCharacters order, including null entries, because
	/// LoadItem adds an entry before checking it.
	/// </summary>
	private List< CharacterSelectItem >	itemList = new List< CharacterSelectItem >();

	private UILabel				tileLabel;
	private UILabel				CharLv_Label;
	private UILabel				CharClass_Label;

	private UILabel				CharIndex_Label;
	private UILabel				CharIndexBig_Label;
	private UILabel				slotInfo_Label;

	private UISprite			CharIcon_Sprite;
	private UISprite			CharIndexBigBack;

	private EquipInfoParentUI	m_EquipInfoParentUI;
	private UIDraggablePanel	m_DragPanel;
	private UIGrid				m_grid;

	private GameObject			CharacterItem;

	//	이벤트.
	public SelectCB				SCB;
	/// <summary>
	/// Called with +1 or -1 by the arrow handlers. A true result means the slot changed, and the
	/// info labels are then rebuilt.
	/// </summary>
	public SlotSelectCB			SlotSCB;

	public enum UIType
	{
		AltarOfDragon,
		TagMach,
		DungeonParty,
	}

	private UIType			uiType;
	//------------------------------------------
	void Awake()
	{
		m_Instance = this;
		GameObject	mainPanel = SundriesFunc.FindChildObject( gameObject, "MainPanel" );

		//	타이틀.
		tileLabel = mainPanel.GetComponentInChildren< UILabel >( "TileLabel" );

		//	필드정보.
		GameObject	fieldInfo = mainPanel.FindChildObject( "CharacterInfo" );
		CharLv_Label = fieldInfo.GetComponentInChildren< UILabel >( "CharLv_Label" );
		CharClass_Label = fieldInfo.GetComponentInChildren< UILabel >( "CharClass_Label" );

		CharIndex_Label = gameObject.GetComponentInChildren<UILabel>("CharIndex_Label");
		CharIcon_Sprite = fieldInfo.GetComponentInChildren< UISprite >( "CharIcon_Sprite" );


		GameObject	charIndex = mainPanel.FindChildObject( "SelectSlot" );
		CharIndexBigBack = charIndex.GetComponentInChildren< UISlicedSprite >( "CharIndexBigBack" );
		CharIndexBig_Label = charIndex.GetComponentInChildren< UILabel >( "CharIndexBig_Label" );
		slotInfo_Label = charIndex.GetComponentInChildren< UILabel >( "SlotInfo_Label" );

		//	캐릭터선택.
		m_DragPanel = gameObject.GetComponentInChildren< UIDraggablePanel >( "DraggablePanel" );
		m_grid = m_DragPanel.gameObject.GetComponentInChildren< UIGrid >( "UIGrid" );
		// Item prefab loaded once here and instantiated once per character in LoadItem.
		CharacterItem = Singleton< EtResMng >.Instance.Load< GameObject >( "UI/CharacterSelectItem", false );

		//	장비정보.
		GameObject	eqbInfo = SundriesFunc.LoadAndInstantiateUI( "UI/EquipInfoParentUI", "CharSelectEquipInfo", gameObject, string.Empty, new Vector3( -197f, 169f, -2f )  );
		// Equipment panel that SetEquipUI shows or hides for the selected actor.
		m_EquipInfoParentUI = eqbInfo.GetComponent< EquipInfoParentUI >();
	}

	public void		Open( UIType getType, int getSlotIndex )
	{
		uiType = getType;
		slotIndex = getSlotIndex;

		// The window is activated before Disp because Unity cannot start a coroutine on an
		// inactive GameObject.
		SetActive( true );

		// DungeonParty has no case, so its title text is left unchanged.
		UITypeDisp();

		Disp();
	}

	//~타입에 따른 유아이.
	private void	UITypeDisp()
	{
		switch ( uiType )
		{
		case UIType.AltarOfDragon:
			tileLabel.text = Singleton< UIStringMng >.Instance.GetString( 11152 );
			break;

		case UIType.TagMach:
			tileLabel.text = Singleton< UIStringMng >.Instance.GetString( 11153 );
			break;
		}
	}

	//~화면갱신.
	void	Disp()
	{
		StartCoroutine( LoadItem() );
	}

	//~목록갱신.
	System.Collections.IEnumerator LoadItem()
	{
		// 캐릭터목록.
		if ( itemList.Count != 0 )
			itemList.Clear();

		// Refreshes the grid, then waits one frame before new children are added.
		SundriesFunc.RefreshGridPanel( m_grid, string.Empty, true, true );
		yield return null;

		// Adds one item per character and yields a frame after each, so a list of 10 characters
		// takes 10 frames to fill.
		for ( int i = 0; i < Task< PlayerTask >.Instance.listCharacters.Count; i++ )
		{
			GameObject	gridItem = DnGUITools.AddChildItem( m_grid.gameObject, CharacterItem, null );

			CharacterSelectItem		item = gridItem.GetComponent< CharacterSelectItem >();
			itemList.Add( item );

			if ( item != null )
			{
				DnActor actor = CSmartList< DnActor >.FindFromUniqueID( Task< PlayerTask >.Instance.listCharacters[ i ].CharacterUnique );

				if ( actor != null )
				{
					// The selection callback and actor are set only when the actor is found in the
					// scene list. Otherwise the item stays in itemList without them.
					item.SelectCharacterCB = SelectCharacter;
					// The second argument is the 1-based position in the character list.
					item.SetActor( actor, i + 1 );
				}
			}

			yield return null;
		}

		// Laid out and scrolled back to the start only after every item has been added.
		m_grid.Reposition();

		m_DragPanel.ResetPosition();
	}

	//~끄기.
	void	SetActive( bool isActive )
	{
		gameObject.SetActiveRecursively( isActive );
	}

	//~창닫기.
	public void OnClose()
	{
		SetActive( false );
		ReturnPos();

		// The altar UI's slots are reset on every close, whatever uiType was opened.
		EnterAltarOfDragonUI.Instance.ResetSlots();
	}

	//~대기시킨 액터 복귀.
	void	ReturnPos()
	{
		// Every listed item restores its actor's position, skipping items whose actor was not
		// found.
		for ( int i = 0; i < itemList.Count; i++ )
			if ( itemList[ i ] != null && itemList[ i ].Actor != null )
				itemList[ i ].ReturnActorPos();
	}
	
	//~캐릭터를 선택한다.
	public void SelectCharacter( CharacterSelectItem item )
	{
		// Clears the previous highlight so that only one item is marked at a time.
		if ( selectItem != null )
			selectItem.SetSelect( false );

		selectItem = item;
		selectItem.SetSelect( true );
		SetEquipUI();
		SetCharInfo();
	}

	//~장비정보 셋업.
	void		SetEquipUI()
	{
		// Hides the equipment panel when the item has no actor.
		if ( selectItem.Actor == null )
		{
			m_EquipInfoParentUI.gameObject.SetActive( false );
			return;
		}

		m_EquipInfoParentUI.gameObject.SetActive( true );
		m_EquipInfoParentUI.SetActor( selectItem.Actor );
	}


	//~캐릭터정보 셋업.
	void	SetCharInfo()
	{
		DnActor		actor = selectItem.Actor;

		CharLv_Label.text = string.Format( "Lv. {0}", actor.State.Level );
		
		CharClass_Label.text = DnGameAttribute.ActorType2String( ( DnActorState.ActorType )actor.State.ClassID );
		CharIcon_Sprite.spriteName = DnGameAttribute.ActorType2ImageString( ( DnActorState.ActorType )actor.State.ClassID );

		// Shows the actor's 1-based position in the character list. If the actor is not listed,
		// the label keeps its previous text.
		for ( int i = 0; i < Task< PlayerTask >.Instance.listCharacters.Count; i++  )
		{
			if ( actor.UniqueID == Task< PlayerTask >.Instance.listCharacters[ i ].CharacterUnique )
			{
				CharIndex_Label.text = ( i + 1 ).ToString();
				break;
			}
		}

		// The big index comes from the altar UI's current slot, not from slotIndex.
		CharIndexBig_Label.text = EnterAltarOfDragonUI.Instance.currentSlot.slotIndex.ToString();
	}

	//~선택킥.
	public void OnSelect()
	{
		if ( SCB == null )
			return;

		// The callback's result decides whether the window closes. With false it stays open.
		if ( SCB() == true )
			OnClose();
	}

	//~슬롯 인덱스 올리기.
	private void	OnSelectRightIndex()
	{
		// Asks the owner to move to the next slot. On success the labels, including the big slot
		// number, are redrawn.
		if ( SlotSCB( 1 ) == true )
			SetCharInfo();
	}

	//~슬롯 인덱스 내리기.
	private void	OnSelectLeftIndex()
	{
		// Same as the right arrow, with -1.
		if ( SlotSCB( -1 ) == true )
			SetCharInfo();
	}
}
