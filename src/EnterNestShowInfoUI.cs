/*
 * Shows the detail popup for one nest dungeon. Open fills the dragon name, dungeon name, key
 * count, picture, description and drop-item grid from a dungeonset row, then closes the nest list
 * at the end of the frame. OnClose reopens the list and hides this popup a frame later.
 * OnEnterNest hands the row's TableID to DungeonTask and opens the party UI. The drop-item entries
 * are clones of the StageDropItem template and are rebuilt on every SetNestInfo.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class EnterNestShowInfoUI : MonoBehaviour
{
	public	static string					_MY_NAME  = "EnterNestShowInfoUI";
	private static EnterNestShowInfoUI		m_Instance;
	public	static bool						_IS_INSTANCED 		{ get { return m_Instance != null; } }
	public	static EnterNestShowInfoUI		Instance
	{										
		get									
		{									
			if ( m_Instance == null )
			{
				if ( Singleton<UIMng>.Instance != null )
					Singleton<UIMng>.Instance.LoadDeactiveUI( _MY_NAME );
			}
			return m_Instance;
		}
	}
	
	#region ShowInfo UI
	/// <summary>
	/// Set by SetNestInfo; OnEnterNest reads its TableID, so a row must have been shown first.
	/// </summary>
	private THdungeonset	NestInfo;
	
 	private UILabel			DragonName;			// 둥지/ 레이드 공통으로 넣을용
	private UILabel			DungeonName;		// Dragon Nest Name / Raid Dungeon Name
	private UILabel			NestValue;			// KeyCount;
	private UISprite		NestPic;			// Nest사진 / Raid사진
	private UILabel			Text1;              // 해금 텍스트
	
	private GameObject		dropItemDO;			// 몬스터 Drop item 정보 창 아이디
	private UIGrid			dropItemGrid;
	private UIDraggablePanel	dropItemDragPanel;
	
	//2012.11.09 아이템은 프리팹으로 나옵니다.
	private GameObject		m_objRewardItemUI;
	/// <summary>
	/// Owns the cloned drop-item entries; DropItemDragListClear destroys them before each rebuild.
	/// </summary>
	private List<GameObject> 	mStageDropItemList		= new List<GameObject>();	// drop item 리스트
	#endregion
	
	void Awake()
	{
		m_Instance = this;
		
		DragonName			= SundriesFunc.GetComponentInChildren<UILabel>( this.gameObject, "Nest_DragonName", true );
		DungeonName			= SundriesFunc.GetComponentInChildren<UILabel>( this.gameObject, "Nest_DungeonName", true );
		NestValue			= SundriesFunc.GetComponentInChildren<UILabel>( this.gameObject, "Nest_NestValue", true );
		NestPic				= SundriesFunc.GetComponentInChildren<UISprite>( this.gameObject, "Nest_Pic", true );
		Text1				= SundriesFunc.GetComponentInChildren<UILabel>( this.gameObject, "Text1", true );
		dropItemDO			= SundriesFunc.FindChildObject( this.gameObject, "StageDropItem" );
		dropItemDragPanel	= SundriesFunc.GetComponentInChildren<UIDraggablePanel>( this.gameObject, "DropItemDragPanel" );
		dropItemGrid		= SundriesFunc.GetComponentInChildren<UIGrid>( dropItemDragPanel.gameObject, "Grid" );
		
		//2012.11.09 아이템은 프리팹으로 나옵니다.
		m_objRewardItemUI   = Singleton<EtResMng>.Instance.Load<GameObject>("UI/ItemUI", true);
	}
	
	public void Open( THdungeonset Info )
	{
		if ( Info == null )
			return;
		
		NGUITools.SetActive( this.gameObject, true );
		
		SetNestInfo( Info );				// 해당하는 Stage 정보 설정
		
		// The coroutine runs on this object, so it relies on the SetActive above having activated
		// it.
		StartCoroutine( EnterNestSelectUI_CloseNextFrame() );
	}
	
	public void OnClose()
	{
		// The list is reopened immediately, while this popup stays up until the end of the frame.
		if ( EnterNestSelectUI.Instance )
			EnterNestSelectUI.Instance.Open();
		
		StartCoroutine( EnterNestShowInfoUI_CloseNextFrame() );
	}
	
	IEnumerator EnterNestShowInfoUI_CloseNextFrame()
	{
		yield return new WaitForEndOfFrame();
		
		NGUITools.SetActive( this.gameObject, false );
	}
	
	IEnumerator EnterNestSelectUI_CloseNextFrame()
	{
		yield return new WaitForEndOfFrame();
		
		if ( EnterNestSelectUI._IS_INSTANCED )
			EnterNestSelectUI.Instance.OnClose();
	}
	
	public void OnEnterNest()
	{
		StartCoroutine( EnterNestShowInfoUI_CloseNextFrame() );
		
		// The chosen nest's ID is stored in DungeonTask before the party UI opens.
		Task<DungeonTask>.Instance.DungeonTableID = NestInfo.TableID;
		
		if ( EnterDungeonPartyUI.Instance )
			EnterDungeonPartyUI.Instance.Open( true, true );
	}
	
	#region ShowInfo UI

	public void SetNestInfo( THdungeonset tableInfo )
	{
		if ( tableInfo == null )
			return;
		
		NestInfo					= tableInfo;
		
		// DragonName Setting
		string[] MonsterIndex		= NestInfo._MonsterID.Split(';');					
		int MonsterID				= System.Convert.ToInt32(MonsterIndex[0]);
		
		THmonster monsterInfo		= Singleton<DnTableMng>.Instance.GetItem<THmonster>(MonsterID);
		
		if ( monsterInfo == null )
		{
			Debug.LogError( "Can't find MonsterId : " + MonsterID );
			// Returning here leaves every other label and the drop list showing the previous
			// nest's values.
			return;
		}
		
		string dragonName			= Singleton<UIStringMng>.Instance.GetString(monsterInfo._Name);
		
		// UI strings 9255, 9248 and 9249 serve as format templates, each filled with one value.
		DragonName.text				= string.Format(Singleton<UIStringMng>.Instance.GetString(9255), dragonName);
		
		// DungeonName Setting NestInfo
		dragonName					= Singleton<UIStringMng>.Instance.GetString( NestInfo._Name );
		DungeonName.text			= string.Format( Singleton<UIStringMng>.Instance.GetString( 9248 ), dragonName );
		
		// NestValue Setting
		int keyCount				= NestInfo._KeyCount;
		NestValue.text				= string.Format( Singleton<UIStringMng>.Instance.GetString( 9249 ), keyCount );
		
		NestPic.spriteName			= NestInfo._Image;
		
		Text1.text					= Singleton<UIStringMng>.Instance.GetString( NestInfo._Description );
		
		//// Drop item List Setting
		SetAddDropItemDragPanel();
	}
	
	private void SetAddDropItemDragPanel()
	{
		// The template is hidden so that only clones appear, which is why each clone is activated
		// after Instantiate.
		SundriesFunc.SetActivate( dropItemDO, false );
		
		if ( mStageDropItemList.Count != 0 )
			DropItemDragListClear();
		
		UISprite itemSprite			= null;
		UISprite itemSetSprite		= null;
		UISprite itemBackSprite		= null;
		
		UILabel itemLabel			= null;
		
		EtTable tempTable			= Singleton <DnTableMng>.Instance.GetTable( "dungeonitemdrop" );
		// Lists every drop row whose _DungeonID equals this nest's TableID.
		List<ITableHeader> lstDropItemRows = tempTable.Value2ItemList<int>( "_DungeonID", NestInfo.TableID, false, false );
		
		if ( null != lstDropItemRows )
		{
			foreach( THdungeonitemdrop row in lstDropItemRows )
			{
				if ( row != null )
				{
					GameObject obj				= SundriesFunc.Instantiate( dropItemDO );
					SundriesFunc.SetActivate( obj, true );
					
					itemSprite					= SundriesFunc.GetComponentInChildren<UISprite>( obj, "Icon" );
					itemSetSprite				= SundriesFunc.GetComponentInChildren<UISprite>( obj, "Set" );
					itemBackSprite				= SundriesFunc.GetComponentInChildren<UISprite>( obj, "back" );
					
					itemLabel					= SundriesFunc.GetComponentInChildren<UILabel>( obj, "Label" );
					
					//2012.11.09 아이템은 프리팹으로 나옵니다.
					GameObject objReward		= SundriesFunc.Instantiate( m_objRewardItemUI );
					objReward.transform.parent	= obj.transform;
					objReward.transform.localPosition = new Vector3(0f, 0f, -10f);
					ItemUI itemUI				= SundriesFunc.GetComponentInChildren<ItemUI>( objReward, "ItemUI(Clone)" );
					
					// ItemInfo가 존재하는지
					THitem itemRow				= Singleton<DnTableMng>.Instance.GetItem<THitem>( row._ItemID );

					// A row whose _ItemID is found in the item table is drawn by ItemUI, with the
					// template's own sprites and label hidden. Otherwise the row is shown as a
					// rune, with an icon and type name from its type and subtype, a set marker
					// from _SetYN and a background from its grade, and ItemUI is hidden.
					if ( itemRow != null )	// 아이템
					{
						// Item정보 설정
						itemSprite.gameObject.SetActive( false );
						itemSetSprite.gameObject.SetActive( false );
						itemBackSprite.gameObject.SetActive( false );
						itemLabel.gameObject.SetActive( false );
					
						itemUI.SetItem( itemRow );
					}
					else					// 룬
					{
						itemSprite.spriteName = DnGameAttribute.GetItemIconImgName( (DnItem.ItemType)row._ItemType, 
							(DnItem.ItemSubType)row._ItemSubType );
					
						// Set이 If가 Enbled 되었는가
						itemSetSprite.enabled		= row._SetYN;
					
						// Rarity Sprite설정
						itemBackSprite.spriteName = DnGameAttribute.GetRuneGradeColorSprite( (DnItem.ItemGrade)row._ItemGrade );
						//2012.11.09 backSprite position, drag 스크롤 관련 정리
						itemBackSprite.transform.localPosition = Vector3.zero;
					
						// Type Name 출력
						itemLabel.text				= DnGameAttribute.GetItemTypeName( (DnItem.ItemType)row._ItemType, 
							(DnItem.ItemSubType)row._ItemSubType );
						
						itemUI.SetInvisible();
					}
					
					SundriesFunc.RemoveComponent( obj, "UIPanel" );
					
					// Entries are parented to the grid so that repositionNow lays them out.
					obj.transform.parent		= dropItemGrid.gameObject.transform;
					obj.transform.localPosition	= Vector3.zero;
					obj.transform.localScale	= Vector3.one;
					
					mStageDropItemList.Add( obj );
				}
			}
		}
		
		dropItemGrid.repositionNow = true;
		
		dropItemDragPanel.ResetPosition();
		
		// Dragging is enabled only with more than six entries, e.g. 6 entries leave the panel
		// fixed and 7 make it scrollable.
		if ( mStageDropItemList.Count > 6 )
		{
			dropItemDragPanel.enabled = true;
		} else
		{
			dropItemDragPanel.enabled = false;
		}
	}
	
	private void DropItemDragListClear()
	{
		if ( mStageDropItemList.Count != 0 )
		{
			for ( int i = 0; i < mStageDropItemList.Count; i++ )
				DestroyImmediate( mStageDropItemList[i] );
			
			mStageDropItemList.Clear();
		}
	}
	#endregion

}
