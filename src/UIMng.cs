/*
 * Builds and owns the UI hierarchy. Initialize creates a 2D root, a 3D root and a cutscene root,
 * each with its camera, and places a Managed and a Non-Managed root under the 2D and 3D cameras.
 * LoadUI rebuilds the Managed roots and creates the prefabs that the ui table lists for the
 * current scene type, through CreateUIUseUITable, which parents, hides and sets up each one.
 * FindUI resolves slash paths across the four roots, EnableAllCollision turns colliders off and
 * back on through a recorded tree, and Process turns each camera on only while something under it
 * is active. Initialize must run before the rest, which read the cameras and roots it sets.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using LitJson;

public class UIMng : Singleton<UIMng>
{
#region field
	GameObject m_UIRoot;
	GameObject m_UIRoot3D;
	GameObject m_ManagedRoot;
	GameObject m_ManagedRoot3D;
	GameObject m_CutSceneRoot;
	GameObject m_Gesture;
	UIRoot uiRoot;
	/// <summary>
	/// Holds one recorded tree per top-level UI whose colliders EnableAllCollision(false) switched
	/// off. EnableAllCollision(true) walks these trees to restore the colliders, then clears the
	/// list.
	/// </summary>
	List<ChildActiveInfo> listHideObject = new List<ChildActiveInfo>();
#endregion
#region property
	public Camera UICamera { get; set; }
	public Camera UICamera3D { get; set; }
	public Camera UICameraCutScene { get; set; }
	public GameObject UserRoot { get; set; }
	public GameObject UserRoot3D { get; set; }
	public GameObject ManagedRoot { get { return m_ManagedRoot; } }
	public GameObject ManagedRoot3D { get { return m_ManagedRoot3D; } }
	/// <summary>
	/// Passes straight through to the UIRoot found in Initialize, so it is usable only after
	/// Initialize.
	/// </summary>
	public int ManualHeight { get { return uiRoot.manualHeight; } set { uiRoot.manualHeight = value; } }
	public bool IsInitialized { get; private set; }
	/// <summary>
	/// Holds the last value passed to EnableAllCollision, and is false before the first call.
	/// </summary>
	public bool enableAllCollision { get; protected set; }
#endregion
	private UIMng()
	{
	}
	/// <summary>
	/// Clipping is set to None only for the ResetPosition call, then the saved mode is put back.
	/// When the panel is null, ResetPosition still runs and nothing is restored.
	/// </summary>
	static public void ResetPositionIgnoreWithoutSoftClilp( UIDraggablePanel draggablePanel )
	{
		if( null == draggablePanel )
			return;

		UIPanel target = draggablePanel.panel;
		UIDrawCall.Clipping historicalClip = UIDrawCall.Clipping.None;
		if( null != target )
		{
			historicalClip = target.clipping;
			target.clipping = UIDrawCall.Clipping.None;
		}

		draggablePanel.ResetPosition();

		if( null != target )
			target.clipping = historicalClip;
	}
	/// <summary>
	/// Roots left from an earlier call are destroyed first, so calling this again rebuilds one set
	/// instead of adding a second.
	/// </summary>
	public void Initialize()
	{
		if( m_UIRoot != null )
			GameObject.DestroyImmediate( m_UIRoot );
		if( m_UIRoot3D != null )
			GameObject.DestroyImmediate( m_UIRoot3D );
		if( m_CutSceneRoot != null )
			GameObject.DestroyImmediate( m_CutSceneRoot );
		if( m_Gesture != null )
			GameObject.DestroyImmediate( m_Gesture );
	
		GameObject go = Singleton<EtResMng>.Instance.Load<GameObject>( "UI/UIRoot" );
		m_UIRoot = SundriesFunc.Instantiate( go );
		m_UIRoot.transform.position = new Vector3( 0, 10000, 0 );
		UICamera = m_UIRoot.GetComponentInChildren<Camera>();

		uiRoot = m_UIRoot.GetComponent<UIRoot>();

		// Managed holds UI created from the ui table, which DestroyUIList and DestroyManaged
		// clear. Non-Managed (UserRoot) survives both, but FindUI, EnableAllCollision and Process
		// still look at it.
		m_ManagedRoot = new GameObject( "Managed" );
		m_ManagedRoot.layer = LayerMask.NameToLayer( "gui" );
		m_ManagedRoot.transform.parent = UICamera.transform;
		m_ManagedRoot.transform.localScale = Vector3.one;
		m_ManagedRoot.transform.localPosition = Vector3.zero;

		UserRoot = new GameObject( "Non-Managed" );
		UserRoot.layer = LayerMask.NameToLayer( "gui" );
		UserRoot.transform.parent = UICamera.transform;
		UserRoot.transform.localScale = Vector3.one;
		UserRoot.transform.localPosition = Vector3.zero;

		go = Singleton<EtResMng>.Instance.Load<GameObject>( "UI/UIRoot3D" );
		m_UIRoot3D = SundriesFunc.Instantiate( go );
		m_UIRoot3D.transform.position = new Vector3( 0, -10000, 0 );
		UICamera3D = m_UIRoot3D.GetComponentInChildren<Camera>();

		m_ManagedRoot3D = new GameObject( "Managed" );
		m_ManagedRoot3D.layer = LayerMask.NameToLayer( "gui" );
		m_ManagedRoot3D.transform.parent = UICamera3D.transform;
		m_ManagedRoot3D.transform.localPosition = Vector3.zero;

		UserRoot3D = new GameObject( "Non-Managed" );
		UserRoot3D.layer = LayerMask.NameToLayer( "gui" );
		UserRoot3D.transform.parent = UICamera3D.transform;
		UserRoot3D.transform.localPosition = Vector3.zero;

		// The cutscene root is a second copy of the UI/UIRoot prefab, renamed and given its own
		// camera.
		go = Singleton<EtResMng>.Instance.Load<GameObject>( "UI/UIRoot" );
		m_CutSceneRoot = SundriesFunc.Instantiate( go );
		m_CutSceneRoot.name = "UICutsceneRoot";
		m_CutSceneRoot.transform.position = new Vector3( 0f , 20000f , 0f );
		UICameraCutScene = m_CutSceneRoot.GetComponentInChildren<Camera>();

		if(GameDefine.isCheckFPS)
		{
			LoadFPSCheckUI();
		}

		GameObject goGesture = Singleton<EtResMng>.Instance.Load<GameObject>( "Controller/Gesture" );
		m_Gesture = SundriesFunc.Instantiate( goGesture );
		// Only screens taller relative to their width than about 2:3 change these sizes. At
		// 1024x768, 768/1024 = 0.75, so the size becomes 1.5 × 0.75 = 1.125. At 1920x1080 the
		// ratio is 0.5625, and the prefab's sizes stay.
		if((float)UnityEngine.Screen.height / (float)UnityEngine.Screen.width > 0.666f)
		{
			UICamera3D.orthographicSize = (1.5f * ((float)UnityEngine.Screen.height / (float)UnityEngine.Screen.width));
			UICameraCutScene.orthographicSize = (1.5f * ((float)UnityEngine.Screen.height / (float)UnityEngine.Screen.width));
		}

		// These roots outlive scene loads. They go away only through Uninitialize or a new
		// Initialize, and the cutscene root also through DestroyManaged.
		DontDestroyOnLoad( m_UIRoot );
		DontDestroyOnLoad( m_UIRoot3D );
		DontDestroyOnLoad( m_CutSceneRoot );
		DontDestroyOnLoad( m_Gesture );

		Debug.LogWarning( "Initialzie UI Manager" );
		IsInitialized = true;
	}
	/// <summary>
	/// IsInitialized is cleared first, so FindUI and Process stop touching the roots. The fields
	/// still point at destroyed objects, which Unity's == null treats as null in Initialize's
	/// checks.
	/// </summary>
	public void Uninitialize()
	{
		IsInitialized = false;

		GameObject.DestroyImmediate( m_Gesture );
		GameObject.DestroyImmediate( m_CutSceneRoot );
		GameObject.DestroyImmediate( m_UIRoot );
		GameObject.DestroyImmediate( m_UIRoot3D );

		Debug.LogWarning( "Finalize UI Manager" );
	}
	/// <summary>
	/// Always removes child 0 and checks childCount again, since DestroyImmediate detaches the
	/// child at once. Stepping an index forward while deleting would skip children. Only the 2D
	/// Managed root is emptied.
	/// </summary>
	public void DestroyUIList()
	{
		Transform trManaged = m_ManagedRoot.transform;
		Transform child = null;

		while( true )
		{
			if( trManaged.childCount > 0 )
			{
				child = trManaged.GetChild( 0 );
				GameObject.DestroyImmediate( child.gameObject );
			}
			else
				break;
		}
	}
	/// <summary>
	/// Finds the ui table row whose name equals szPath, then instantiates UI/&lt;name&gt;, parents
	/// it and leaves it inactive. Returns false when the row, the prefab or the instance is
	/// missing.
	/// </summary>
	public bool LoadDeactiveUI( string szPath )
	{
		Debug.LogError( "!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!! DO NOT USE OLD UIMng !!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!\n" );
		EtTable table = Singleton<DnTableMng>.Instance.GetTable( "ui" );
		THui ti  = table.Value2Item( "name" , szPath ) as THui;

		if( ti == null )
			return false;

		GameObject go = Singleton<EtResMng>.Instance.Load<GameObject>( "UI/"+ti.name );
		if( go == null )
			return false;

		GameObject child = SundriesFunc.Instantiate( go );

		if( child == null )
			return false;

		// Keeps only the file part, so "Popup/ShopUI" becomes "ShopUI". FindUI matches against
		// this name.
		child.name = System.IO.Path.GetFileNameWithoutExtension( ti.name );

		List<UIAnchor> list = SundriesFunc.GetComponents<UIAnchor>( child , false );
		// Parenting happens only inside the anchor loop. A prefab with no UIAnchor, or a missing
		// UICamera, stays unparented at the scene root.
		if( UICamera )
		{
			for( int n = 0 ; n < list.Count ; ++n )
			{
				if( child != null )
				{
					// The UI goes under the cutscene camera only when that camera is the one
					// active of the three; otherwise it goes under the 2D Managed root.
					if(!UICamera.gameObject.activeSelf && !UICamera3D.gameObject.activeSelf && UICameraCutScene.gameObject.activeSelf)
					{
						list[n].uiCamera = UICameraCutScene;
						child.transform.parent = UICameraCutScene.transform;
					}
					else
					{
						list[n].uiCamera = UICamera;
						child.transform.parent = m_ManagedRoot.transform; 
					}
				}

				// A depth of 3 gives each anchor a depthOffset of -1.2 and a local z of -300. A
				// depth of 0 leaves both untouched.
				if( ti.depth != 0 )
				{
					list[n].depthOffset = -0.4f * (float)ti.depth;
					Vector3 localPos = list[n].transform.localPosition;
					localPos.z = ti.depth*-100f;
					list[n].transform.localPosition = localPos;
				}
			}
		}

		child.transform.localScale = Vector3.one;
		child.SetActive( false );

		return true;
	}
	/// <summary>
	/// bShow is also passed as aciveRec, so CreateUI(path, false) never hits the early exit. It
	/// returns an instance hidden with SetActive(false) on the root only.
	/// </summary>
	public GameObject CreateUI( string szPath , bool bShow = true )
	{
		return CreateUIUseUITable( szPath , bShow , false, 0f, false, bShow );
	}
	/// <summary>
	/// Returns null without loading when the UI is hidden, 2D and not begin-disabled, with aciveRec
	/// true. A ui table column of "0;0" therefore creates nothing.
	/// </summary>
	GameObject CreateUIUseUITable( string szPath , bool bShow = true , bool b3DUI = false , float fDepth = 0f , bool bBeginDisable = false, bool aciveRec = true )
	{
		if( !bShow && !b3DUI && !bBeginDisable && aciveRec )
			return null;

		if( szPath.Contains( "view" ) )
		{
			Debug.Log( "CreateUI szPath : " + szPath );
		}

		GameObject go = Singleton<EtResMng>.Instance.Load<GameObject>( "UI/" + szPath );
		if( go == null )
		{
			return null;
		}

		GameObject child = SundriesFunc.Instantiate( go );
		if( child == null )
		{
			return null;
		}

		child.name = System.IO.Path.GetFileNameWithoutExtension( szPath );

		List<UIAnchor> list = SundriesFunc.GetComponents<UIAnchor>( child , false );

		// Parenting is repeated for every anchor and skipped for prefabs without one. b3DUI picks
		// the 3D camera and root instead of the 2D ones.
		foreach( UIAnchor panel in list )
		{
			if(!UICamera.gameObject.active && !UICamera3D.gameObject.active && UICameraCutScene.gameObject.active)
			{
				panel.uiCamera = UICameraCutScene;
				child.transform.parent = UICameraCutScene.transform;
			}
			else
			{
				panel.uiCamera = b3DUI ? UICamera3D : UICamera;
				child.transform.parent = b3DUI ? m_ManagedRoot3D.transform : m_ManagedRoot.transform;
			}

			// A fractional depth such as 2.5 gives a depthOffset of -1.0 and a local z of -250.
			if( fDepth != 0 )
			{
				panel.depthOffset = -0.4f * fDepth;
				Vector3 localPos = panel.transform.localPosition;
				localPos.z = fDepth*-100f;
				panel.transform.localPosition = localPos;
			}
		}

		child.transform.localScale = Vector3.one;
		// aciveRec picks between deactivating the whole hierarchy and only the root. Deactivating
		// only the root keeps the children's own active flags for when the root is shown again.
		if( !bShow )
		{
			if( aciveRec ) 
			{
				child.SetActiveRecursively( bShow );
			}
			else
			{
				child.SetActive(bShow);
			}
		}

		if( bBeginDisable )
		{
			_BeginDisable( szPath , child ); 
		}

		// The lookup key is child.name, the file name without extension.
		_ButtonOperatorHelper( child.name, child );

		return child;
	}
	/// <summary>
	/// Unlike Initialize, this keeps the UIRoot objects, UserRoot, UserRoot3D and the gesture
	/// object, and replaces only the Managed roots and the cutscene root. IsInitialized is false
	/// only while the old roots are destroyed; it becomes true again before the new ones exist.
	/// </summary>
	void DestroyManaged()
	{
		IsInitialized = false;

		if( m_ManagedRoot != null )
			GameObject.DestroyImmediate( m_ManagedRoot );
		if( m_ManagedRoot3D != null )
			GameObject.DestroyImmediate( m_ManagedRoot3D );

		if( m_CutSceneRoot != null )
			GameObject.DestroyImmediate( m_CutSceneRoot );

		IsInitialized = true;

		m_ManagedRoot = new GameObject( "Managed" );
		m_ManagedRoot.layer = LayerMask.NameToLayer( "gui" );
		m_ManagedRoot.transform.parent = UICamera.transform;
		m_ManagedRoot.transform.localScale = Vector3.one;
		m_ManagedRoot.transform.localPosition = Vector3.zero;

		// Both UI cameras are switched on again. The next Process call then decides whether each
		// stays on.
		UICamera.enabled = true;

		m_ManagedRoot3D = new GameObject( "Managed" );
		m_ManagedRoot3D.layer = LayerMask.NameToLayer( "gui" );
		m_ManagedRoot3D.transform.parent = UICamera3D.transform;
		m_ManagedRoot3D.transform.localPosition = Vector3.zero;

		UICamera3D.enabled = true;

		GameObject go = Singleton<EtResMng>.Instance.Load<GameObject>( "UI/UIRoot" );
		m_CutSceneRoot = SundriesFunc.Instantiate( go );
		m_CutSceneRoot.name = "UICutsceneRoot";
		m_CutSceneRoot.transform.position = new Vector3( 0f , 20000f , 0f );
		UICameraCutScene = m_CutSceneRoot.GetComponentInChildren<Camera>();

		// The FPS UI lived under the Managed root that was just destroyed, so it is created again.
		if(GameDefine.isCheckFPS)
		{
			LoadFPSCheckUI();
		}
	}
	/// <summary>
	/// Each ui table row can create its UI twice: once from the "none" column and once from the
	/// current scene type's column. Each column is a ';'-separated string whose first, second and
	/// optional third values set show, 3D and begin-disable. For example, "1;0;1" gives a shown 2D
	/// UI whose buttons are disabled on its first creation.
	/// </summary>
	public void LoadUI()
	{
		DestroyManaged();

		EtTable table = Singleton<DnTableMng>.Instance.GetTable( "ui" );

		foreach( THui ti in table.GetItemList() )
		{
			string p  = ti.name;
			// An empty column splits into one element, so it creates nothing.
			string[] e = ti.none.Split( new char[]{';'} );

			if( e.Length >= 2 )
			{
				// In this column, any first value other than "0" shows the UI. "2;0" creates it
				// shown, with aciveRec false.
				bool bBeginDisable = e.Length >= 3 ? e[2].Equals(  "1" )  : false;
				CreateUIUseUITable( p , !e[0].Equals( "0" ) , e[1].Equals( "1" ) , ti.depth , bBeginDisable , !e[0].Equals( "2" ) );
			}

			// For a scene type not listed below, e keeps the "none" column's values, which are
			// then applied a second time.
			switch( DnMainFrame.sceneType )
			{
			case DnMainFrame.SceneType.title :
				e = ti.title.Split( new char[]{';'} );
				break;
			case DnMainFrame.SceneType.login :
				e = ti.login.Split( new char[]{';'} );
				break;
			case DnMainFrame.SceneType.createCharacter :
				e = ti.createCharacter.Split( new char[]{';'} );
				break;
			case DnMainFrame.SceneType.village :
				e = ti.village.Split( new char[]{';'} );
				break;
			case DnMainFrame.SceneType.dungeon :
				e = ti.dungeon.Split( new char[]{';'} );
				break;
			case DnMainFrame.SceneType.tutorial :
				e = ti.tutorial.Split( new char[]{';'} );
				break;
			case DnMainFrame.SceneType.loading :
				e = ti.loading.Split( new char[]{';'} );
				break;
			case DnMainFrame.SceneType.pvp :
				e = ti.pvp.Split( new char[]{';'} );
				break;
			case DnMainFrame.SceneType.altarofdragon :
				e = ti.altarofdragon.Split( new char[]{';'} );
				break;
			}

			if( e.Length >= 2 )
			{
				bool bBeginDisable = e.Length >= 3 ? e[2].Equals(  "1" )  : false;
				// Here only "1" shows the UI. "2" creates it hidden by SetActive(false) on the
				// root. "0" with 2D and no begin-disable is skipped by the early exit.
				CreateUIUseUITable( p , e[0].Equals( "1" ) , e[1].Equals( "1" ) , ti.depth , bBeginDisable , !e[0].Equals( "2" ));
			}
		}

	}
	/// <summary>
	/// Searches Managed, Managed 3D, Non-Managed and Non-Managed 3D in that order. A name found
	/// under several roots resolves to the first of them.
	/// </summary>
	public GameObject FindUI( string name )
	{
		if( IsInitialized == false )
			return null;

		GameObject check = FindUI( m_ManagedRoot , name , true );

		if( check != null )
			return check;

		check = FindUI( m_ManagedRoot3D , name , true );

		if( check != null )
			return check;

		check = FindUI( UserRoot , name , true );

		if( check != null )
			return check;

		check = FindUI( UserRoot3D , name , true );

		if( check != null )
			return check;

		return null;
	}
	/// <summary>
	/// name is a '/' path. For "ShopUI/Panel/Button", the root call tries each direct child with
	/// the full path. A child named ShopUI passes "Panel/Button" on to its own children, and so on
	/// until the last segment's node is returned. Only the root level looks past a name that
	/// doesn't match, so each segment must name a direct child of the one before.
	/// </summary>
	GameObject FindUI( GameObject obj , string name , bool root )
	{
		if( obj == null )
			return null;

		if( string.IsNullOrEmpty( name ) )
			return null;

		string[] keyword = name.Split( new char[]{'/'} );

		if( obj.name == keyword[0] )
		{
			if( keyword.Length > 1 )
			{
				System.Text.StringBuilder builder = new System.Text.StringBuilder();
		
				for( int n=1 ; n<keyword.Length ; ++n )
				{
					builder.Append( keyword[n] );
					if( n != keyword.Length - 1 )
						builder.Append( "/" );
				}

				Transform parentTrans = obj.transform;

				for( int n=0 ; n<parentTrans.GetChildCount() ; ++n )
				{
					GameObject check = FindUI( parentTrans.GetChild( n ).gameObject , builder.ToString(), false );
					if( check )
						return check;
				}//end for
			}
			else
			{
				return obj;
			}	
		}
		else if( root )
		{
			Transform parentTrans = obj.transform;

			for( int n=0 ; n<parentTrans.GetChildCount() ; ++n )
			{
				GameObject check = FindUI( parentTrans.GetChild( n ).gameObject , name, false );
				if( check )
					return check;
			}//end for
		}

		return null;
	}

	/// <summary>
	/// With false, every enabled collider under the four roots is switched off and recorded, except
	/// in top-level children named in ignoreUIName; with true, only the recorded colliders come
	/// back. A second false call finds those colliders already off and adds records that restore
	/// nothing.
	/// </summary>
	public void EnableAllCollision( bool enable, string[] ignoreUIName = null )
	{
		enableAllCollision = enable;

		if( enable == true )
		{
			foreach( ChildActiveInfo listHideObjectData in listHideObject ) {
				ReleaseActiveInDepth( listHideObjectData );
			}

			listHideObject.Clear();
		}
		else
		{
			EnableAllCollision( m_ManagedRoot, ignoreUIName );
			EnableAllCollision( m_ManagedRoot3D, ignoreUIName );
			EnableAllCollision( UserRoot, ignoreUIName );
			EnableAllCollision( UserRoot3D, ignoreUIName );
		}
	}

	/// <summary>
	/// ignoreUIName is compared by exact name against each root's direct children only.
	/// </summary>
	void EnableAllCollision( GameObject parentObject, string[] ignoreUIName = null )
	{
		for( int i = 0; i < parentObject.transform.GetChildCount(); i++ ) {
			GameObject childObj = parentObject.transform.GetChild( i ).gameObject;

			if( ignoreUIName != null && Array.FindIndex( ignoreUIName, p => p == childObj.name ) != -1 ) {
				continue;
			}

			ChildActiveInfo node = new ChildActiveInfo();
			node.obj = parentObject.transform.GetChild(i).gameObject;

			MakeActiveInDepth( node );
			listHideObject.Add( node );
		}
	}

	/// <summary>
	/// An inactive object and its whole subtree are skipped, so colliders under hidden UI are
	/// neither switched off nor restored later.
	/// </summary>
	void MakeActiveInDepth( ChildActiveInfo info )
	{
		if( !info.obj.active )
			return;

		for( int i = 0; i < info.obj.transform.GetChildCount(); i++ ) 
		{
			ChildActiveInfo node = new ChildActiveInfo();
			node.obj = info.obj.transform.GetChild(i).gameObject;

			MakeActiveInDepth( node );
			info.listChild.Add( node );
		}

		Collider collider = SundriesFunc.GetComponent<Collider>( info.obj );

		// bActivate marks only the colliders this pass turned off, so colliders that were already
		// disabled stay disabled on release.
		if( collider != null && collider.enabled == true )
		{
			info.bActivate = true;
			collider.enabled = false;
		}
	}

	/// <summary>
	/// Walks the recorded tree, not the live hierarchy, so objects added after disabling are left
	/// alone. Objects destroyed in between fail the info.obj null check.
	/// </summary>
	void ReleaseActiveInDepth( ChildActiveInfo info )
	{
		for( int i = 0; i < info.listChild.Count; i++ ) {
			if( info.listChild[i] == null )
				continue;

			ReleaseActiveInDepth( info.listChild[i] );
		}

		if( info.bActivate == true && info.obj != null )
		{
			Collider collider = SundriesFunc.GetComponent<Collider>( info.obj );

			if( collider != null )
			{
				collider.enabled = true;
			}
		}
	}

	/// <summary>
	/// Each window is checked through its own instance flag. MissionListUI gets Open(false,
	/// ePERIOD.NONE) rather than a close call, and the quick menu is closed only while it is open.
	/// </summary>
	public void ResetUI() //frieds list 같은 애들의 연출을 맞춰줌.
	{
		if( null != FriendListUI.Instance )
		{
			FriendListUI.Instance.OnClose();
		}

		if( true == MissionListUI._IS_INSTANCED )
		{
			MissionListUI.Instance.Open( false, DnAchievement.ePERIOD.NONE );
		}

		if( true == MonsterCollectionUI._IS_INSTANCED )
		{
			MonsterCollectionUI.Instance.Close();
		}
		
		if( true == MonsterCollectionInfoUI._IS_INSTANCED )
		{
			MonsterCollectionInfoUI.Instance.Close();
		}

		if( true == HUD_Quick_Menu._IS_INSTANCED && true == HUD_Quick_Menu.Instance.IsOpen )
		{
			HUD_Quick_Menu.Instance.Close_OpenBtn( null );
		}
	}

	/// <summary>
	/// Each call re-evaluates which UI cameras render and whether the gesture object is active.
	/// Nothing happens while IsInitialized is false.
	/// </summary>
	public void Process()
	{
		if( IsInitialized == false )
			return;

		ProcessEnableCamera( UICamera , ManagedRoot , UserRoot );
		ProcessEnableCamera( UICamera3D , ManagedRoot3D , UserRoot3D );
		// The cutscene camera has no Managed roots, so the null, null path checks its direct
		// children.
		if( UICameraCutScene != null )
			ProcessEnableCamera( UICameraCutScene , null , null );

		// Gesture stays active only with at least one event handler and outside dungeon scenes.
		bool enableGesture = true;
		if( Gesture.eventHandlerCount <= 0)
			enableGesture = false;
		if( DnMainFrame.sceneType == DnMainFrame.SceneType.dungeon )
		{
			enableGesture = false;
		}
		m_Gesture.SetActiveRecursively( enableGesture );
	}

	/// <summary>
	/// A camera with no children is switched off. When roots are given, only their direct children
	/// count, so a camera whose sole children are two empty roots is disabled. A single active
	/// popup under Managed keeps UICamera on.
	/// </summary>
	void ProcessEnableCamera( Camera camera , GameObject root1 , GameObject root2)
	{
		Transform trCamera = camera.transform;

		if( trCamera.GetChildCount() == 0 )
			camera.enabled = false;
		else
		{
			bool bCheck = false;

			if( root1 == null && root2 == null)
			{
				for( int n=0 ; n<trCamera.GetChildCount() ; ++n )
				{
					if( trCamera.GetChild( n ).gameObject.active )
					{
						bCheck = true;
						break;
					}
				}
			}
			else
			{
				trCamera = root1.transform;

				for( int n=0 ; n<trCamera.GetChildCount() ; ++n )
				{
					if( trCamera.GetChild( n ).gameObject.active )
					{
						bCheck = true;
						break;
					}
				}

				if( !bCheck)
				{
					trCamera = root2.transform;

					for( int n=0 ; n<trCamera.GetChildCount() ; ++n )
					{
						if( trCamera.GetChild( n ).gameObject.active )
						{
							bCheck = true;
							break;
						}
					}
				}
			}

			camera.enabled = bCheck;
		}
	}

	/// <summary>
	/// For each operator row with a _Parameter2 that names a child of goUI, one
	/// ButtonOperatorHelper is attached or reused there and the row is added to it. Several rows
	/// naming the same child share one helper, and refUI is set to goUI each time.
	/// </summary>
	public void _ButtonOperatorHelper( string strUI, GameObject goUI )
	{
		if( !Task<OperatorTask> .IsValid() )
			return;

		List<THoperator> l = Task<OperatorTask> .Instance.FindButtonOperator( strUI );
		if( l == null || l.Count == 0 )
			return;

		foreach( THoperator kElement in l )
		{
			if( string.IsNullOrEmpty( kElement._Parameter2 ) == true )
				continue;

			GameObject goObj = SundriesFunc.FindChildObject( goUI, kElement._Parameter2 );
			if( null == goObj )
				continue;

			ButtonOperatorHelper _kHelper = goObj.gameObject.GetComponent<ButtonOperatorHelper>();
			if( null == _kHelper )
			{
				_kHelper  = goObj.gameObject.AddComponent<ButtonOperatorHelper>();
			}
			_kHelper.AddOperator( kElement );
			_kHelper.refUI = goUI;
		}
	}

	void _BeginDisable( string strUI , GameObject goUI )
	{
		// The key joins the player prefix, the scene type name and the UI path, for example
		// prefix_village_LobbyMenu. Disabling therefore happens once per player, scene type and
		// UI, and the flag is written before any component is touched.
		string strKey = string.Format( "{0}_{1}_{2}" , DnGameAttribute.PlayerPrefsUniqueKey() , DnMainFrame.sceneType , strUI );

		if( 0 < PlayerPrefs.GetInt( strKey , 0 ) ) {
			return;
		}

		// 이미 하나라도 열었다면 세이브해준다
		PlayerPrefs.SetInt( strKey , 1 );

		// 한번만 실행
		List< UIButtonColor > ltUIButtonColor = SundriesFunc.GetComponentsInChildren<UIButtonColor>( goUI, null, false );
		if( 0 < ltUIButtonColor.Count ) {
			foreach( UIButtonColor uiButtonColor in ltUIButtonColor ) {
				uiButtonColor.enabled = false;
			}
		}

		List< UIImageButton > ltUIImageButton = SundriesFunc.GetComponentsInChildren<UIImageButton>( goUI, null, false );
		if( 0 < ltUIImageButton.Count ) {
			foreach( UIImageButton uiImageButton in ltUIImageButton ) {
				uiImageButton.enabled = false;
			}
		}
	}

	// 로비에서 열고닫고를 하기위해서 여기에 의뢰버튼의 출력여부를 저장해 두자
	Dictionary< string, bool > m_dicLobbyButtonVisibleState = new Dictionary<string, bool>(); // 버튼 이름 , 보여줘야하는가? 숨겨져있는가?

	/// <summary>
	/// The state lives only in this dictionary, not in PlayerPrefs, although the key is built the
	/// same way. A repeat call for the same name overwrites the earlier value.
	/// </summary>
	public void SaveButtonIsVisible( string strButtonName , bool bVisible )
	{
		// 저장
		string strKey = string.Format( "ButtonState_{0}" , strButtonName );

		if( !m_dicLobbyButtonVisibleState.ContainsKey( strKey ) ) {
			m_dicLobbyButtonVisibleState.Add( strKey , bVisible );
		}
		else {
			m_dicLobbyButtonVisibleState[ strKey ] = bVisible;
		}
	}

	/// <summary>
	/// A saved false and a name never saved both return false, so callers can't tell them apart.
	/// </summary>
	public bool CheckButtonIsVisible( string strButtonName )
	{
		// 버튼 이름 + Visible로 저장되어 있다면 true
		// 저장이 되어 있지 않다면 훌스
		string strKey = string.Format( "ButtonState_{0}" , strButtonName );

		if( m_dicLobbyButtonVisibleState.ContainsKey( strKey ) ) {
			return m_dicLobbyButtonVisibleState[ strKey ];
		}

		return false;
	}

	/// <summary>
	/// One node per GameObject visited by MakeActiveInDepth. listChild mirrors the children that
	/// existed at recording time, and the constructor makes it an empty list rather than null, even
	/// for leaves.
	/// </summary>
	class ChildActiveInfo 
	{
		public GameObject obj;
		public bool bActivate;
		public List<ChildActiveInfo> listChild;

		public ChildActiveInfo()
		{
			listChild = new List<ChildActiveInfo>();
		}
	}

	/// <summary>
	/// Parents the FPS display under the 2D Managed root with a fixed depthOffset of -8 (-0.4 ×
	/// 20). It needs m_ManagedRoot, UICamera and a UIAnchor on the prefab root. DestroyUIList and
	/// DestroyManaged remove it along with the other Managed UI.
	/// </summary>
	public void LoadFPSCheckUI()
	{
		GameObject go = Singleton<EtResMng>.Instance.Load<GameObject>( "UI/FPSCheckUI" ); 
		GameObject child = SundriesFunc.Instantiate( go );

		DontDestroyOnLoad( child );

		child.transform.parent = m_ManagedRoot.transform; 
		child.transform.localScale = Vector3.one;

		UIAnchor panel = SundriesFunc.GetComponent<UIAnchor>( child );

		panel.uiCamera = UICamera;
		panel.depthOffset = -0.4f * 20;
	}
}
