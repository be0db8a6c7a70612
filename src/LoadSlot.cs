using UnityEngine;

/// <summary>
/// The base of a scrolled list of slots: each slot is a copy of slotPref under the grid, which
/// lies in the draggable panel dragPanal. A subclass sets the three (or the view does) and calls
/// BaseSetting once in its Awake, then AddSlot for each entry and ResetPosition when the list is
/// built.
/// </summary>
public class LoadSlot : MonoBehaviour
{
	public UIDraggablePanel dragPanal;
	public UIGrid grid;
	public GameObject slotPref;

	/// <summary>
	/// Finds the panel and the grid under this object where they are not set: the grid under the
	/// panel, the panel above the grid.
	/// </summary>
	protected virtual void BaseSetting()
	{
		if( dragPanal == null )
		{
			if( grid != null )
				dragPanal = NGUITools.FindInParents<UIDraggablePanel>( grid.gameObject );
			if( dragPanal == null )
				dragPanal = _FirstInChildren<UIDraggablePanel>( gameObject );
		}

		if( grid == null )
		{
			if( dragPanal != null )
				grid = _FirstInChildren<UIGrid>( dragPanal.gameObject );
			if( grid == null )
				grid = _FirstInChildren<UIGrid>( gameObject );
		}
	}

	/// <summary>
	/// A new slot, a copy of slotPref, as the last child of the grid, named by its number there
	/// (CharDragItem1, CharDragItem2, ...) so that each slot can be told apart by its path.
	/// </summary>
	protected GameObject AddSlot()
	{
		if( grid == null || slotPref == null )
			return null;

		GameObject go = NGUITools.AddChild( grid.gameObject, slotPref );
		go.name = slotPref.name + grid.transform.childCount;
		return go;
	}

	/// <summary>
	/// Lays the slots out and scrolls the list back to its start. The list drags only when
	/// isDrag is set (when there are more slots than the window shows).
	/// </summary>
	protected void ResetPosition( bool isDrag )
	{
		if( grid != null )
			grid.Reposition();

		if( dragPanal != null )
		{
			dragPanal.ResetPosition();
			dragPanal.enabled = isDrag;
		}
	}

	static T _FirstInChildren<T>( GameObject go ) where T : Component
	{
		T[] arr = go.GetComponentsInChildren<T>( true );
		return arr.Length > 0 ? arr[0] : null;
	}
}
