/*
 * Fills one NGUI monster-book card from a THmonsterbook record and the player's progress from
 * CollectionTask, and opens the detail UI when the card is clicked. Awake caches child widgets by
 * name, so SetMonsterCollection must run after it. SetMonsterCollection stores the record that
 * OnClickCollection later passes on. It then sets the border, mastery bar, icon alpha, reward
 * widgets, stat bonus slots and level star row.
 */
using UnityEngine;
using System.Collections.Generic;

//몬스터 DB UI에 사용. 몬스터 도감 정보를 UI에 뿌림.

public class MonsterCollection : MonoBehaviour
{
	/// <summary>
	/// Matches the four entries in both name arrays and the children EffectLabel01–04 and
	/// EffectIcon01–04. The "0{0}" format only yields those names while this stays below 10.
	/// </summary>
	private const int	STATE_EFFECT_COUNT = 4;

	private THmonsterbook m_kResource;
	
	private UISprite	m_sprIcon;
	private UISprite	m_sprBorder;
	private UISlider	m_slMastery;
	private Component	m_goReward;
	private Component	m_goEffect;
	/// <summary>
	/// Parallel with m_strBuffIconName: index i pairs a stateresult state name with its icon and
	/// fixes the display order.
	/// </summary>
	private string[]	m_strBuffName = { "atk", "def", "hp_max", "Cri" };
	private string[]	m_strBuffIconName = { "Power_Icon", "Defence_Icon", "Hp_Icon", "Critical_Icon" };
	private UILabel[]   m_kEffectLabels;
	private UISprite[]  m_kEffectSprites;	

	// 개체 별
	GameObject m_StarParent;
	GameObject m_Star;
	List<UISprite> m_StarList;

	void Awake()
	{	
		m_sprIcon   	   = SundriesFunc.GetComponentInChildren<UISprite>	(gameObject, "MonsterIcon", false);
		m_sprBorder 	   = SundriesFunc.GetComponentInChildren<UISprite>	(gameObject, "MonsterIconBorder", false);
		m_slMastery 	   = SundriesFunc.GetComponentInChildren<UISlider>	(gameObject, "MasteryBar", false);
		m_goReward  	   = SundriesFunc.GetComponentInChildren<Component>	(gameObject, "Reward", false);
		m_goEffect  	   = SundriesFunc.GetComponentInChildren<Component>	(gameObject, "BoxEffect", false);
		m_kEffectLabels    = new UILabel[STATE_EFFECT_COUNT];
		m_kEffectSprites   = new UISprite[STATE_EFFECT_COUNT];
		
		for (int i = 0; i < STATE_EFFECT_COUNT; ++i)
		{
			m_kEffectLabels [i] = SundriesFunc.GetComponentInChildren<UILabel>  ( gameObject, string.Format("EffectLabel0{0}", ( i + 1 ) ), false );
			m_kEffectSprites[i] = SundriesFunc.GetComponentInChildren<UISprite> ( gameObject, string.Format("EffectIcon0{0}" , ( i + 1 ) ), false );
		}

		// 개체별
		m_StarList = new List<UISprite>();
		m_StarParent = SundriesFunc.FindChildObject(gameObject, "Stars");
		// Template star under Stars; it is cloned once per star and kept inactive between calls.
		m_Star = SundriesFunc.FindChildObject(m_StarParent, "Star");
	}

	void OnClickCollection()
	{
		// A click before any successful SetMonsterCollection does nothing.
		if ( m_kResource == null )
			return;
		
		MonsterCollectionInfoUI.Instance.Open ( m_kResource );
	}

	public void SetMonsterCollection ( THmonsterbook kResource )
	{
		// A null record leaves the previous display and stored record untouched.
		if ( kResource == null )
			return;

		m_kResource = kResource;
		// These defaults stand when the player has no collection entry, so the card shows as
		// unregistered.
		CollectionTask.eCOLLECTION_STATE eState 			= CollectionTask.eCOLLECTION_STATE.NONE;
		float  										fMastery 		= 0.0f;
		bool   										bMasteryReward 	= false;
		
			
		CollectionTask.MonsterCollection kCollections = Task<CollectionTask>.Instance.GetMonsterCollections ( m_kResource._MonsterID );

		if ( kCollections != null )
		{
			eState          = kCollections.GetCollectionState ();	
			fMastery		= kCollections.GetMasteryValue ();
			bMasteryReward	= kCollections.m_bGetReward;
		}
				
		//미등록이라면 `도감에 추가된 상태가 아님으로 프로그레스바는 비활성화 된다. 도감 보상 스타도 비활성화 되어 있음
		bool bActivateReward = false;
		
		switch ( eState )
		{
		case CollectionTask.eCOLLECTION_STATE.NONE:
			{			
				//프로그래스바 비활성화
				NGUITools.SetActive ( m_slMastery.gameObject, false );
				
				//보통
				m_sprBorder.spriteName = "Card_Border_0000";
			}
			break;
		case CollectionTask.eCOLLECTION_STATE.NEW:
		case CollectionTask.eCOLLECTION_STATE.COLLECTING:
			{				
				NGUITools.SetActive	( m_slMastery.gameObject, true );
				
				//숙련도 표기
				m_slMastery.sliderValue = fMastery;
				
				//도감의 보더
				m_sprBorder.spriteName = kResource._SmallBorder;
			}
			break;
		case CollectionTask.eCOLLECTION_STATE.MASTER:
			{				
				//프로그래스바 비활성화
				NGUITools.SetActive ( m_slMastery.gameObject, false );
				
				//도감의 보더
				m_sprBorder.spriteName = kResource._SmallBorder;
				
				//몬스터의 도감에 마스터 보상이 존재
				bActivateReward = bMasteryReward && 0 < kResource._StateResultID;				
				
			}
			break;
		}
		
		float fColorValue = 0.3f;
		if ( kCollections != null )
		{
			// 레벨 1이하이고 마스터가 아니면 숙련도(최소 0.3), 아니라면 1
			fColorValue = ( kCollections.RESOURCE._Level <= 1 ) && ( kCollections.GetCollectionState(  ) != CollectionTask.eCOLLECTION_STATE.MASTER ) ? Mathf.Max( 0.3f, fMastery ) : 1.0f;
		}
		m_sprIcon.color = new Color ( 1.0f, 1.0f, 1.0f, fColorValue );
		//몬스터의 아이콘 resource setting	
		m_sprIcon.spriteName = m_kResource._Image;		
		
		//도감에 보상이 존재하는 상태이며 도감이 마스터된 경우와 보상을 획득하지 않았을때
		bool bRewardShow = CollectionTask.HasReward( m_kResource ) && eState == CollectionTask.eCOLLECTION_STATE.MASTER && ( !bMasteryReward );
		
		// Every widget under Reward is switched together with one flag.
		List<UIWidget> kRewards =  SundriesFunc.GetComponentsInChildren<UIWidget>(m_goReward.gameObject, null, false );
		if( 0 < kRewards.Count )
		{
			kRewards.ForEach( delegate( UIWidget kWidget ) {
				kWidget.enabled = bRewardShow;		
			});
		}
		
		//마스터 보상 여부에 의한 머지 파츠의 번쩍임 flag
		SetEffectEnable ( bActivateReward );


		//해당 몬스터가 지니고 있는 도감 효과를 순서대로 표시
		Dictionary< string, int > kStateContainer = new Dictionary< string, int >( );
		if ( 0 < kResource._StateResultID )
		{
			// Values are summed per state name, so two atk rows of 5 and 3 show "+8". value1 is
			// truncated to int, and names outside the four buff names are summed but never shown.
			List<ITableHeader> listStateResult = Singleton<DnTableMng>.Instance.Value2ItemList<int>("stateresult", "_StateResultID", kResource._StateResultID, false, false );
			if(listStateResult != null && 0 < listStateResult.Count)
			{
				foreach (THstateresult kItem in listStateResult) {
				
					DnStateEffect.Property stateEffect = DnStateEffect.CreateProperty(kItem, 0, 0);
					if(kStateContainer.ContainsKey(stateEffect.state) == false)
					{
						kStateContainer.Add(stateEffect.state, 0);
					}
					
					kStateContainer[ stateEffect.state ] += (int)stateEffect.valueInfo.value1;
				}
			}
		}
		
		int nEffectIndex = 0;
		for ( int i = 0; i < STATE_EFFECT_COUNT; ++i )
		{
			int nStateValue = 0;
			if( false == kStateContainer.TryGetValue( m_strBuffName[i], out nStateValue ) )
			{
				continue;
			}
			
			// Bonuses are packed into the first free slots in atk, def, hp_max, Cri order, so a
			// missing stat leaves no gap. Used slots are enabled here, unused ones disabled below.
			m_kEffectSprites[nEffectIndex].spriteName	= m_strBuffIconName[ i ];
			m_kEffectLabels [nEffectIndex].text			= string.Format ( "+{0}", nStateValue );
			m_kEffectSprites[nEffectIndex].enabled		= true;
			m_kEffectLabels [nEffectIndex].enabled		= true;
			
			++nEffectIndex;
		}
		
		//사용하지 않는 이펙트 off
		for ( int i = nEffectIndex; i < STATE_EFFECT_COUNT; ++i )
		{
			m_kEffectSprites[i].enabled = false;
			m_kEffectLabels[i].enabled = false;
		}
		
		// 개체 MAX 별
		foreach (UISprite kOldStar in m_StarList)
		{
			// Skips entries whose objects Unity already reports as destroyed.
			if (kOldStar != null)
				Destroy(kOldStar.gameObject);
		}
		m_StarList.Clear();
		if(kCollections == null)
		{
			// With no collection entry the star row is hidden and no stars are created.
			m_StarParent.SetActive(false);
		} else {
			m_StarParent.SetActive(true);
			// One star is drawn per monsterbook row sharing this monster's ID.
			List<ITableHeader> listCurMonsterData = Singleton<DnTableMng>.Instance.Value2ItemList<int>("monsterbook", "_MonsterID", kCollections.RESOURCE._MonsterID, false, false);
			if(kCollections.RESOURCE._MonsterID == 95)
			{
				Debug.Log(kCollections.RESOURCE._MonsterID);
			}
			// The template is activated so clones start active, then deactivated again after the
			// loop.
			m_Star.SetActive(true);
			int nStarCount = listCurMonsterData.Count;
			// The flag is true when the star count is odd.
			bool bIsEvenNumber = (nStarCount % 2) == 0 ? false : true;
			for(int i = 0; i < nStarCount; i++)
			{
				// New stars are added on every call; earlier ones are removed above before the
				// row is rebuilt.
				GameObject newStar = NGUITools.AddChild(m_StarParent, m_Star);
				Transform newTransform = newStar.transform;
				int nStarPosIdx = i - (nStarCount / 2);

				Vector3 vec3NewLocalPos = newTransform.localPosition;
				// Stars sit 20 units apart centred on x = 0. For example, 3 stars give -20, 0, 20,
				// and 4 stars give -30, -10, 10, 30.
				vec3NewLocalPos.x = bIsEvenNumber == true ? 20 * nStarPosIdx : 20 * nStarPosIdx + 10;
				newTransform.localPosition = vec3NewLocalPos;
				newTransform.localScale = new Vector3(20, 18, 1);
				UISprite newSprite = newStar.GetComponent<UISprite>();
				// Star i+1 is filled when it is below the current level, or equal to it and the
				// entry is mastered. At level 3, collecting fills 2 stars and mastered fills 3.
				if(kCollections.RESOURCE._Level - 1 >= (i+1) || (kCollections.RESOURCE._Level == (i+1) && kCollections.GetCollectionState() == CollectionTask.eCOLLECTION_STATE.MASTER))
				{
					newSprite.spriteName = "Monster_LevelStar_02";
				} else {
					newSprite.spriteName = "Monster_LevelStar_01";
				}
				m_StarList.Add(newSprite);
			}
			m_Star.SetActive(false);
		}
	}
	
	public void SetEffectEnable ( bool bActive )
	{		
		// Without includeInactive, only Behaviours on active objects under BoxEffect are toggled.
		Behaviour[] components = m_goEffect.GetComponentsInChildren<Behaviour>();
		foreach (Behaviour det in components) {
			det.enabled = bActive;
		}
	}
}
