using UnityEngine;

/// <summary>
/// The information of one stage on the renewed screens: its name, the power it asks for and the
/// player's, its text, the keys it takes, and the rewards of its clear ranks (an elite stage shows
/// its elite reward instead). The arrows step to the theme's neighbouring stages that can be
/// entered; the next button goes on to the party screen, whose closing shows this screen again
/// (PrevOpen). Its simulation button sweeps a stage cleared with every star, and its record button
/// opens the stage's challenge record (ChallengeRecordUI). Init also makes the stage the one chosen
/// in DungeonTask. The Instance getter loads the screen through UIManager on first access.
/// </summary>
public class EnterDungeonStageInfoUIRE : GeneralUI
{
	// Whether a class suits the stage; the party screen marks each character with it.
	public enum eCLASSTYPE_RECOMMAND
	{
		NONE			= 0,
		RECOMMAND		= 1,
		NOT_RECOMMAND	= 2,
	}

	static EnterDungeonStageInfoUIRE m_Instance = null;

	public static string _MY_NAME = "EnterDungeonStageInfoUIRE";

	public static bool _IS_INSTANCED { get { return m_Instance != null; } }

	public static EnterDungeonStageInfoUIRE Instance
	{
		get
		{
			if( m_Instance == null && MonoSingleton<UIManager>.instance.Load( _MY_NAME ) )
				m_Instance = MonoSingleton<UIManager>.instance.GetUIComponent<EnterDungeonStageInfoUIRE>( UIList.EnterDungeonStageInfoUIRE );
			return m_Instance;
		}
	}

	public UILabel lblStageTitle;
	public UILabel lblEncourageLevel;
	public UILabel lblMyLevel;
	public UILabel lblDescription;
	public UILabel lblKeyCount;
	public GameObject btnPrevStage;
	public GameObject btnNextStage;
	public MissionRewardItemInStageInfoUI[] mRewardItemArray = new MissionRewardItemInStageInfoUI[0];
	public GameObject missionEliteBox;
	public UILabel missionEliteRewardTitle;
	public UILabel missionEliteRewardText;
	// The simulation (sweep): the stage cleared at once, with the clears of the day it has left.
	public UIImageButton btnSimulation;
	public UILabel lblSimulationCount;
	// The stage's record: the rewards of its clear ranks and what it drops.
	public ChallengeRecordUI challengeRecord;

	THdungeonset mDungeonsetItem;

	protected override void Awake()
	{
		m_Instance = this;
		base.Awake();
	}

	void OnDestroy()
	{
		if( m_Instance == this )
			m_Instance = null;
	}

	/// <summary>
	/// Shows the stage nStageTableID.
	/// </summary>
	public void Init( int nStageTableID )
	{
		THdungeonset item = Singleton<DnTableMng>.Instance.GetItem<THdungeonset>( nStageTableID, false );
		if( item == null )
			return;

		SetStage( item );
		RefreshDisp();
	}

	/// <summary>
	/// Shows the stage shown last again; with none shown yet there is nothing to show.
	/// </summary>
	public void PrevOpen()
	{
		if( mDungeonsetItem == null )
			return;

		if( !isActive )
			MonoSingleton<UIManager>.instance.OpenUI( UIList.EnterDungeonStageInfoUIRE );
		SetStage( mDungeonsetItem );
		RefreshDisp();
	}

	void SetStage( THdungeonset item )
	{
		mDungeonsetItem = item;
		Task<DungeonTask>.Instance.DungeonTableID = item.TableID;
	}

	void RefreshDisp()
	{
		UIStringMng kString = Singleton<UIStringMng>.Instance;
		DungeonClearInfo kClearInfo = Task<DungeonTask>.Instance.GetDungeonClearInfo( mDungeonsetItem.TableID );

		if( lblStageTitle != null )
			lblStageTitle.text = kString.GetString( mDungeonsetItem._Name );
		if( lblEncourageLevel != null )
			lblEncourageLevel.text = string.Format( "{0}:{1}", kString.GetString( 11415 ), mDungeonsetItem._Power );
		if( lblMyLevel != null )
			lblMyLevel.text = string.Format( "{0}:{1}", kString.GetString( 11416 ), DnActor.s_LocalActor != null ? DnActor.s_LocalActor.BattlePoint : 0 );
		if( lblDescription != null )
			lblDescription.text = kString.GetString( mDungeonsetItem._Description );
		if( lblKeyCount != null )
			lblKeyCount.text = mDungeonsetItem._KeyCount.ToString();

		bool bElite = Task<DungeonTask>.Instance.IsEliteDungeon( mDungeonsetItem._Theme );
		if( missionEliteBox != null )
			missionEliteBox.SetActive( bElite );
		if( bElite )
		{
			if( missionEliteRewardTitle != null )
				missionEliteRewardTitle.text = kString.GetString( 11299 );
			if( missionEliteRewardText != null )
				missionEliteRewardText.text = kString.GetString( 11300 );
		}

		for( int i = 0; i < mRewardItemArray.Length; ++i )
		{
			if( mRewardItemArray[i] == null )
				continue;

			if( bElite )
			{
				mRewardItemArray[i].DipsOff();
				continue;
			}

			mRewardItemArray[i].gameObject.SetActive( true );
			// Reward i counts as achieved below the clear rank: rank 2 marks the first two.
			mRewardItemArray[i].Init( mDungeonsetItem.TableID, i + 1, kClearInfo != null && i < kClearInfo.m_nClearRank );
			mRewardItemArray[i].DIsp();
		}

		// A nest or a raid is not swept; a stage is, once it is cleared with every star.
		if( btnSimulation != null )
		{
			THdungeonset.DUNGEON_TYPE eType = (THdungeonset.DUNGEON_TYPE)mDungeonsetItem._DungeonType;
			btnSimulation.gameObject.SetActive( eType != THdungeonset.DUNGEON_TYPE.NEST && eType != THdungeonset.DUNGEON_TYPE.COMMUNITY );
			btnSimulation.enabled = CanSimulation();
		}
		if( lblSimulationCount != null )
			lblSimulationCount.text = string.Format( "{0}/{1}", Task<TimeCountTask>.Instance.GetCurrentCount( eTIME_COUNT.CLEAR_INSTANCE ), Task<TimeCountTask>.Instance.GetMaxCount( eTIME_COUNT.CLEAR_INSTANCE ) );

		if( btnPrevStage != null )
			btnPrevStage.SetActive( CanMoveStage( -1 ) );
		if( btnNextStage != null )
			btnNextStage.SetActive( CanMoveStage( 1 ) );
	}

	// Whether the stage nStep away (stage IDs of a theme run on by one) is of the theme and open.
	bool CanMoveStage( int nStep )
	{
		int nTarget = mDungeonsetItem.TableID + nStep;
		int nMin = Task<DungeonTask>.Instance.GetMinOrMaxStageIDInThemeID( mDungeonsetItem._Theme, true );
		int nMax = Task<DungeonTask>.Instance.GetMinOrMaxStageIDInThemeID( mDungeonsetItem._Theme, false );
		return nTarget >= nMin && nTarget <= nMax && Task<DungeonTask>.Instance.CanEnterStage( nTarget );
	}

	void MoveStage( int nStep )
	{
		if( mDungeonsetItem == null || !CanMoveStage( nStep ) )
			return;

		THdungeonset item = Singleton<DnTableMng>.Instance.GetItem<THdungeonset>( mDungeonsetItem.TableID + nStep, false );
		if( item == null )
			return;

		SetStage( item );
		RefreshDisp();
	}

	// The arrows' handlers.
	void OnPrevStage()
	{
		MoveStage( -1 );
	}

	void OnNextStage()
	{
		MoveStage( 1 );
	}

	/// <summary>
	/// The next button: the party screen for the stage.
	/// </summary>
	public void OnNextButton()
	{
		if( mDungeonsetItem == null )
			return;

		OnClose();
		if( EnterDungeonPartyUI.Instance )
			EnterDungeonPartyUI.Instance.Open( true, false );
	}

	void OnHelp()
	{
		Task<OperatorTask>.Instance.OnUIHelp( "DungeonInfo" );
	}

	bool CanSimulation()
	{
		DungeonClearInfo kClearInfo = Task<DungeonTask>.Instance.GetDungeonClearInfo( mDungeonsetItem.TableID );
		return kClearInfo != null && kClearInfo.m_nClearRank >= DungeonTask.MAX_CLEAR_RANK;
	}

	// The simulation button: one clear of the stage at once.
	void OnSimulation()
	{
		if( mDungeonsetItem == null || !CanSimulation() )
			return;

		Task<DungeonTask>.Instance.RequestDungeonImmediateClear( mDungeonsetItem.TableID, 1 );
	}

	// The record button: the stage's challenge record over the information.
	void OnChallengeRecord()
	{
		if( mDungeonsetItem == null || challengeRecord == null )
			return;

		challengeRecord.Open( true );
		challengeRecord.SetFloorInfo( mDungeonsetItem.TableID );
	}

	// Back from a screen over it (the sweep's result): the keys and clears left have changed.
	public override void StackOpen()
	{
		base.StackOpen();
		if( mDungeonsetItem != null )
			RefreshDisp();
	}
}
