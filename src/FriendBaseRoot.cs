using UnityEngine;

/// <summary>
/// The part of the friend screen that lists the accounts of a tab: its draggable panel and the
/// grid of FriendListItem rows under it, which FriendListUI fills.
/// </summary>
public class FriendBaseRoot : MonoBehaviour
{
	public UIDraggablePanel m_DragPanel;
	public UIGrid m_grid;

	void Awake()
	{
		if( m_DragPanel == null )
			m_DragPanel = SundriesFunc.GetComponentInChildren<UIDraggablePanel>( gameObject, null, true );
		if( m_grid == null )
			m_grid = SundriesFunc.GetComponentInChildren<UIGrid>( gameObject, null, true );
	}
}
