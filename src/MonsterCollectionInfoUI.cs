/*
 * Shows one monster-book entry: its name, a description listing the dungeons where the monster
 * appears, mastery progress, reward slots, level stars and one buff row per level. It also sends
 * the request to claim the reward. Awake finds every child widget and stores the singleton, so it
 * must run before any other member is used. Open activates the object and calls Show, which fills
 * every widget from table lookups and the player's collection record. While the object is enabled,
 * the "Refresh Monster Collection" message runs Show again on the stored entry without rebuilding
 * the model. Stars and buff rows are spawned children kept in lists and destroyed on Close or
 * before they are rebuilt.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

public class MonsterCollectionInfoUI : MonoBehaviour
{
	/// <summary>
	/// Scale for gold, cash, item and treasure icons; the raid icon on the next line uses a larger
	/// 60-unit scale.
	/// </summary>
	private static Vector3 ICON_LOCAL_SCALE = new Vector3(40f, 40f, 1f);
	private static Vector3 RAID_ICON_LOCAL_SCALE = new Vector3(60f, 60f, 1f);
	public static string _MY_NAME = "MonsterCollectionInfoUI";
	private static MonsterCollectionInfoUI m_Instance = null;
	public static bool _IS_INSTANCED
	{
		get { return ( m_Instance != null ); }
	}
	public static MonsterCollectionInfoUI Instance
	{
		// When no instance exists, asks UIMng to load this UI deactivated by _MY_NAME; Awake on
		// the loaded object then assigns m_Instance. Returns null when UIMng has no instance.
		get
		{
			if ( m_Instance == null && Singleton<UIMng>.Instance != null)
			{
				Singleton<UIMng>.Instance.LoadDeactiveUI( _MY_NAME );
			}
			return m_Instance;
		}
	}
	/// <summary>
	/// Number of icon/label slot pairs that Awake looks up as RewardIcon0..4 and RewardLabel0..4.
	/// </summary>
	private const int MAX_REWARD = 5;
	UILabel m_lblName;
	UILabel m_lblExplain;
	
	UISprite[] m_sprReward = new UISprite[ MAX_REWARD ];
	UILabel[] m_lblReward = new UILabel[ MAX_REWARD ];
	GameObject m_raidEffect;
	UISlicedSprite m_sprRewardItemGrade;
	UISprite m_sprRewardItemGradeBG;
	/// <summary>
	/// Parent of the reward slots; m_fRewardRootY keeps its starting Y so each Show offsets from
	/// that baseline instead of adding to the last offset.
	/// </summary>
	Component m_goRewardRoot;
	float m_fRewardRootY;

	UILabel m_lblRewardCompleted;
	UILabel m_lblRewardDoNotHave;
	UISlider m_slMastery;

	UIImageButton m_btnReward;
	UISlicedSprite	m_sprMonsterViewBG;
	MonsterCollectionInfoView m_kViewer;
	UIAtlas m_kWealthAtlas;
	UIAtlas m_kItemAtlas;
	UIAtlas m_kRaidAtlas;
	THmonsterbook m_kResource;
	UIDraggablePanel m_kExplainDraggablePanel;
	UISlicedSprite m_sprArrow;
	/// <summary>
	/// True until the first Show, which skips resetting the description scroll.
	/// </summary>
	bool m_bFirst;
	/// <summary>
	/// Set by GetExplain to the highest dungeonset ID the player can enter; 0 means there is no
	/// target for OnClickDungeon.
	/// </summary>
	int m_nGotoDungeonID;

	UILabel m_lblMastery;
	GameObject m_StarParent;
	/// <summary>
	/// Inactive template that is cloned once per star under m_StarParent.
	/// </summary>
	GameObject m_Star;
	List<UISprite> m_StarList;

	GameObject m_MonsterRewardBuff;
	/// <summary>
	/// Prefab for buff rows, loaded in Awake and spawned under m_MonsterRewardBuff.
	/// </summary>
	GameObject m_MonsterRewardBuffItem;
	List<MonsterCollectionRewardBuffItem> m_MonCollRewardItemList;
	private void Awake()
	{
		m_Instance = this;

		m_lblName	= SundriesFunc.GetComponentInChildren< UILabel >( this.gameObject, "MonsterName" );
		m_lblExplain = SundriesFunc.GetComponentInChildren<UILabel>(this.gameObject, "MonsterExplain");
		m_bFirst = true;
		for ( int i=0; i<MAX_REWARD; ++i )
		{
			string strSpriteName = string.Format( "RewardIcon{0}", i );
			string strLabelName = string.Format( "RewardLabel{0}", i );
			m_sprReward[ i ] = SundriesFunc.GetComponentInChildren<UISprite>(this.gameObject, strSpriteName);
			m_lblReward[ i ] = SundriesFunc.GetComponentInChildren<UILabel>(this.gameObject, strLabelName);
		}
		m_raidEffect = SundriesFunc.FindChildObject( this.gameObject, "RewardRaidEffect" );
		m_sprRewardItemGrade = SundriesFunc.GetComponentInChildren<UISlicedSprite>(this.gameObject, "RewardItemGrade");
		m_sprRewardItemGradeBG = SundriesFunc.GetComponentInChildren<UISprite>(this.gameObject, "RewardItemGradeBG");
		m_goRewardRoot = SundriesFunc.GetComponentInChildren<Component>(this.gameObject, "Reward");
		// Read once here, before Show moves the root, so it stays the unshifted position.
		m_fRewardRootY = m_goRewardRoot.transform.localPosition.y;

		// Atlases are taken from slots 0, 2 and 4 as the prefab sets them. Show later gives any
		// slot whichever atlas its content type needs.
		m_kWealthAtlas = m_sprReward[ 0 ].atlas;
		m_kItemAtlas = m_sprReward[ 2 ].atlas;
		m_kRaidAtlas = m_sprReward[ 4 ].atlas;

		m_lblRewardCompleted = SundriesFunc.GetComponentInChildren<UILabel>(this.gameObject, "RewardCompleted");
		m_lblRewardDoNotHave = SundriesFunc.GetComponentInChildren<UILabel>(this.gameObject, "RewardDoNotHave");
		m_slMastery = SundriesFunc.GetComponentInChildren<UISlider>(this.gameObject, "MasteryBar");

		m_btnReward = SundriesFunc.GetComponentInChildren<UIImageButton>(this.gameObject, "RewardButton");

		m_sprMonsterViewBG = SundriesFunc.GetComponentInChildren<UISlicedSprite>(this.gameObject, "MonsterViewBG");
		m_kViewer = SundriesFunc.GetComponentInChildren<MonsterCollectionInfoView>(this.gameObject);
		m_kExplainDraggablePanel = SundriesFunc.GetComponentInChildren<UIDraggablePanel>(this.gameObject, "Panel_Explain");
		m_sprArrow = SundriesFunc.GetComponentInChildren<UISlicedSprite>(this.gameObject, "MonsterBook_Arrow");
		m_nGotoDungeonID = 0;

		m_lblMastery = SundriesFunc.GetComponentInChildren<UILabel>(this.gameObject, "Mastery");

		m_StarList = new List<UISprite>();
		m_StarParent = SundriesFunc.FindChildObject(this.gameObject, "Stars");
		m_Star = SundriesFunc.FindChildObject(m_StarParent, "Star");

		m_MonsterRewardBuff = SundriesFunc.FindChildObject(this.gameObject, "MonsterRewardBuff");
		m_MonsterRewardBuffItem = Singleton<EtResMng>.Instance.Load<GameObject>("UI/MonsterCollectionRewardBuffItem");
		m_MonCollRewardItemList = new List<MonsterCollectionRewardBuffItem>();
		// Effect prefab loaded once; PlayEffect creates a new copy each time it is called.
		mgoEffect = Singleton<EtResMng>.Instance.Load<GameObject>("Particle@/Common/village_select_pc/village_select_pc_effect03_prefab");
	}

	void OnEnable()
	{
		// The listener exists only while the object is enabled, so a hidden panel is never
		// refreshed; OnDisable removes the same handler.
		EtMessenger.AddListener("Refresh Monster Collection", RefreshMonsterCollection);
	}

	void OnDisable()
	{
		EtMessenger.RemoveListener("Refresh Monster Collection", RefreshMonsterCollection);
	}

	/// <summary>
	/// Does nothing for a null entry or when the panel is already active, so a second Open while it
	/// is visible does not replace the shown entry.
	/// </summary>
	public void Open( THmonsterbook kBook )
	{
		if ( kBook == null )
			return;
		if ( DnGUITools.IsActive(this.gameObject) )
			return;
		DnGUITools.SetActive(this.gameObject, true);
		Show( kBook );
	}

	public void Close()
	{
		// Spawned stars and buff rows are destroyed before the object is deactivated, so the next
		// Open starts with empty lists.
		DestroyStarList();
		DestroyMonCollRewardItemList();
		DnGUITools.SetActive(this.gameObject, false);
	}

	void OnClose()
	{
		// Forwards to Close so both ways of closing clean up the same way.
		Close();
	}

	/// <summary>
	/// Fills every widget from kResource. Returns before changing anything when the monster row is
	/// missing, so m_kResource keeps the previous entry. bMakeMonster is false on refresh so the
	/// existing model is kept.
	/// </summary>
	void Show( THmonsterbook kResource, bool bMakeMonster = true )
	{
		THmonster kMonster = Singleton<DnTableMng>.Instance.GetItem<THmonster>( kResource._MonsterID );
		if ( kMonster == null )
			return;
		m_kResource = kResource;
		

		m_lblName.text = Singleton< UIStringMng >.Instance.GetString( kMonster._Name );
		m_lblExplain.text = GetExplain( kResource._Description, kResource._MonsterID );
		// Fits a collider to the label after its text changes, so the label can take input inside
		// the draggable panel.
		NGUITools.AddWidgetCollider(m_lblExplain.gameObject);

		// From the second Show on, the description panel is scrolled back to its start for the new
		// text.
		if ( false == m_bFirst )
		{
			m_kExplainDraggablePanel.ResetPosition();
		}
		else
		{
			m_bFirst = false;
		}

		if ( bMakeMonster )
		{
			m_kViewer.MakeMonster( kResource );
		}
		
		// Defaults used when the player has no collection record for this monster: state NONE,
		// mastery 0, count 0, reward not received.
		CollectionTask.eCOLLECTION_STATE eState = CollectionTask.eCOLLECTION_STATE.NONE;
		float fMastery = 0.0f;
		bool bGetReward = false;
		int nCount = 0;
		CollectionTask.MonsterCollection kMonsterCollection = Task< CollectionTask >.Instance.GetMonsterCollections( kResource._MonsterID );
		if ( kMonsterCollection != null )
		{
			eState = kMonsterCollection.GetCollectionState();
			fMastery = kMonsterCollection.GetMasteryValue();
			bGetReward = kMonsterCollection.m_bGetReward;
			nCount = kMonsterCollection.m_nCount;
		}
		m_slMastery.sliderValue = fMastery;
		// Label from string 7438, then count/required; a count of 3 and _Mastery of 10 gives
		// "<label> (3/10)".
		m_lblMastery.text = string.Format( "{0} ({1}/{2})", Singleton< UIStringMng >.Instance.GetString( 7438 ), nCount, kResource._Mastery );

		int nMaxReward = 0;
		// The grade frames and raid effect are switched off here because an earlier entry may have
		// turned them on; only the item and raid branches turn them back on.
		m_sprRewardItemGrade.enabled = false;
		m_sprRewardItemGradeBG.enabled = false;
		m_raidEffect.SetActiveRecursively( false );
		// An entry without a reward still shows the button, but disabled, together with the "do
		// not have" label.
		if ( false == CollectionTask.HasReward(kResource) )
		{
			SundriesFunc.SetActivate( m_btnReward.gameObject, true );
			m_btnReward.enabled = false;
			m_lblRewardCompleted.enabled = false;
			m_lblRewardDoNotHave.enabled = true;
		}
		else
		{
			m_lblRewardDoNotHave.enabled = false;
			// Gold, cash, item and treasure take slots in that fixed order while the limit allows.
			// With a raid dungeon only two of them fit, leaving the third slot for the raid.
			// Example: gold, item and treasure set with no dungeon give gold 0, item 1, treasure
			// 2; the same entry with a dungeon gives gold 0, item 1, raid 2, and the treasure is
			// not shown.
			int nMaxCategory = 0 < kResource._DungeonID ? 2 : 3;
			if ( nMaxCategory > nMaxReward && 0 < kResource._Gold )		// 골드
			{
				m_sprReward[ nMaxReward ].enabled = true;
				m_sprReward[ nMaxReward ].atlas = m_kWealthAtlas;
				m_sprReward[ nMaxReward ].spriteName = DnGameAttribute.GetWealthTypeIconName( WealthType.Gold );
				m_sprReward[ nMaxReward ].transform.localScale = ICON_LOCAL_SCALE;
				m_lblReward[ nMaxReward ].enabled = true;
				// Shown with group separators, so 12345 becomes "12,345".
				m_lblReward[ nMaxReward ].text = string.Format( "{0:#,##0}", kResource._Gold );
				++nMaxReward;
			}
			if ( nMaxCategory > nMaxReward && 0 < kResource._Cash )	// 캐쉬
			{
				m_sprReward[ nMaxReward ].enabled = true;
				m_sprReward[ nMaxReward ].atlas = m_kWealthAtlas;
				m_sprReward[ nMaxReward ].spriteName = DnGameAttribute.GetWealthTypeIconName( WealthType.Cash );
				m_sprReward[ nMaxReward ].transform.localScale = ICON_LOCAL_SCALE;
				m_lblReward[ nMaxReward ].enabled = true;
				m_lblReward[ nMaxReward ].text = string.Format( "{0:#,##0}", kResource._Cash );
				++nMaxReward;
			}
			// The item uses up a slot only when its table row exists; otherwise the next category
			// can take that slot.
			if ( nMaxCategory > nMaxReward && 0 < kResource._ItemID )		// 아이템
			{
				THitem data = Singleton<DnTableMng>.Instance.GetItem<THitem>( kResource._ItemID );
				if ( data != null )
				{
					m_sprReward[ nMaxReward ].enabled = true;
					m_sprReward[ nMaxReward ].atlas = m_kItemAtlas;
					m_sprReward[ nMaxReward ].spriteName = data._IconName;
					m_sprReward[ nMaxReward ].transform.localScale = ICON_LOCAL_SCALE;
					m_lblReward[ nMaxReward ].enabled = true;
					m_lblReward[ nMaxReward ].text = Singleton< UIStringMng >.Instance.GetString( data._Name );
					// Both grade sprites are moved onto the item's slot, so they frame whichever
					// index the item landed on.
					m_sprRewardItemGrade.transform.localPosition = m_sprReward[ nMaxReward ].transform.localPosition;
					m_sprRewardItemGrade.enabled = true;
					m_sprRewardItemGrade.spriteName = DnGameAttribute.GetItemGradeColorSprite( (DnItem.ItemGrade)data._ItemGrade );
					m_sprRewardItemGradeBG.transform.localPosition = m_sprReward[ nMaxReward ].transform.localPosition;
					m_sprRewardItemGradeBG.enabled = true;
					m_sprRewardItemGradeBG.spriteName = DnGameAttribute.GetItemGradeBGColorSprite( (DnItem.ItemGrade)data._ItemGrade );
					++ nMaxReward;
				}
			}
			if ( nMaxCategory > nMaxReward && 0 < kResource._TreasureClassID )		// 상자
			{
				m_sprReward[ nMaxReward ].enabled = true;
				m_sprReward[ nMaxReward ].atlas = m_kWealthAtlas;
				m_sprReward[ nMaxReward ].spriteName = "Monster_Rare_Icon";
				m_sprReward[ nMaxReward ].transform.localScale = ICON_LOCAL_SCALE;
				string strString = string.Empty;
				THtreasureclass kTC = Singleton<DnTableMng>.Instance.GetItem<THtreasureclass>( kResource._TreasureClassID );
				// A treasure class that drops more than once appends " X n" to the treasure name.
				if ( kTC != null && 1 < kTC._DropLoopCount )
				{
					strString = string.Format( "{0} X {1}", Singleton< UIStringMng >.Instance.GetString( kResource._TreasureName ), kTC._DropLoopCount );
				}
				else
				{
					strString = Singleton< UIStringMng >.Instance.GetString( kResource._TreasureName );
				}

				m_lblReward[ nMaxReward ].enabled = true;
				m_lblReward[ nMaxReward ].text = strString;
				++nMaxReward;
			}
			// No slot-limit check here: the limit of 2 above guarantees that slot 2 is still free
			// whenever a dungeon is set.
			if ( 0 < kResource._DungeonID )		// 레이드 던전
			{
				m_sprReward[ nMaxReward ].enabled = true;
				m_sprReward[ nMaxReward ].atlas = m_kRaidAtlas;
				m_sprReward[ nMaxReward ].spriteName = "Worldmap_Raid";
				m_sprReward[ nMaxReward ].transform.localScale = RAID_ICON_LOCAL_SCALE;
				string strString = string.Empty;
				THdungeonset kDS = Singleton<DnTableMng>.Instance.GetItem<THdungeonset>( kResource._DungeonID );
				if ( kDS != null )
				{
					THtheme kCC = Singleton<DnTableMng>.Instance.GetItem<THtheme>( kDS._Theme );
					if ( kCC != null )
					{
						// String 7791 is used as a format string, with the theme name as {0} and
						// the dungeon name as {1}. The label stays empty if either lookup fails.
						string strFormat = Singleton<UIStringMng>.Instance.GetString( 7791 );
						strString = string.Format( strFormat, Singleton<UIStringMng>.Instance.GetString( kCC._Name ), Singleton<UIStringMng>.Instance.GetString( kDS._Name ) );
					}
				}

				m_lblReward[ nMaxReward ].enabled = true;
				m_lblReward[ nMaxReward ].text = strString;
				m_raidEffect.SetActiveRecursively( true );
				m_raidEffect.transform.localPosition = m_sprReward[ nMaxReward ].transform.localPosition;
				++nMaxReward;
			}
			// After the reward has been claimed, the button is hidden and "completed" is shown.
			// Otherwise the button is enabled once the count reaches _Mastery.
			if ( bGetReward )		// 이미 받은 보상
			{
				SundriesFunc.SetActivate( m_btnReward.gameObject, false );
				m_lblRewardCompleted.enabled = true;
			}
			else
			{
				SundriesFunc.SetActivate( m_btnReward.gameObject, true );
				m_btnReward.enabled = kResource._Mastery <= nCount;
				m_lblRewardCompleted.enabled = false;
			}
		}
		if ( 0 < nMaxReward )
		{
			// Shifts the block by 26 units for each slot fewer than three: one slot gives baseline
			// - 52, three slots give the baseline. With no slots the root is not moved.
			float fY = m_fRewardRootY - (26*(3-nMaxReward));
			Vector3 v = m_goRewardRoot.transform.localPosition;
			m_goRewardRoot.transform.localPosition = new Vector3( v.x, fY, v.z );
		}
		// Hides every slot past the last one filled, including any left over from a previous
		// entry.
		for ( int i=nMaxReward; i<MAX_REWARD; ++i )
		{
			m_sprReward[ i ].enabled = false;
			m_lblReward[ i ].enabled = false;
		}

		// The arrow is shown only when the description is taller than its panel and can scroll
		// vertically.
		m_sprArrow.enabled = m_kExplainDraggablePanel.shouldMoveVertically;

		// A refresh calls Show without Close, so the old stars are removed before new ones are added.
		DestroyStarList();

		if ( kMonsterCollection == null )
		{
			m_StarParent.SetActive(false);
		}
		else
		{
			m_StarParent.SetActive(true);
			// One monsterbook row exists per level of this monster, so the row count is the star
			// count.
			List< ITableHeader > StarList = Singleton<DnTableMng>.Instance.Value2ItemList< int >( "monsterbook", "_MonsterID", kMonsterCollection.RESOURCE._MonsterID );
			// The template is activated so its clones come out active, then deactivated again
			// after the loop.
			m_Star.SetActive(true);
			int nStarCount = StarList.Count;
			bool bIsEven = nStarCount % 2 == 0;

			for( int n = 0; n < nStarCount; n++)
			{
				GameObject Star = NGUITools.AddChild(m_StarParent, m_Star);
				Transform StarTransform = Star.transform;
				// Centres the stars around x = 0, 70 units apart. Three stars give -70, 0, 70.
				// Four stars use n - 2 plus 11, giving -129, -59, 11, 81.
				int nCenterPos = n - nStarCount / 2;

				Vector3 vStarPos = StarTransform.localPosition;
				vStarPos.x = bIsEven ? 70 * nCenterPos + 11 : 70 * nCenterPos;
				StarTransform.localPosition = vStarPos;
				StarTransform.localScale = new Vector3(70, 64, 1);

				UISprite bg = Star.GetComponent<UISprite>();
				// Stars below the current level are filled; the current level's star is filled
				// only in MASTER state. At level 3 not mastered, stars 0 and 1 are filled; once
				// mastered, all three are.
				bg.spriteName = kMonsterCollection.RESOURCE._Level - 1 >= n + 1 ||
					( kMonsterCollection.RESOURCE._Level == n + 1 && kMonsterCollection.GetCollectionState() == CollectionTask.eCOLLECTION_STATE.MASTER ) ? "Monster_LevelStar_02" : "Monster_LevelStar_01";

				m_StarList.Add(bg);
			}

			m_Star.SetActive(false);
		}

		// Same row query as for the stars, used here to build one buff row per level.
		List<ITableHeader> MonsterBookRewardBuff = Singleton<DnTableMng>.Instance.Value2ItemList<int>("monsterbook", "_MonsterID", kResource._MonsterID);
		if(MonsterBookRewardBuff != null)
		{
            // Removes rows left by an earlier Show, since a refresh calls Show without Close.
            if (m_MonCollRewardItemList.Count != 0)
            {
                DestroyMonCollRewardItemList();
            }

			for(int n = 0; n < MonsterBookRewardBuff.Count; n++)
			{
                StringBuilder builder = new StringBuilder();
				THmonsterbook monsterbook = MonsterBookRewardBuff[n] as THmonsterbook;
				// Rows without a state result create no buff row. Disp still receives the full row
				// count and the 1-based row number.
				if(monsterbook._StateResultID > 0)
				{
					THstateresult state = Singleton<DnTableMng>.Instance.Value2Item<int>("stateresult", "_StateResultID", monsterbook._StateResultID) as THstateresult;
					if(state != null)
					{
						DnStateEffect.Property prop = DnStateEffect.CreateProperty(state);
                        MonsterCollectionRewardBuffItem component = NGUITools.AddChild(m_MonsterRewardBuff, m_MonsterRewardBuffItem).GetComponent<MonsterCollectionRewardBuffItem>();
						if(kMonsterCollection != null)
						{
                            // The highlight flag marks one row. After the reward is claimed it is
                            // the last row; before that it is row level - 2, so at level 3 the row
                            // with n == 1 is highlighted. With no collection record no row is
                            // highlighted.
                            if (bGetReward)
                            {
                                if (n == MonsterBookRewardBuff.Count - 1)
                                {
                                    component.Disp(MonsterBookRewardBuff.Count, n + 1, prop.MakeDesc(true), true);
                                }
                                else
                                {
                                    component.Disp(MonsterBookRewardBuff.Count, n + 1, prop.MakeDesc(true), false);
                                }
                            }
                            else
                            {
                                component.Disp(MonsterBookRewardBuff.Count, n + 1, prop.MakeDesc(true), n == (kMonsterCollection.RESOURCE._Level - 2));
                            }
						}
						else
						{
							component.Disp(MonsterBookRewardBuff.Count, n + 1, prop.MakeDesc(true), false);
						}
						m_MonCollRewardItemList.Add(component);
					}
				}
			}
			// Spreads the rows 20 units apart, going downward and centred on y = 0. Three rows
			// give 20, 0, -20; two rows give 10, -10. A single row keeps the prefab's position.
			// nCount is reused here after the mastery label has already been set.
			if(m_MonCollRewardItemList.Count > 1)
			{
				nCount = m_MonCollRewardItemList.Count;
				bool bIsEven = nCount % 2 == 0;

				for( int n = 0; n < m_MonCollRewardItemList.Count; n++)
				{
					Transform RewardBuff = m_MonCollRewardItemList[n].transform;
					int nCenterPos = n - nCount / 2;

					Vector3 vRewardBuff = RewardBuff.localPosition;
					vRewardBuff.y = bIsEven ? -20 * nCenterPos + -10 : -20 * nCenterPos;
					RewardBuff.localPosition = vRewardBuff;
				}
			}
		}
    }

    public void PlayEffect()
    {
        // Creates a new effect copy, makes it a child of this UI and places it at Panel_Back's
        // local position, one unit lower on z.
        GameObject goEffect = SundriesFunc.Instantiate(mgoEffect);
        if (null == goEffect)
            return;

        UIPanel goBackPanel = SundriesFunc.GetComponentInChildren<UIPanel>(this.gameObject, "Panel_Back");
        if (null == goBackPanel)
            return;

        goEffect.transform.parent = this.transform;
        goEffect.transform.localPosition = new Vector3(goBackPanel.transform.localPosition.x, goBackPanel.transform.localPosition.y, goBackPanel.transform.localPosition.z - 1);
    }

	void OnClickReward()
	{
		// Requires a shown entry and the collection task's approval before sending anything.
		if ( null == m_kResource )
			return;
		if ( false == Task<CollectionTask>.Instance.CanMonsterCollectionReward(m_kResource._MonsterID) )
			return;
		// One free inventory slot is needed for an item and one for a treasure; gold and cash need
		// none. With both, at least 2 free slots are required, otherwise message 4158 is shown and
		// nothing is sent.
		short nCount = 0;
		if ( 0 < m_kResource._ItemID )
			++nCount;
		if ( 0 < m_kResource._TreasureClassID )
			++nCount;
		if ( nCount > Task<PlayerTask>.Instance.Inventory.RemainInventoryCount )
		{
			MessageBoxUI.Show( string.Empty, Singleton<UIStringMng>.Instance.GetString( 4158 ) );
			return;
		}
		DnReqCollectionMonsterReward kReq = new DnReqCollectionMonsterReward();
		kReq.m_nMonsterID = m_kResource._MonsterID;
		// The request identifies both the monster and the monsterbook row through its TableID.
		kReq.m_nCollectionID = m_kResource.TableID;

		Singleton<PmNetworkManager>.Instance.SendWebPacketCollection( DnProtocol.eSubCommand_Collection.MONSTER_REWARD, kReq );
	}

	void RefreshMonsterCollection()
	{
		// Re-runs Show on the stored entry with bMakeMonster false, so the existing model is kept.
		Show( m_kResource, false );
	}

	/// <summary>
	/// Builds the description, then follows the tables: monsterparty rows containing the monster,
	/// then dungeonmonster rows using any of those parties as a fixed or random party, then
	/// randomdungeon rows whose _MonsterInfo is one of those rows, then dungeonset rows using such
	/// a random dungeon. A missing table or an empty step returns just the description line.
	/// </summary>
	string GetExplain( int nExplainStringID, int nMonsterID )
	{
		// Reset first so an entry without matching dungeons cannot keep the previous entry's
		// target.
		m_nGotoDungeonID = 0;

		StringBuilder stringBuilder = new StringBuilder(); 
		stringBuilder.AppendLine( Singleton<UIStringMng>.Instance.GetString( nExplainStringID ) );
		EtTable parties = Singleton<DnTableMng>.Instance.GetTable("monsterparty");
		if (parties == null)
			return stringBuilder.ToString();
		List<int> listPartyIDs = new List<int>();
		THmonsterparty itemParty = null;
		for( int index=0,count=parties.GetItemCount();index<count;++index)
		{
			itemParty = parties.Index2Item<THmonsterparty>(index);
			if(nMonsterID == itemParty._MonID1 || 
				nMonsterID == itemParty._MonID2 ||
				nMonsterID == itemParty._MonID3 ||
				nMonsterID == itemParty._MonID4 || 
				nMonsterID == itemParty._MonID5)
			{
				listPartyIDs.Add(itemParty.TableID);
			}
		}
		if (listPartyIDs.Count == 0)
			return stringBuilder.ToString();
		EtTable dungeonMonsters = Singleton<DnTableMng>.Instance.GetTable("dungeonmonster");
		if (dungeonMonsters == null)
			return stringBuilder.ToString();
		// The hash set stores each matching dungeonmonster ID once, even when several parties
		// match the same row.
		HashSet<int> hideRndDungeonIDs = new HashSet<int>();
		THdungeonmonster itemMonster = null;
		for (int index = 0, count = dungeonMonsters.GetItemCount(); index < count; ++index)
		{
			itemMonster = dungeonMonsters.Index2Item<THdungeonmonster>(index);
			for (int nPartyIndex = 0, nPartyIDCount = listPartyIDs.Count; nPartyIndex < nPartyIDCount; ++nPartyIndex)
			{
				int nPartyID = listPartyIDs[nPartyIndex];
				if (nPartyID == itemMonster._FixedMonPartyType1 ||
					nPartyID == itemMonster._FixedMonPartyType2 ||
					nPartyID == itemMonster._FixedMonPartyType3 ||
					nPartyID == itemMonster._FixedMonPartyType4 ||
					nPartyID == itemMonster._FixedMonPartyType5 ||
					nPartyID == itemMonster._MonPartyType1 ||
					nPartyID == itemMonster._MonPartyType2 ||
					nPartyID == itemMonster._MonPartyType3 ||
					nPartyID == itemMonster._MonPartyType4 ||
					nPartyID == itemMonster._MonPartyType5)
				{
					hideRndDungeonIDs.Add(itemMonster.TableID);
					// One matching party is enough for a row, so the remaining party IDs are not
					// checked.
					break;
				}
			}
		}
		if( hideRndDungeonIDs.Count == 0)
			return stringBuilder.ToString();
		EtTable rndelems = Singleton<DnTableMng>.Instance.GetTable("randomdungeon");
		if (rndelems == null)
			return stringBuilder.ToString();
		HashSet<int> dungeonIDs = new HashSet<int>();
		THrandomdungeon itemRnd = null;
		for (int rndindex = 0, rndlemscnt = rndelems.GetItemCount(); rndindex < rndlemscnt; ++rndindex)
		{
			itemRnd = rndelems.Index2Item<THrandomdungeon>(rndindex);
			if(hideRndDungeonIDs.Contains(itemRnd._MonsterInfo))
			{
				dungeonIDs.Add(itemRnd.TableID);
			}
		}
		if( dungeonIDs.Count == 0)
			return stringBuilder.ToString();

		EtTable dungeonsets = Singleton<DnTableMng>.Instance.GetTable("dungeonset");
		if (dungeonsets == null)
			return stringBuilder.ToString();

		bool bHasGetText = false;
		Color textColor = new Color(131.0f/255.0f,145.0f/255.0f,142.0f/255.0f);
		THdungeonset dungeon = null;
		for (int index = 0, dungeonCount = dungeonsets.GetItemCount(); index < dungeonCount; ++index)
		{
			dungeon = dungeonsets.Index2Item<THdungeonset>(index);
			if(dungeonIDs.Contains(dungeon._RandomDungeonTableID))
			{
				// The header line from string 8786 is added once, just before the first matching
				// dungeon.
				if(!bHasGetText)
				{
					int nText = 8786;

					stringBuilder.AppendFormat("\n{0}\n", Singleton<UIStringMng>.Instance.GetString(nText));
					bHasGetText = true;
				}

				if (Task<DungeonTask>.Instance.CanEnterStage(dungeon.TableID))
                {
					stringBuilder.AppendLine(Singleton<UIStringMng>.Instance.GetString(dungeon._Name));
                    // Enterable dungeons are listed plainly, and the target becomes the largest
                    // enterable ID: enterable 1001 and 1005 give 1005. Dungeons that cannot be
                    // entered are wrapped in NGUI colour markup in the grey defined above.
                    m_nGotoDungeonID = Math.Max(m_nGotoDungeonID, dungeon.TableID);
                }
                else
                    stringBuilder.AppendLine(string.Format("[{0}]{1}[-]", NGUITools.EncodeColor(textColor), Singleton<UIStringMng>.Instance.GetString(dungeon._Name)));
			}
		}
		return stringBuilder.ToString(); 
	}

    void OnHelp()
    {
        // Returns without action when the operator task does not exist; otherwise opens the help
        // keyed "CollectionInfo".
        if (Task<OperatorTask>.Instance == null)
            return;
        Task<OperatorTask>.Instance.OnUIHelp("CollectionInfo");
    }

	void OnClickDungeon()
	{ 
		// A target of 0 means GetExplain found no enterable dungeon, so the click does nothing.
		if(m_nGotoDungeonID == 0)
			return;

		THdungeonset data = Singleton<DnTableMng>.Instance.GetItem< THdungeonset >( m_nGotoDungeonID );
		if ( data == null )
			return;
		
        // Checked before ResetUI, so the current UI is left untouched when the stage info UI
        // cannot be obtained.
        if (EnterDungeonStageInfoUIRE.Instance == null)
            return;
		Singleton<UIMng>.Instance.ResetUI();
		MonoSingleton<UIManager>.instance.OpenUI( UIList.EnterDungeonStageInfoUIRE );
		// Init runs after OpenUI, on the instance that OpenUI has just shown.
		EnterDungeonStageInfoUIRE.Instance.Init( m_nGotoDungeonID );
	}

	void DestroyStarList()
	{
		// Destroys each star's object, then clears the list so those references are never used
		// again.
		for( int nStar = 0; nStar < m_StarList.Count; nStar++)
		{
			Destroy(m_StarList[nStar].gameObject);
		}
		m_StarList.Clear();
	}

	void DestroyMonCollRewardItemList()
	{
        // Same pattern as DestroyStarList, applied to the buff rows.
        for (int nStar = 0; nStar < m_MonCollRewardItemList.Count; nStar++)
		{
			Destroy(m_MonCollRewardItemList[nStar].gameObject);
		}
		m_MonCollRewardItemList.Clear();
	}

    /// <summary>
    /// Effect prefab loaded in Awake and copied by PlayEffect.
    /// </summary>
    private GameObject mgoEffect;
}
