using System.Collections;
using UnityEngine;

/// <summary>
/// The base of the screens of the newer UI generation, which UIManager opens from their views.
/// Open shows the screen and plays its opening animation. OnClose, what a close button and the back
/// key call, takes the screen off UIManager's stack and plays the closing animation, at whose end
/// (EndAni) Close hides it. StackOpen runs when the screen becomes the current one again because
/// the screen over it closed.
/// </summary>
public class GeneralUI : MonoBehaviour
{
	const float ANI_TIME = 0.2f;

	/// <summary>
	/// Whether the screen is hidden while another screen is open over it; a popup that should stay
	/// in sight under the next one turns it off.
	/// </summary>
	public bool hideInStack = true;

	/// <summary>
	/// True from Open until Close.
	/// </summary>
	public bool isActive { get; private set; }

	/// <summary>
	/// The transform that the opening and closing animations scale: the screen's own, unless a
	/// screen points it at a part of itself while it animates.
	/// </summary>
	protected Transform cashedTrans;

	// The frame the screen last opened in.
	int m_nOpenFrame = -1;

	protected virtual void Awake()
	{
		cashedTrans = transform;
	}

	public virtual void Open()
	{
		bool bWasActive = isActive;
		isActive = true;
		m_nOpenFrame = Time.frameCount;
		gameObject.SetActive( true );

		// Opening a screen that is open already only brings it back; it does not play again.
		if( !bWasActive )
			StartCoroutine( co_Ani( AniEvent.OPEN ) );
	}

	public virtual void StackOpen()
	{
		gameObject.SetActive( true );
		// An animation that the covering cut short leaves the scale where it stopped.
		if( cashedTrans != null )
			cashedTrans.localScale = Vector3.one;
	}

	public virtual void OnClose()
	{
		MonoSingleton<UIManager>.instance._PopStack( this );

		// A screen hidden under another one, or one closed in the frame it opened (a screen made
		// ready hidden, DungeonClearResultUI.Instance), has nothing to animate and closes at once.
		if( gameObject.activeInHierarchy && m_nOpenFrame != Time.frameCount )
			StartCoroutine( co_Ani( AniEvent.CLOSE ) );
		else
			EndAni( AniEvent.CLOSE );
	}

	protected virtual void Close()
	{
		isActive = false;
		gameObject.SetActive( false );
	}

	protected virtual IEnumerator co_Ani( AniEvent ani )
	{
		yield return StartCoroutine( co_ScaleAni( ani ) );

		EndAni( ani );
	}

	/// <summary>
	/// Scales cashedTrans up from nothing when the screen opens and down to nothing when it
	/// closes, in ANI_TIME seconds of real time, so a paused game (timeScale 0) still animates.
	/// </summary>
	protected IEnumerator co_ScaleAni( AniEvent ani )
	{
		if( cashedTrans == null )
			cashedTrans = transform;

		Transform trans = cashedTrans;
		float fStart = Time.realtimeSinceStartup;
		float fRate = 0f;
		while( fRate < 1f )
		{
			fRate = Mathf.Clamp01( ( Time.realtimeSinceStartup - fStart ) / ANI_TIME );
			float fScale = ani == AniEvent.OPEN ? fRate : 1f - fRate;
			trans.localScale = new Vector3( fScale, fScale, fScale );
			if( fRate < 1f )
				yield return null;
		}
	}

	/// <summary>
	/// The end of an animation: the end of the closing one closes the screen.
	/// </summary>
	protected virtual void EndAni( AniEvent ani )
	{
		if( ani == AniEvent.CLOSE )
			Close();
	}
}
