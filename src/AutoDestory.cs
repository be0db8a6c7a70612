using UnityEngine;

/// <summary>
/// Destroys the object it is added to on its own, once the time given to Init has passed.
/// </summary>
public class AutoDestory : MonoBehaviour
{
	public enum DestroyType
	{
		Time,
	}

	DestroyType m_eType = DestroyType.Time;
	float m_fLifeTime = 0f;
	float m_fElapsed = 0f;
	bool m_bStarted = false;

	public void Init( DestroyType eType, float fLifeTime )
	{
		m_eType = eType;
		m_fLifeTime = fLifeTime;
		m_fElapsed = 0f;
		m_bStarted = true;
	}

	void Update()
	{
		if( !m_bStarted )
			return;

		m_fElapsed += Time.deltaTime;
		if( m_eType == DestroyType.Time && m_fElapsed >= m_fLifeTime )
		{
			m_bStarted = false;
			Destroy( gameObject );
		}
	}
}
