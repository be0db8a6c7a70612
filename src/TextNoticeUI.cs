/*
 * Shows one text notice, picked from the static notice dictionary on HUD_LobbyUI_Left, with its
 * title and message in a popup that fades a backdrop in and out. The Instance getter asks UIMng to
 * load the UI by name when none exists, and Awake registers the new object. OnUpdateList has the
 * TextNoticeBaseRoot list reload from the dictionary and return the number to show, and SetNotice
 * then fills the labels. _Show starts a fade that Update runs over sSmoothDeltaTime seconds. When
 * a closing fade ends, Update deactivates the object.
 */
using UnityEngine;

public class TextNoticeUI : MonoBehaviour {
	private static TextNoticeUI m_Instance;

	public static string _MY_NAME			= "TextNoticeUI";
	/// <summary>
	/// True only once Awake has stored an instance; unlike Instance, reading it never triggers a
	/// load.
	/// </summary>
	public static bool _IS_INSTANCED		{ get { return m_Instance != null; } }
	public static TextNoticeUI Instance 	{ get { 
											  // Returns m_Instance as it stands after the load
											  // request, so callers can still get null.
											  if( m_Instance == null && Singleton<UIMng>.Instance != null ) {
												Singleton<UIMng>.Instance.LoadDeactiveUI( _MY_NAME );
											  } 
											return m_Instance; 
										 } }

	//-----------------------------------------------------------------------------------------
	//	Component & Object
	//-----------------------------------------------------------------------------------------
	//TextNoticeInfoManagerementObject
	private TextNoticeBaseRoot m_goTextNoticeBaseRoot;
	private GameObject m_goTextNoticeItemObj;
	//TextContentObject
	private UILabel m_lblMessage;
	private UILabel m_lblTitle;
	private UIImageButton m_btnOK;
	//Fade
	private UIPanel mainPanel;
	private UISprite m_backBlind;
	/// <summary>
	/// Seconds left in the current fade; 0 means no fade is running.
	/// </summary>
	private float alphaDelta;
	/// <summary>
	/// Captured in InitializeComponent; fades scale this color between zero and full.
	/// </summary>
	private Color origBlindColor = Color.clear;
	private static float sSmoothDeltaTime = 0.3f;
	/// <summary>
	/// While set, the end of the fade deactivates the whole object.
	/// </summary>
	private bool closing;

	private float m_fshowdeltatime = 0;

	//-----------------------------------------------------------------------------------------
	//	Member
	//-----------------------------------------------------------------------------------------
	public long ulCurrentNoticeNumber;
	/// <summary>
	/// Remembered so Open can reselect it after clearing all selections.
	/// </summary>
	public TextNoticeItem selectItem;

	private void Awake() {
		// Set before InitializeComponent so the root's Init(this) and any Instance reads already
		// see this object.
		m_Instance = this;

		InitializeComponent();
	}

	// Use this for initialization
	void Start () {
		OnUpdateList();
	}
	
	private void InitializeComponent() {
		print( "InitializeComponent" );

		m_lblMessage = SundriesFunc.GetComponentInChildren<UILabel>( gameObject, "Message" );
		m_lblTitle = SundriesFunc.GetComponentInChildren<UILabel>( gameObject, "Title" );
		m_btnOK = SundriesFunc.GetComponentInChildren<UIImageButton>( gameObject, "Button_OK" );
		m_backBlind = SundriesFunc.GetComponentInChildren<UISprite>( gameObject, "BackBlind" );
		origBlindColor = m_backBlind.color;
		mainPanel = SundriesFunc.GetComponentInChildren<UIPanel>( gameObject, "BasePanel" );

		//TextNoticeInfo정보를 Show하는 Panel을 갖고 있는 GameObject.
		m_goTextNoticeBaseRoot = SundriesFunc.GetComponentInChildren<TextNoticeBaseRoot>( gameObject, "BasePanel" );
		
		m_goTextNoticeBaseRoot.Init( this );
	}

	// Update is called once per frame
	void Update () {
		// Example with sSmoothDeltaTime 0.3 and 0.15 s left: the factor is (1/0.3)*0.15 = 0.5 when
		// closing, and (0.3-0.15)/0.3 = 0.5 when opening.
		if(alphaDelta > 0) {
			alphaDelta -= Time.deltaTime;
			// Clamping to 0 makes the last frame write exactly zero or the full color.
			if(alphaDelta <= 0) {
				alphaDelta = 0;
				if(closing) {
					gameObject.SetActiveRecursively(false);
					closing = false;		
				}
			}
			if(closing)
				m_backBlind.color = origBlindColor * ( (1f/sSmoothDeltaTime) * alphaDelta );
			else
				m_backBlind.color = origBlindColor * ( (1f/sSmoothDeltaTime) * ( sSmoothDeltaTime- alphaDelta) );
		
		}
		


		if( 0 < m_fshowdeltatime )
		{
			m_fshowdeltatime -= Time.deltaTime;

			if( 0 >= m_fshowdeltatime )
			{
				m_fshowdeltatime = 0;
				gameObject.SetActiveRecursively( false );
			}
		}
	}

	private void OnDestroy() {
		Singleton<UIMng>.Instance.EnableAllCollision( true, new string[]{ this.gameObject.name } );	
		// Clearing the static field lets the Instance getter load the UI again.
		m_Instance = null;
	}
	
	private void OnDisable() {
		Singleton<UIMng>.Instance.EnableAllCollision( true, null );
	}

	/// <summary>
	/// OK button: starts the fade-out and hides the lobby HUD's notice alarm if it has one.
	/// </summary>
	private void OnOK() {
		print( "OnOK" );
		_Show( false );
		if(HUD_LobbyUI_Left.Instance.m_NoticeAlarm != null)
		{
			HUD_LobbyUI_Left.Instance.m_NoticeAlarm.SetActiveRecursively(false);
		}
	}

	/// <summary>
	/// Showing activates at once, but hiding leaves the object active until Update finishes the
	/// fade. If a fade is already running, its remaining time is kept and only the direction
	/// changes.
	/// </summary>
	private void _Show(bool bShow) 
	{
		if( bShow ) {
			gameObject.SetActiveRecursively( bShow );		
		}
		closing = !bShow;
		if(alphaDelta == 0)
			alphaDelta = sSmoothDeltaTime;

		if (!bShow) {
			HutongGames.PlayMaker.Actions.DrawFullscreenColor.sForceDisable = false;
		}
	}

	/// <summary>
	/// Goes through Instance, which may load the UI, before restoring the selection and reloading
	/// the list.
	/// </summary>
	public void Open() {
		DnGUITools.SetActive( Instance.gameObject, true );

		if( m_goTextNoticeBaseRoot ) {
			m_goTextNoticeBaseRoot.SetUnselectedAll();
		}

		if( selectItem ) {
			selectItem.SetSelected( true );
		}

		OnUpdateList();
	}
	public static void Hide() { 
		if( null == Instance ) return;

		Instance._Show( false ); 				
	}

	/// <summary>
	/// On a missing key both labels are cleared, false is returned and ulCurrentNoticeNumber is
	/// left unchanged.
	/// </summary>
	public bool SetNotice( long ulNumber ) {
		print( "SetNotice" );

		if( HUD_LobbyUI_Left.m_dicTextNoticeInfo.ContainsKey( ulNumber ) )
		{
			this.ulCurrentNoticeNumber = ulNumber;

			HUD_LobbyUI_Left.TextNoticeInfo getInfo = HUD_LobbyUI_Left.m_dicTextNoticeInfo[ulNumber];

			m_lblTitle.text = getInfo.strTitle;
			m_lblMessage.text = getInfo.strContents;

			return true;
		}		
		else
		{
			//일치하는 ulNumber가 없다 => 열려있는 Info가 사라졌다는 얘기다.
			m_lblTitle.text = string.Empty;
			m_lblMessage.text = string.Empty;

			return false;
		}
	}

	///<summary>
	///TextNotice Info 리스트를 Update하는 함수
	///</summary>
	public void OnUpdateList()
	{
		// If either is missing, the last number is kept and only shown again.
		if( HUD_LobbyUI_Left.m_dicTextNoticeInfo != null
			&& m_goTextNoticeBaseRoot != null )
		{
			//리스트를 갱신하고 그중하나를 선택할 수 있다.
			ulCurrentNoticeNumber = m_goTextNoticeBaseRoot.Load( HUD_LobbyUI_Left.m_dicTextNoticeInfo );
		}

		//현재 선택되어있었던 Info를 갱신한다.
		SetNotice( ulCurrentNoticeNumber );
	}

	private void OnUpdatePage() {

	}




	/// <summary>
	/// Item click path: deselect the old item, remember the new one, show its notice and make sure
	/// the item stays active.
	/// </summary>
	public void SetInfoData(TextNoticeItem kListItem)
	{
		if(this.selectItem != null)  { this.selectItem.SetSelected(false); }
		this.selectItem = kListItem;
		SetNotice( kListItem.ulIndexNumber );
		kListItem.gameObject.SetActiveRecursively(true);
	}
}
