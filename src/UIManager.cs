using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The manager of the newer UI generation. A screen is the view UI/NewUI/<name>, where name is its
/// UIList entry; it is loaded once, put under UIMng's UI camera beside the panels that UIMng does
/// not manage (so it outlives UIMng.LoadUI and scene loads), and shown and hidden from then on.
/// The open screens (GeneralUI) form a stack: the one opened last is the current one, the screen
/// it covers is hidden while it is covered unless its hideInStack is off, and closing the current
/// screen shows the one below again (StackOpen).
/// </summary>
public class UIManager : MonoSingleton<UIManager>
{
	const string UI_PATH = "UI/NewUI/";

	Dictionary<string, GameObject> m_dicUI = new Dictionary<string, GameObject>();
	List<GeneralUI> m_lstStack = new List<GeneralUI>();
	GameObject m_goGaugeRoot;

	public Camera UICamera
	{
		get { return Singleton<UIMng>.Instance.UICamera; }
	}

	/// <summary>
	/// The root of the gauges (HUD) beside the screens; the back key leads to the quit box only
	/// while it is shown.
	/// </summary>
	public GameObject gaugeRoot
	{
		get
		{
			if( m_goGaugeRoot == null )
			{
				m_goGaugeRoot = new GameObject( "GaugeRoot" );
				_AttachToRoot( m_goGaugeRoot );
			}
			return m_goGaugeRoot;
		}
	}

	/// <summary>
	/// Loads the view UI/NewUI/strName once and keeps its object, inactive, under the UI root.
	/// The object wakes as it is made. False when there is no such view.
	/// </summary>
	public bool Load( string strName )
	{
		GameObject go;
		if( m_dicUI.TryGetValue( strName, out go ) && go != null )
			return true;

		GameObject prefab = Singleton<EtResMng>.Instance.Load<GameObject>( UI_PATH + strName );
		if( prefab == null )
			return false;

		go = SundriesFunc.Instantiate( prefab );
		if( go == null )
			return false;

		go.name = strName;
		_AttachToRoot( go );
		go.SetActive( false );

		m_dicUI[strName] = go;
		return true;
	}

	/// <summary>
	/// The component T of a loaded screen; null when the screen is not loaded.
	/// </summary>
	public T GetUIComponent<T>( UIList eUI ) where T : Component
	{
		GameObject go;
		if( !m_dicUI.TryGetValue( eUI.ToString(), out go ) || go == null )
			return null;

		return go.GetComponent<T>();
	}

	/// <summary>
	/// Opens the screen (loading it the first time) as the current one and returns it. A screen
	/// that is open already is brought on top of the stack; Open runs each time.
	/// </summary>
	public GeneralUI OpenUI( UIList eUI )
	{
		if( !Load( eUI.ToString() ) )
		{
			Debug.LogError( "UIManager.OpenUI : no view " + UI_PATH + eUI );
			return null;
		}

		GeneralUI ui = GetUIComponent<GeneralUI>( eUI );
		if( ui == null )
		{
			Debug.LogError( "UIManager.OpenUI : " + eUI + " is not a GeneralUI" );
			return null;
		}

		GeneralUI cur = _CurUI();
		if( cur != ui )
		{
			m_lstStack.Remove( ui );
			if( cur != null && cur.hideInStack )
				cur.gameObject.SetActive( false );
			m_lstStack.Add( ui );
		}

		ui.Open();
		return ui;
	}

	/// <summary>
	/// Closes the current screen as its close button would (OnClose).
	/// </summary>
	public void CloseUI()
	{
		GeneralUI cur = _CurUI();
		if( cur != null )
			cur.OnClose();
	}

	/// <summary>
	/// Closes the screen as its close button would (OnClose), when it is open.
	/// </summary>
	public void CloseUI( UIList eUI )
	{
		GeneralUI ui = GetUIComponent<GeneralUI>( eUI );
		if( ui != null && ui.isActive )
			ui.OnClose();
	}

	/// <summary>
	/// Whether the screen is loaded and shown.
	/// </summary>
	public bool IsActiveUI( UIList eUI )
	{
		GameObject go;
		return m_dicUI.TryGetValue( eUI.ToString(), out go ) && go != null && go.activeSelf;
	}

	/// <summary>
	/// Whether the screen is the current one, on top of the stack.
	/// </summary>
	public bool IsCurUI( UIList eUI )
	{
		GeneralUI cur = _CurUI();
		return cur != null && cur == GetUIComponent<GeneralUI>( eUI );
	}

	/// <summary>
	/// Whether the screen is open, on top of the stack or under other screens.
	/// </summary>
	public bool ContainsStack( UIList eUI )
	{
		GeneralUI ui = GetUIComponent<GeneralUI>( eUI );
		_CleanStack();
		return ui != null && m_lstStack.Contains( ui );
	}

	/// <summary>
	/// The number of open screens.
	/// </summary>
	public int OpenCount()
	{
		_CleanStack();
		return m_lstStack.Count;
	}

	/// <summary>
	/// GeneralUI.OnClose: takes the screen off the stack; the screen below it, now the current
	/// one, is shown again.
	/// </summary>
	internal void _PopStack( GeneralUI ui )
	{
		bool bWasCur = _CurUI() == ui;
		m_lstStack.Remove( ui );

		GeneralUI cur = _CurUI();
		if( bWasCur && cur != null )
			cur.StackOpen();
	}

	GeneralUI _CurUI()
	{
		_CleanStack();
		return m_lstStack.Count > 0 ? m_lstStack[m_lstStack.Count - 1] : null;
	}

	// Screens destroyed with their root (UIMng.Initialize again, Uninitialize) leave the stack.
	void _CleanStack()
	{
		m_lstStack.RemoveAll( ui => ui == null );
	}

	// Under UIMng's root of the panels it does not manage, so UIMng keeps the UI camera on while a
	// screen shows; under this object while UIMng has no root.
	void _AttachToRoot( GameObject go )
	{
		GameObject root = Singleton<UIMng>.Instance.UserRoot;
		go.transform.parent = root != null ? root.transform : transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
	}
}
