using UnityEngine;

/// <summary>
/// The mailbox of the newer UI generation (UIManager's PostUI): the posts read so far, the
/// newest first, a row each (the view UI/PostBoxItem, PostReadItem), which open their detail
/// when chosen (PostBoxUnSelect closes it again). Opening asks for the first page; dragging the
/// list to its end asks for the next; RefreshCurTap shows the list again as PostTask holds it
/// (after a page or a deletion; a row shows a post taken by itself). The button of all posts takes
/// what every post holds.
/// </summary>
public class PostUI : GeneralUI
{
	public static string _MY_NAME = "PostUI";

	private static PostUI m_Instance = null;

	public static bool _IS_INSTANCED
	{
		get { return m_Instance != null; }
	}

	public static PostUI Instance
	{
		get
		{
			if( m_Instance == null && MonoSingleton<UIManager>.instance.Load( _MY_NAME ) )
				m_Instance = MonoSingleton<UIManager>.instance.GetUIComponent<PostUI>( UIList.PostUI );

			return m_Instance;
		}
	}

	public UIGrid m_grid;
	public UIDraggablePanel m_DragPanel;
	public UILabel m_lblCount;
	public UILabel m_lblEmpty;

	GameObject m_goItemPrefab;

	protected override void Awake()
	{
		base.Awake();
		m_Instance = this;

		if( m_grid == null )
			m_grid = SundriesFunc.GetComponentInChildren<UIGrid>( gameObject, null, true );
		if( m_DragPanel == null && m_grid != null )
			m_DragPanel = NGUITools.FindInParents<UIDraggablePanel>( m_grid.gameObject );
		if( m_DragPanel != null )
			m_DragPanel.onDragFinished = OnDragFinished;

		m_goItemPrefab = Singleton<EtResMng>.Instance.Load<GameObject>( "UI/PostBoxItem" );
	}

	void OnDestroy()
	{
		m_Instance = null;
	}

	public override void Open()
	{
		base.Open();

		RefreshCurTap();
		Task<PostTask>.Instance.RequestPostRead( true );
	}

	/// <summary>
	/// The back button.
	/// </summary>
	public void OnBack()
	{
		OnClose();
	}

	// The detail of the chosen row closes with the mailbox.
	protected override void Close()
	{
		PostBoxUnSelect();
		base.Close();
	}

	/// <summary>
	/// Shows the posts as PostTask holds them.
	/// </summary>
	public void RefreshCurTap()
	{
		if( m_grid == null )
			return;

		DnGUITools.ClearChildren( m_grid.gameObject );

		DnPost[] posts = Task<PostTask>.Instance.GetPostList();
		for( int i = 0; i < posts.Length; ++i )
		{
			GameObject go = DnGUITools.AddChildItem( m_grid.gameObject, m_goItemPrefab, string.Format( "Post_{0:D4}", i ) );
			if( go == null )
				continue;

			PostReadItem item = go.GetComponent<PostReadItem>();
			if( item == null )
				item = go.AddComponent<PostReadItem>();
			item.post = posts[i];

			UIDragPanelContents contents = go.GetComponent<UIDragPanelContents>();
			if( contents != null )
				contents.draggablePanel = m_DragPanel;
		}

		m_grid.Reposition();
		if( m_DragPanel != null )
			m_DragPanel.ResetPosition();

		if( m_lblCount != null )
			m_lblCount.text = string.Format( "{0}/{1}", Task<PostTask>.Instance.dicPost.Count, Task<PostTask>.Instance.totalPostCount );
		if( m_lblEmpty != null )
			m_lblEmpty.enabled = posts.Length == 0;
	}

	/// <summary>
	/// Unchecks the chosen row, which closes its detail.
	/// </summary>
	public void PostBoxUnSelect()
	{
		if( m_grid == null )
			return;

		foreach( DragPanelCheckBox check in m_grid.GetComponentsInChildren<DragPanelCheckBox>() )
		{
			if( check.isChecked )
				check.isChecked = false;
		}
	}

	// The button of all posts.
	void OnAllTakeItem()
	{
		Task<PostTask>.Instance.OnRequestAutoGetItem();
	}

	// The list was dragged: at its end, the next page (while the server has more).
	void OnDragFinished()
	{
		PostTask task = Task<PostTask>.Instance;
		if( task.requestWait || task.dicPost.Count >= task.totalPostCount || m_DragPanel == null )
			return;

		if( UIUtil.IsLastDrag( m_DragPanel.panel, m_DragPanel.bounds ) == UIUtil.DragFinish.Bottom )
			task.RequestPostRead( false );
	}
}
