using UnityEngine;

/// <summary>
/// A sprite animation that runs its frames forward and back again: the frames are the sprites
/// of the atlas whose names start with namePrefix, in name order, framesPerSecond a second.
/// </summary>
public class UISpriteAnimationPingpong : MonoBehaviour
{
	public int framesPerSecond = 10;
	public string namePrefix = string.Empty;

	UISprite m_Sprite;
	System.Collections.Generic.List<string> m_lstFrames = new System.Collections.Generic.List<string>();
	float m_fTime = 0f;

	void Start()
	{
		m_Sprite = GetComponent<UISprite>();
		if( m_Sprite == null )
			return;

		if( string.IsNullOrEmpty( namePrefix ) )
			namePrefix = m_Sprite.spriteName;

		m_lstFrames.Clear();
		if( m_Sprite.atlas != null )
		{
			foreach( UIAtlas.Sprite sprite in m_Sprite.atlas.spriteList )
			{
				if( sprite.name.StartsWith( namePrefix ) )
					m_lstFrames.Add( sprite.name );
			}
		}
		m_lstFrames.Sort( string.CompareOrdinal );
	}

	void Update()
	{
		if( m_Sprite == null || m_lstFrames.Count < 2 || framesPerSecond <= 0 )
			return;

		m_fTime += Time.deltaTime;

		// Forward over the frames and back again: a cycle of 2 * (count - 1) steps.
		int nCycle = 2 * ( m_lstFrames.Count - 1 );
		int nStep = (int)( m_fTime * framesPerSecond ) % nCycle;
		int nIndex = nStep < m_lstFrames.Count ? nStep : nCycle - nStep;

		if( m_Sprite.spriteName != m_lstFrames[nIndex] )
			m_Sprite.spriteName = m_lstFrames[nIndex];
	}
}
