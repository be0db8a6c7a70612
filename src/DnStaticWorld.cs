using UnityEngine;

/// <summary>
/// The still part of the scene's world: its events (DnEventMng; the places that the scene marks,
/// such as where the characters stand in the lobby).
/// </summary>
public class DnStaticWorld : Singleton<DnStaticWorld>
{
	private DnEventMng m_kEventMng;

	private DnStaticWorld()
	{
	}

	// The events of the scene that is loaded (found again after a scene change).
	public DnEventMng eventMng
	{
		get
		{
			if( m_kEventMng == null )
				m_kEventMng = Object.FindObjectOfType<DnEventMng>();
			return m_kEventMng;
		}
	}
}
