/*
 * Shows one boss monster's HP as three stacked sliders, each covering a third of the HP ratio,
 * with the boss name in a grade colour. AttachActor resets the state and opens the gauge, after
 * which Update reads the actor's HP ratio each frame. SetHP starts a drain timer when the ratio
 * changes, and ProcessLayerGauge uses it to slide the shown value from the previous ratio to the
 * current one. The gauge hides itself when the actor dies.
 */
using Mecanim;
using System.Collections.Generic;
using UnityEngine;

public class HUD_BossMonsterGaugeUI : HUDUI
{
	//m_ListHPProgress은 하나의 수치를 3등분으로 나누어 표시한다..

	private enum eLayerGauge
	{
		Layer_0 = 0,
		Layer_1,
		Layer_2,
		Max
	}

	public static string _MY_NAME = "HUD_BossMonsterGaugeUI";
	private static HUD_BossMonsterGaugeUI m_Instance = null;
	private float m_fHPDelta = 0f;
	private float m_fOrigHPDelta = 0f;
	
	public UILabel m_MonsterName;
	public UISprite m_bossIcon;
	public List<UISlider> m_ListHPProgress = new List<UISlider>();

	/// <summary>
	/// Indexed by the monster grade cast to int; neighbouring grades share a colour.
	/// </summary>
	static Color32[] s_NameGradeColor = new Color32[]{
		new Color32(	217,	198,	156,	255	),
		new Color32(	217,	198,	156,	255	),
		new Color32(	92,		200,	229,	255	),
		new Color32(	92,		200,	229,	255	),
		new Color32(	255,	170,	0,		255	),
		new Color32(	255,	170,	0,		255	),
		new Color32(	187,	128,	255,	255	),
	};

	private float m_fHPRatio = 1f;
	private float m_fPrevHPRatio = 1f;
	private float m_fLayerUnitRatio = 1f/(float)eLayerGauge.Max;

	public static bool _IS_INSTANCED
	{
		get
		{
			return m_Instance != null;
		}
	}
	public static HUD_BossMonsterGaugeUI Instance
	{
		get
		{
			if( m_Instance == null &&
				MonoSingleton<UIManager>.instance != null &&
				MonoSingleton<UIManager>.instance.Load(_MY_NAME) )
			{
				m_Instance = MonoSingleton<UIManager>.instance.GetHUDComponent<HUD_BossMonsterGaugeUI>(UIList.HUD_BossMonsterGaugeUI);
			}
			return m_Instance;
		}
	}

	private void Awake()
	{
		m_Instance = this;
	}

	// Use this for initialization
	void Start()
	{
		MonsterGaugeOpen( false );
	}
	
	// Update is called once per frame
	void Update()
	{
		if( m_Actor == null ) return;

		SetHP( m_Actor.State.RatioHP );

		ProcessLayerGauge();
		
		if(m_Actor != null && m_Actor.State.IsDie() )
		{
			MonsterGaugeOpen( false );
			return;
		}
	
	}
	
	private void SetHP( float fRatio )
	{
		if ( m_fHPRatio != fRatio )
		{
			// A new start point is taken only when no drain is running; a change during a drain
			// keeps the old start, so the bar keeps sliding towards the newest ratio.
			if ( m_fHPDelta == 0  )
			{
				m_fPrevHPRatio = m_fHPRatio;
				m_fOrigHPDelta = m_fHPDelta = 0.6f;
			}
			m_fHPRatio =  Mathf.Clamp01(fRatio);

			if( 0 > m_fHPRatio )
			{
				m_fHPRatio = 0;
				m_fPrevHPRatio = 0;
			}
		}
		else if ( m_fHPRatio == fRatio && m_fHPDelta == 0 )
		{
			m_fPrevHPRatio = m_fHPRatio;
		}
	}

	private void ProcessLayerGauge()
	{
		if( m_fHPDelta > 0f )
		{
			float fDeltaHPVal = m_fPrevHPRatio - m_fHPRatio;
			// The timer falls by deltaTime/|drop|, so a drain lasts 0.6*|drop| seconds: a drop of
			// 0.5 takes 0.3 seconds.
			m_fHPDelta -= Time.deltaTime / Mathf.Abs( fDeltaHPVal );

			if ( m_fHPDelta < 0f )
				m_fHPDelta = 0f;

			// Linear blend from the previous ratio (timer full) to the current one (timer zero):
			// from 0.9 to 0.5 at half time gives 0.5 + 0.4*0.5 = 0.7.
			float fCurrHPRatio = m_fHPRatio + fDeltaHPVal * ( ( 1f / m_fOrigHPDelta ) * m_fHPDelta );

			for( int i = 0; i < (int)eLayerGauge.Max; ++i )
			{
				float fUpperLimit = 1f - m_fLayerUnitRatio * ( i ); 
				float fBottomLimit = 1f - m_fLayerUnitRatio  * ( i + 1);
				// Slider i covers 1-(i+1)/3 to 1-i/3, so slider 0 is the top third; at 0.7 it
				// shows (0.7-0.667)/0.333, about 0.1. Sliders wholly above the value are hidden
				// until MonsterGaugeOpen(true), and those below keep their value.
				if( fBottomLimit <= fCurrHPRatio && fUpperLimit >= fCurrHPRatio  )  
				{
					float normalizedGauge = (fCurrHPRatio - fBottomLimit ) / m_fLayerUnitRatio;
					m_ListHPProgress[ i ].sliderValue = normalizedGauge;  
				}
				else if (fBottomLimit > fCurrHPRatio )
				{
					DnGUITools.SetActive( m_ListHPProgress[ i].gameObject, false );
				}
			}
		}

	}

	private DnActor m_Actor = null;

	public void AttachActor( DnActor actor, float fPrevHPRatio = 1f )
	{
		
		if( actor == null )
		{
			Debug.LogError("HUD_BossMonsterGaugeUI's AttachActor's actor is null !!!");
			return;
		}

		if( m_Actor == actor ) return;

		DnMonsterState.Grade monsterState = ((DnMonsterState)(actor.State)).grade;
		// Unique grade or an odd grade number counts as a target.
		bool bIsTarget = monsterState == DnMonsterState.Grade.Unique || (int)monsterState % 2 == 1 ? true : false;

		//레드존인데? 타겟이아니면 뜨지마
		if( null != Task<DungeonTask>.Instance &&
			Task<DungeonTask>.Instance.IsRedZoneOpen() && !bIsTarget)
		{
			return;
		}

		Reset();

		float fRatio = actor.State.RatioHP;
		m_fHPRatio = 1f;
		m_fHPDelta  =  m_fHPDelta = 0f;

		SetHP( fRatio );
		// Set after SetHP so the first drain starts from the caller's ratio, which defaults to full.
		m_fPrevHPRatio = fPrevHPRatio;
		
		m_MonsterName.text = actor.State.Name;
		m_MonsterName.color = s_NameGradeColor[(int)monsterState];
		m_MonsterName.effectColor = Color.black;

		float fTotalReferenceSize =  m_MonsterName.transform.localScale.x * m_MonsterName.relativeSize.x;

		Vector3 position = m_MonsterName.transform.localPosition;
		// Places the boss icon half the name's scaled width to the left of the name's position.
		position.x += - ( fTotalReferenceSize / 2f );
		m_bossIcon.gameObject.transform.localPosition =
			new Vector3( position.x, m_bossIcon.gameObject.transform.localPosition.y, m_bossIcon.gameObject.transform.localPosition.z );

		// Reset cleared m_Actor, so the death check in MonsterGaugeOpen is skipped here; the actor
		// is assigned only afterwards, which lets Update begin tracking it.
		MonsterGaugeOpen( true );

		m_Actor = actor;
		
	}

	private void MonsterGaugeOpen( bool bShow )
	{
		if ( m_Actor != null && m_Actor.State.IsDie() == true )
		{
			gameObject.SetActive( false  );
			return;
		}
		gameObject.SetActive(  bShow  );

		for(int i = 0; i < (int)eLayerGauge.Max ; ++i )
		{
			DnGUITools.SetActive( m_ListHPProgress[i].gameObject , bShow  );
			m_ListHPProgress[i].sliderValue = 1f;
		}
	}

	void Reset()
	{
		m_fHPRatio = 1f;
		m_fPrevHPRatio = 1f;
		m_fHPDelta = 0f;
		m_fOrigHPDelta = 0f;
		m_fLayerUnitRatio = 1f/(float)eLayerGauge.Max;
		m_Actor = null;
	}

}
