/*
 * Drives the two HP bars of a PvP match HUD, slot 0 for the local side and slot 1 for the enemy.
 * Each frame Update reads the current actor state from PvPTask and passes it to SetHP, which
 * records the new ratio and starts an animation when it changes. ProcessValue then advances that
 * animation, so the front gauge slides to the new value while the back gauge flashes at the old
 * one. The instance is created on demand through UIMng and registers itself in Awake.
 */
using UnityEngine;
using System.Text;
using Mathf = UnityEngine.Mathf;

public class HUD_PvPUI : MonoBehaviour
{
	private static HUD_PvPUI m_Instance;
	public static string _MY_NAME = "HUD_PvPUI";
	
	public static bool _IS_INSTANCED
	{
		get { return m_Instance != null; }
	}

	/// <summary>
	/// Loads the UI through UIMng when no instance exists yet; this relies on Awake of the loaded
	/// object setting m_Instance, otherwise null is returned.
	/// </summary>
	public static HUD_PvPUI Instance
	{
		get
		{
			if( m_Instance == null && Singleton<UIMng>.Instance != null )
				Singleton<UIMng>.Instance.LoadDeactiveUI( _MY_NAME );

			return m_Instance;
		}
	}

	/// <summary>
	/// -1 marks a slot that has not received HP yet, so the first SetHP snaps the bars instead of
	/// animating.
	/// </summary>
	private float[] m_fHPRatio = new float[2] { -1f, -1f };
	private float[] m_fPrevHPRatio = new float[2] { 1f, 1f };

	/// <summary>
	/// Per slot, [,0] is the front gauge progress running from 1 down to 0, and [,1] is the
	/// remaining seconds of the back gauge flash, starting at 0.7.
	/// </summary>
	private float[,] m_fHPDelta = new float[2, 2];

	private UISlider[] m_HPProgress = new UISlider[2];
	private UISlider[] m_HPBackProgress = new UISlider[2];
	private UILabel[] m_ID = new UILabel[2];
	private UILabel[] m_HP = new UILabel[2];	
	private int[] prevMaxHP = new int[2];

	/// <summary>
	/// Which entry of listMyActors slot 0 shows.
	/// </summary>
	int currentPlayerIndex = 0;

	/// <summary>
	/// Returns the animated gauge value, which can lag the actual HP while a slide is running.
	/// </summary>
	public float MyPlayerHP { get { return m_HPProgress[0].sliderValue; } }
	public int MyCurrentPlayerIndex { set { currentPlayerIndex = value; } }
	public float EnemyHP { get { return m_HPProgress[1].sliderValue; } }

	void Awake()
	{
		m_Instance = this;

		for( int nIdx = 0; nIdx < 2; ++nIdx )
		{
			GameObject PlayerHP = SundriesFunc.FindChildObject( gameObject, string.Format( "HP_Root{0}", nIdx + 1 ) );

			m_HPProgress[nIdx] = SundriesFunc.GetComponentInChildren<UISlider>( PlayerHP, "hp gauge" );
			m_HPBackProgress[nIdx] = SundriesFunc.GetComponentInChildren<UISlider>( PlayerHP, "hp back" );

			m_HP[nIdx] = SundriesFunc.GetComponentInChildren<UILabel>( PlayerHP, "Label_HP" );

			m_ID[nIdx] = SundriesFunc.GetComponentInChildren<UILabel>( gameObject, string.Format( "Label_ID{0}", nIdx + 1 ) );

			m_HPProgress[nIdx].sliderValue = 1f;
		}
	}

	void Destroy()
	{
		m_Instance = null;
	}

	void Update()
	{
		if( Task<PvPTask>.Instance == null )
			return;

		// Slot 0 follows the selected own actor and slot 1 always the first enemy actor; an empty
		// list leaves that slot untouched.
		if( 0 < Task<PvPTask>.Instance.listMyActors.Count )
		{
			m_ID[0].text = Task<PlayerTask>.Instance.NickName;

			SetHP( 0, Task<PvPTask>.Instance.listMyActors[currentPlayerIndex].State );
		}

		if( 0 < Task<PvPTask>.Instance.listEnemyActors.Count )
		{
			m_ID[1].text = Task<PvPTask>.Instance.enemyNickName;

			SetHP( 1, Task<PvPTask>.Instance.listEnemyActors[0].State );
		}

		ProcessValue();
	}

	void ProcessValue()
	{
		for( int nIdx = 0; nIdx < 2; ++nIdx )
		{
			if( 0f < m_fHPDelta[nIdx, 0] )
			{
				float fDistance = m_fPrevHPRatio[nIdx] - m_fHPRatio[nIdx];

				// Progress drops by deltaTime over the distance, so the slide lasts |distance|
				// seconds, one full bar per second. Example: 0.8 to 0.5 takes 0.3 s, and at
				// progress 0.5 the gauge shows 0.5 + 0.3 × 0.5 = 0.65.
				m_fHPDelta[nIdx, 0] -= Time.deltaTime / Mathf.Abs( fDistance );

				if( m_fHPDelta[nIdx, 0] < 0f )
					m_fHPDelta[nIdx, 0] = 0f;

				float fNextRatio = m_fHPRatio[nIdx] + fDistance * m_fHPDelta[nIdx, 0];

				if( m_HPProgress[nIdx].sliderValue != fNextRatio )
					m_HPProgress[nIdx].sliderValue = fNextRatio;
			}
			
			if( 0f < m_fHPDelta[nIdx, 1] )
			{
				m_fHPDelta[nIdx, 1] -= Time.deltaTime;

				if( m_fHPDelta[nIdx, 1] < 0f )
					m_fHPDelta[nIdx, 1] = 0f;

				Color color = Color.white;

				// On a loss every channel and alpha is 5 × the remaining time, above 1 until the
				// last 0.2 s and then fading to transparent black. On a gain the bar goes from red
				// 0.3 at alpha 0.7 to red 1 at alpha 0.
				bool bRMG = m_fHPRatio[nIdx] < m_fPrevHPRatio[nIdx] ? true : false;
				float fTemp = ( bRMG ? 5f : 1f ) * m_fHPDelta[nIdx, 1];
				
				color = new Color( bRMG ? fTemp : 1f - fTemp, bRMG ? fTemp : 0f, bRMG ? fTemp : 0f, fTemp );

				if( m_HPBackProgress[nIdx].sliderValue != m_fPrevHPRatio[nIdx] )
					m_HPBackProgress[nIdx].sliderValue = m_fPrevHPRatio[nIdx];

				// Tints whichever foreground sprite the slider uses.
				if( m_HPBackProgress[nIdx].mFGFilled != null )
					m_HPBackProgress[nIdx].mFGFilled.color = color;
				else if( m_HPBackProgress[nIdx].mSliced != null )
					m_HPBackProgress[nIdx].mSliced.color = color;
			}
		}
	}

	void SetHP( int index, DnActorState dnActorState )
	{
		// Example: 300 HP of 1200 gives 0.25.
		float newHPRatio = ( 1f / (float)dnActorState.MaxHP ) * dnActorState.HP;

		// A change in MaxHP alone also passes, so the label is rewritten with the new maximum.
		if( newHPRatio != m_fHPRatio[index] || prevMaxHP[index] != dnActorState.MaxHP )
		{
			prevMaxHP[index] = dnActorState.MaxHP;

			if( m_fHPRatio[index] < 0f )
			{
				m_fPrevHPRatio[index] = Mathf.Clamp01( newHPRatio );
				m_HPProgress[index].sliderValue = m_fPrevHPRatio[index];
				m_HPBackProgress[index].sliderValue = m_fPrevHPRatio[index];
			}
			else if( m_fHPDelta[index, 0] == 0f )
			{
				// Reached only when no slide is running. During a slide only the target below
				// changes and the start point stays, so the running slide ends at the newest
				// ratio.
				m_fPrevHPRatio[index] = m_fHPRatio[index];

				m_fHPDelta[index, 0] = 1f;
				m_fHPDelta[index, 1] = 0.7f;
			}

			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.AppendFormat( "{0}/{1}", dnActorState.HP, dnActorState.MaxHP );
			m_HP[index].text = sb.ToString();

			// Stored clamped to 0..1, so the gauges stay in range even when HP is above MaxHP or
			// negative.
			m_fHPRatio[index] = Mathf.Clamp01( newHPRatio );
		}
	}

	public void SetRankPoint( int nPoint, bool bLocal )
	{
		UILabel RankLabel = SundriesFunc.GetComponentInChildren<UILabel>( gameObject, bLocal ? "Label_Rank1" : "Label_Rank2", true );
		// Formats with group separators, e.g. 12345 becomes 12,345 under a culture that uses
		// commas; the label is looked up again on every call.
		RankLabel.text = string.Format( "{0:#,0}", nPoint );
	}
}
