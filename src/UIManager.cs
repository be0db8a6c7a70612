using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The manager of the newer UI generation. A screen is the view UI/NewUI/<name>, where name is its
/// UIList entry; it is loaded once, put under UIMng's UI camera beside the panels that UIMng does
/// not manage (so it outlives UIMng.LoadUI and scene loads), and shown and hidden from then on.
/// The open screens (GeneralUI) form a stack: the one opened last is the current one, the screen
/// it covers is hidden while it is covered unless its hideInStack is off, and closing the current
/// screen shows the one below again (StackOpen). A HUD (a screen whose view holds a HUDUI) goes
/// under gaugeRoot instead. The common parts that screens build themselves from (CommonUIList)
/// are the views UI/NewUI/Common/<name>, loaded once and copied where a screen asks.
/// </summary>
public class UIManager : MonoSingleton<UIManager>
{
	const string UI_PATH = "UI/NewUI/";
	const string COMMON_UI_PATH = "UI/NewUI/Common/";

	Dictionary<string, GameObject> m_dicUI = new Dictionary<string, GameObject>();
	Dictionary<CommonUIList, GameObject> m_dicCommonUI = new Dictionary<CommonUIList, GameObject>();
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
		if( go.GetComponent<HUDUI>() != null )
		{
			go.transform.parent = gaugeRoot.transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = Vector3.one;
		}
		else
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
	/// The component T of a loaded HUD (under gaugeRoot); null when it is not loaded.
	/// </summary>
	public T GetHUDComponent<T>( UIList eUI ) where T : Component
	{
		return GetUIComponent<T>( eUI );
	}

	/// <summary>
	/// The view of a common part, loaded once, to copy from (NGUITools.AddChild); null when there
	/// is no such view.
	/// </summary>
	public GameObject GetCommonUIObj( CommonUIList eCommon )
	{
		GameObject prefab;
		if( m_dicCommonUI.TryGetValue( eCommon, out prefab ) && prefab != null )
			return prefab;

		prefab = Singleton<EtResMng>.Instance.Load<GameObject>( COMMON_UI_PATH + eCommon );
		if( prefab == null )
		{
			Debug.LogError( "UIManager.GetCommonUIObj : no view " + COMMON_UI_PATH + eCommon );
			return null;
		}

		m_dicCommonUI[eCommon] = prefab;
		return prefab;
	}

	/// <summary>
	/// A copy of the common part as the last child of parent; null when there is no such view.
	/// </summary>
	public GameObject AddChildCommonUI( CommonUIList eCommon, Transform parent )
	{
		GameObject prefab = GetCommonUIObj( eCommon );
		if( prefab == null )
			return null;

		GameObject go = NGUITools.AddChild( parent != null ? parent.gameObject : null, prefab );
		go.name = eCommon.ToString();
		return go;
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
	/// Takes the screen off the stack at once, without showing the screen below, and destroys it;
	/// the next OpenUI loads it anew. A screen that is left this way cannot be gone back to.
	/// </summary>
	public void StackClearAndDestoryUI( UIList eUI )
	{
		GameObject go;
		if( !m_dicUI.TryGetValue( eUI.ToString(), out go ) )
			return;

		m_dicUI.Remove( eUI.ToString() );
		if( go == null )
			return;

		GeneralUI ui = go.GetComponent<GeneralUI>();
		if( ui != null )
			m_lstStack.Remove( ui );

		Destroy( go );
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
