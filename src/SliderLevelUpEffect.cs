using UnityEngine;

/// <summary>
/// An experience bar that fills from the old rate to the new one when played, running full once
/// for each level gained on the way; LevelUpEffect is called at each of those levels.
/// </summary>
public class SliderLevelUpEffect : MonoBehaviour
{
	// How long one full run of the bar takes, in seconds of real time.
	const float FULL_TIME = 0.6f;

	public Callback LevelUpEffect;

	public UISlider m_Slider;

	int m_nLevelUpCount = 0;
	float m_fFromRate = 0f;
	float m_fToRate = 0f;

	bool m_bPlaying = false;
	int m_nLevelsLeft = 0;
	float m_fRate = 0f;
	float m_fLastTime = 0f;

	void Awake()
	{
		if( m_Slider == null )
			m_Slider = GetComponent<UISlider>();
		if( m_Slider == null )
			m_Slider = SundriesFunc.GetComponentInChildren<UISlider>( gameObject, null, true );
	}

	/// <summary>
	/// nLevelUpCount levels gained, from fFromRate of the old level to fToRate of the new one; the
	/// bar shows the old rate until Play.
	/// </summary>
	public void SetData( int nLevelUpCount, float fFromRate, float fToRate )
	{
		m_nLevelUpCount = Mathf.Max( 0, nLevelUpCount );
		m_fFromRate = Mathf.Clamp01( fFromRate );
		m_fToRate = Mathf.Clamp01( fToRate );
		m_bPlaying = false;
		_Show( m_fFromRate );
	}

	public void Play()
	{
		m_nLevelsLeft = m_nLevelUpCount;
		m_fRate = m_fFromRate;
		m_fLastTime = Time.realtimeSinceStartup;
		m_bPlaying = true;
	}

	void Update()
	{
		if( !m_bPlaying )
			return;

		// Real time, so that the result screen fills its bars while the game is paused too.
		float fNow = Time.realtimeSinceStartup;
		m_fRate += ( fNow - m_fLastTime ) / FULL_TIME;
		m_fLastTime = fNow;

		if( m_nLevelsLeft > 0 )
		{
			if( m_fRate >= 1f )
			{
				--m_nLevelsLeft;
				m_fRate = 0f;
				if( LevelUpEffect != null )
					LevelUpEffect();
			}
		}
		else if( m_fRate >= m_fToRate )
		{
			m_fRate = m_fToRate;
			m_bPlaying = false;
		}

		_Show( m_fRate );
	}

	void _Show( float fRate )
	{
		if( m_Slider != null )
			m_Slider.sliderValue = fRate;
	}
}
