/*
 * Runs a single modal message box: static Show, ShowCustom and Hide calls reach the one instance
 * through Instance, which asks UIMng to load the UI by name when none exists yet. _ShowMessageBox
 * activates the object, lays out the buttons for the chosen MessageBoxType, fills the labels and
 * stores the parameter and auto-close time. Update then fades the BackBlind sprite in or out over
 * sSmoothDeltaTime and runs the auto-close timer. OK and Cancel presses fade the box out and hand
 * the result once to the stored callback, except that a CUSTOM OK broadcasts the stored message
 * name instead.
 */
using UnityEngine;

public class MessageBox : MonoBehaviour 
{
	public delegate void OnReturnCallBack( MessageBoxReturnType eReturnType, object objParam );
	
	public enum MessageBoxReturnType
	{
		OK = 0,
		CANCEL,
	}
	
	public enum MessageBoxType
	{
		NONE = 0,
		OK,
		OK_CANCEL,
		CUSTOM,
	}

	public static string		_MY_NAME	= "MessageBox";
	private static MessageBox	m_Instance;
	/// <summary>
	/// m_Instance is set only in Awake or through the setter; if UIMng is missing or its load leads
	/// to neither, the getter returns null.
	/// </summary>
	public static MessageBox	Instance
	{
		get
		{
			if( m_Instance == null && Singleton<UIMng>.Instance != null )
			{
				Singleton<UIMng>.Instance.LoadDeactiveUI( _MY_NAME );
			}

			return m_Instance;
		}
		set{ m_Instance = value;}
	}

	public static bool _IS_INSTANCED
	{
		get{ return m_Instance != null;}
	}

	private OnReturnCallBack		m_kReturnTypeCallBack;
	/// <summary>
	/// The callback is one-shot: _ReturnCallBack clears it before calling it, so it must be set
	/// again for each box.
	/// </summary>
	public OnReturnCallBack			ReturnCallBack
	{
		set{ m_kReturnTypeCallBack = value;}
	}

	private UILabel					m_lblMessage;
	private UILabel					m_lblTitle;

	private UIImageButton			m_btnOK;
	private UILabel					lblOK;
	private UIImageButton			m_btnCancel;
	private UILabel					lblCancel;
	private UISprite				m_backBlind;
	
	private Color					origBlindColor = Color.clear;
	private float					alphaDelta;
	private bool					closing;
	
	protected MessageBoxType 		m_eCurrentType = MessageBoxType.OK_CANCEL;

	private float					m_fshowdeltatime;
	/// <summary>
	/// Length in seconds of the BackBlind fade; alphaDelta counts down from this value.
	/// </summary>
	private static float			sSmoothDeltaTime = 0.3f;
	
	private float Height
	{
		get
		{
			return m_Window.transform.localScale.x;
		}
	}
	
	private float Width
	{
		get
		{
			return m_Window.transform.localScale.y;
		}
	}
	
	private UISlicedSprite			m_Window;
	private UIPanel					mainPanel;
	private GameObject				mgoEffect;
	
	private string					m_strOKButtonText = string.Empty;
	private string					m_strCustomButtonFunction = string.Empty;
	private string					m_strCustomButtonText = string.Empty;
	private object					m_objParam;
	
	public static void Show( string strMessage, float fShowDeltaTime = 0.0f )
	{
		Instance._ShowMessageBox( string.Empty, strMessage, MessageBoxType.OK, null, fShowDeltaTime );
	}

	public static void Show( string strTitle, string strMessage, float fShowDeltaTime = 0.0f )
	{
		Instance._ShowMessageBox( strTitle, strMessage, MessageBoxType.OK, null, fShowDeltaTime );
	}

	public static void Show( string strTitle, string strMessage, MessageBoxType eType, object objParam = null, float fShowDeltaTime = 0.0f )
	{
		Instance._ShowMessageBox( strTitle, strMessage, eType, objParam, fShowDeltaTime );
	}

	/// <summary>
	/// The custom fields are stored before showing because _ChangeType_Custom reads
	/// m_strCustomButtonText for the OK label.
	/// </summary>
	public static void ShowCustom( string strTitle, string strMessage, string strButtonText, string strButtonFunction = "" )
	{
		Instance.m_strCustomButtonText = strButtonText;
		Instance.m_strCustomButtonFunction = strButtonFunction;

		Instance._ShowMessageBox( strTitle, strMessage, MessageBoxType.CUSTOM );
	}

	public void ShowPatchFrameMessageBox( string strTitle, string strMessage, MessageBoxType eType )
	{
		_ShowMessageBox( strTitle, strMessage, eType );
	}

	/// <summary>
	/// _Show runs first so the object is active before buttons are toggled and labels set. A
	/// fShowDeltaTime above zero makes Update hide the box after that many seconds; zero leaves it
	/// open until a button press or Hide.
	/// </summary>
	private void _ShowMessageBox( string strTitle, string strMessage, MessageBoxType eType, object objParam = null, float fShowDeltaTime = 0.0f )
	{
		_Show( true );
		_ChangeType( eType );
		
		if( eType != MessageBoxType.NONE )
		{
			HutongGames.PlayMaker.Actions.DrawFullscreenColor.sForceDisable = true;
		}

		m_lblTitle.text = strTitle;
		m_lblMessage.text = strMessage;
		m_objParam = objParam;
		m_fshowdeltatime = fShowDeltaTime;
	}
	
	private bool m_bUseCustomOKButtonText;
	
	/// <summary>
	/// The flag is only checked when the component initializes in Awake, so setting it before then
	/// keeps the default string from replacing str; either way str is used by the next OK or
	/// OK_CANCEL layout.
	/// </summary>
	public void SetOKButtonText( string str )
	{
		m_bUseCustomOKButtonText = true;
		
		m_strOKButtonText = str;
	}
				
	private void _ChangeType( MessageBoxType eType )
	{
		m_eCurrentType = eType;
		
		switch( m_eCurrentType )
		{
		case MessageBoxType.NONE:
			_ChangeType_NONE();
			break;

		case MessageBoxType.OK:
			_ChangeType_OK();
			break;

		case MessageBoxType.OK_CANCEL:
			_ChangeType_OK_CANCEL();
			break;

		case MessageBoxType.CUSTOM:
			_ChangeType_Custom();
			break;
		}
	}
	
	private void _ChangeType_NONE()
	{
		if( null != m_btnCancel ) NGUITools.SetActive( m_btnCancel.gameObject, false );
		if( null != m_btnOK ) NGUITools.SetActive( m_btnOK.gameObject, false );
	}
		
	private void _ChangeType_OK()
	{
		if( null != m_btnCancel ) NGUITools.SetActive( m_btnCancel.gameObject, false );
		
		if( null != m_btnOK )
		{
			lblOK.text = m_strOKButtonText;
			NGUITools.SetActive( m_btnOK.gameObject, true );
			m_btnOK.transform.localPosition = new Vector3( 0f, m_btnOK.transform.localPosition.y, m_btnOK.transform.localPosition.z );
		}
	}

	/// <summary>
	/// Buttons sit at plus and minus 0.3 of Width (the window's localScale.y): for a value of 400,
	/// Cancel goes to x = -120 and OK to x = 120.
	/// </summary>
	private void _ChangeType_Custom()
	{
		if( null != m_btnCancel )
		{
			NGUITools.SetActive( m_btnCancel.gameObject, true );
			m_btnCancel.transform.localPosition = new Vector3( -( Width / 2f * 0.6f ), m_btnCancel.transform.localPosition.y, m_btnCancel.transform.localPosition.z );
		}

		if( null != m_btnOK )
		{
			lblOK.text = m_strCustomButtonText;
			NGUITools.SetActive( m_btnOK.gameObject, true );
			m_btnOK.transform.localPosition = new Vector3( Width / 2f * 0.6f, m_btnOK.transform.localPosition.y, m_btnOK.transform.localPosition.z );
		}
	}

	private void _ChangeType_OK_CANCEL()
	{
		if( null != m_btnCancel )
		{
			NGUITools.SetActive( m_btnOK.gameObject, true );
			m_btnCancel.transform.localPosition = new Vector3( -( Width / 2f * 0.6f ), m_btnCancel.transform.localPosition.y, m_btnCancel.transform.localPosition.z );
		}
		
		if( null != m_btnOK )
		{
			lblOK.text = m_strOKButtonText;
			NGUITools.SetActive( m_btnCancel.gameObject, true );
			m_btnOK.transform.localPosition = new Vector3( Width / 2f * 0.6f, m_btnOK.transform.localPosition.y, m_btnOK.transform.localPosition.z );
		}
	}

	void Awake()
	{
		m_Instance = this;

		InitializeComponent();
	}
	
	private void InitializeComponent()
	{
		if( m_bUseCustomOKButtonText == false )
		{
			m_strOKButtonText = Singleton<UIStringMng>.Instance.GetString( 4653 );
		}

		m_lblMessage = SundriesFunc.GetComponentInChildren<UILabel>( this.gameObject, "Message" );
		m_lblTitle = SundriesFunc.GetComponentInChildren<UILabel>( this.gameObject, "Title" );

		m_btnOK = SundriesFunc.GetComponentInChildren<UIImageButton>( this.gameObject, "Button_OK" );
		if( m_btnOK != null )
		{
			lblOK = SundriesFunc.GetComponentInChildren<UILabel>( m_btnOK.gameObject, "Label" );
		}

		m_btnCancel = SundriesFunc.GetComponentInChildren<UIImageButton>( this.gameObject, "Button_Cancel" );
		if( m_btnCancel != null )
		{
			lblCancel = SundriesFunc.GetComponentInChildren<UILabel>( m_btnCancel.gameObject, "Label" );
		}

		m_backBlind = SundriesFunc.GetComponentInChildren<UISprite>( this.gameObject, "BackBlind" );
		origBlindColor = m_backBlind.color;

		m_Window = SundriesFunc.GetComponentInChildren<UISlicedSprite>( this.gameObject, "back" );
		mainPanel = SundriesFunc.GetComponentInChildren<UIPanel>( this.gameObject, "Panel" );
	}
	
	void Update()
    {
		// The fade factor is alphaDelta / sSmoothDeltaTime while closing and its complement while
		// opening: with 0.3 and 0.15 left, the colour is half of origBlindColor either way.
		// Multiplying the Color scales alpha as well as RGB.
		if( alphaDelta > 0f )
		{
			alphaDelta -= Time.deltaTime;
			if( alphaDelta <= 0f )
			{
				alphaDelta = 0f;
				// Deactivation waits for the fade-out to finish so the closing blind stays visible
				// until then.
				if( closing )
				{
					gameObject.SetActiveRecursively( false );
					closing = false;
				}
			}
			
			if( closing )
			{
				m_backBlind.color = origBlindColor * ( 1f / sSmoothDeltaTime * alphaDelta );
			}
			else
			{
				m_backBlind.color = origBlindColor * ( 1f / sSmoothDeltaTime * ( sSmoothDeltaTime - alphaDelta ) );
			}
		}

		// The auto-close path deactivates at once, without the fade, and clears the PlayMaker flag
		// itself since _Show(false) is not called.
		if( 0f < m_fshowdeltatime )
		{
			m_fshowdeltatime -= Time.deltaTime;

			if( 0f >= m_fshowdeltatime )
			{
				m_fshowdeltatime = 0f;
				HutongGames.PlayMaker.Actions.DrawFullscreenColor.sForceDisable = false;
				gameObject.SetActiveRecursively( false );
			}
		}
    }

	void OnDestroy()
	{
		// Collision is re-enabled both on disable and on destroy; the destroy call also passes
		// this object's name.
		Singleton<UIMng>.Instance.EnableAllCollision( true, new string[]{ gameObject.name } );
		m_Instance = null;
	}
	
	void OnDisable()
	{
		Singleton<UIMng>.Instance.EnableAllCollision( true );
	}	

	private void _ReturnCallBack( MessageBoxReturnType eType )
	{
		// Custom button state is reset on every return so a later CUSTOM box does not reuse it.
		m_strCustomButtonFunction = string.Empty;
		m_strCustomButtonText = string.Empty;

		if( m_kReturnTypeCallBack != null )
		{
			// The callback and parameter are copied and cleared before the call, so a callback
			// that opens a new box and sets a new callback is not undone afterwards.
			OnReturnCallBack kCallBack = m_kReturnTypeCallBack;
			object objParam = m_objParam;

			m_kReturnTypeCallBack = null;
			m_objParam = null;

			kCallBack( eType, objParam );
		}
	}

	void OnCancel()
	{
		_Show( false );
		_ReturnCallBack( MessageBoxReturnType.CANCEL );
	}
	
	void OnOK()
	{
		_Show( false );

		// A CUSTOM OK never calls the return callback; with no function name, nothing beyond the
		// fade-out happens.
		if( m_eCurrentType == MessageBoxType.CUSTOM )
		{
			// 설정해둔 Custom 버튼 동작이 있다면
			if( string.IsNullOrEmpty( m_strCustomButtonFunction ) == false )
			{
				EtMessenger.Broadcast( m_strCustomButtonFunction, MessengerMode.DONT_REQUIRE_LISTENER );

				m_strCustomButtonFunction = string.Empty;
				m_strCustomButtonText = string.Empty;
			}
		}
		else
		{
			_ReturnCallBack( MessageBoxReturnType.OK );
		}
	}
	
	/// <summary>
	/// Hiding only deactivates mainPanel; the root stays active until Update finishes the fade.
	/// alphaDelta is reset only when no fade is running, so reversing mid-fade keeps the remaining
	/// time but flips the direction.
	/// </summary>
	private void _Show( bool bShow )
	{
		if( bShow )
		{
			gameObject.SetActiveRecursively( bShow );
		}
		
		mainPanel.gameObject.SetActiveRecursively( bShow );

		closing = !bShow;
		if( alphaDelta == 0f )
		{
			alphaDelta = sSmoothDeltaTime;
		}

		if( !bShow )
		{
			HutongGames.PlayMaker.Actions.DrawFullscreenColor.sForceDisable = false;
		}
	}

	/// <summary>
	/// Hide fades out without invoking the return callback, which stays stored for the next button
	/// press.
	/// </summary>
	public static void Hide()
	{
		Instance._Show( false );
	}

	public static void AddEffect()
	{
		Instance.MakeEffect();
	}
	
	/// <summary>
	/// The panel scales from zero to one over 0.1 seconds. The prefab is loaded once and cached,
	/// but each call instantiates another copy under mainPanel at its origin.
	/// </summary>
	private void MakeEffect()
	{
		TweenScale tweener = TweenScale.Begin( mainPanel.gameObject, 0.1f, Vector3.one );
		tweener.from = Vector3.zero;

		if( null == mgoEffect )
		{
			mgoEffect = Singleton<EtResMng>.Instance.Load<GameObject>( "Particle@/Common/village_select_pc/village_select_pc_effect03_prefab" );
		}

		GameObject goEffect = SundriesFunc.Instantiate( mgoEffect );
		if( null == goEffect )
		{
			return;
		}
		
		SundriesFunc.ChangeLayer( goEffect, "gui", null );

		goEffect.transform.parent = mainPanel.transform;
		goEffect.transform.localPosition = Vector3.zero;
	}
}
