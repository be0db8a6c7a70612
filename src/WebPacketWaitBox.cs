using UnityEngine;

/// <summary>
/// The box that shows while the game waits: for the answer to a web request (Show and Hide, from
/// WebPacketManager) or for work of its own (_Show). It lies over the screens, loaded through
/// UIManager from the view UI/NewUI/WebPacketWaitBox, and shows its turning image unless
/// SetImgDisable took it away for this showing.
/// </summary>
public class WebPacketWaitBox : MonoBehaviour
{
	public static string _MY_NAME = "WebPacketWaitBox";

	private static WebPacketWaitBox m_Instance = null;

	/// <summary>
	/// The box, loaded the first time; loading wakes it (Awake sets m_Instance).
	/// </summary>
	public static WebPacketWaitBox Instance
	{
		get
		{
			if( m_Instance == null )
				MonoSingleton<UIManager>.instance.Load( _MY_NAME );

			return m_Instance;
		}
	}

	/// <summary>
	/// The turning image.
	/// </summary>
	public GameObject m_goImg;

	void Awake()
	{
		m_Instance = this;
	}

	void OnDestroy()
	{
		m_Instance = null;
	}

	/// <summary>
	/// A web request (nMainCommand, nSubCommand) went out: the box shows until its answer.
	/// </summary>
	public static void Show( byte nMainCommand, byte nSubCommand )
	{
		Instance._Show( true );
	}

	public static void Hide()
	{
		Instance._Show( false );
	}

	/// <summary>
	/// Shows or hides the box. Hiding brings the image back for the next showing.
	/// </summary>
	public void _Show( bool bShow )
	{
		gameObject.SetActive( bShow );

		if( !bShow )
			NGUITools.SetActive( m_goImg, true );
	}

	/// <summary>
	/// Leaves the image out until the box hides: the box only holds the screens back while the
	/// game's own work runs.
	/// </summary>
	public void SetImgDisable()
	{
		NGUITools.SetActive( m_goImg, false );
	}
}
