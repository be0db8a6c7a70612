using UnityEngine;

/// <summary>
/// The animation of an actor's model. The actions name the animations they play; an animation
/// lasts as long as the actions that play it (their frames at 30 a second).
/// </summary>
public class MAAnimation : MonoBehaviour
{
	private Animation m_kAnimation;

	public void SetModel( GameObject goModel )
	{
		m_kAnimation = goModel != null ? goModel.GetComponentInChildren<Animation>() : null;
	}

	// The length of the animation in seconds; 0 when no action plays it.
	public float GetAniLength( string szAniName )
	{
		DnActionBase kAction = GetComponent<DnActionBase>();
		if( kAction == null || string.IsNullOrEmpty( szAniName ) )
			return 0f;
		foreach( EtActionBase.ActionElement kElement in kAction.ListActionElement )
		{
			if( kElement.szLinkAniName == szAniName )
				return kElement.nLength / EtActionBase.FRAME_PER_SECOND;
		}
		return 0f;
	}

	public void Play( string szAniName )
	{
		if( m_kAnimation != null && !string.IsNullOrEmpty( szAniName ) )
			m_kAnimation.Play( szAniName );
	}
}
