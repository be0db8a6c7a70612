// Replacement for NGUI's UIDragPanelContents (NGUI 2.x API, with this game's virtual Awake): on an
// item inside a draggable panel, passes the presses and drags that reach the item on to the panel
// (the nearest one above the item, found when the item wakes or, for an item placed after, when
// first touched).
using UnityEngine;

public class UIDragPanelContents : MonoBehaviour
{
	public UIDraggablePanel draggablePanel;

	protected virtual void Awake()
	{
		FindPanel();
	}

	void FindPanel()
	{
		if (draggablePanel == null)
			draggablePanel = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
	}

	void OnPress(bool pressed)
	{
		if (!enabled || !gameObject.activeInHierarchy)
			return;
		FindPanel();
		if (draggablePanel != null)
			draggablePanel.Press(pressed);
	}

	void OnDrag(Vector2 delta)
	{
		if (!enabled || !gameObject.activeInHierarchy)
			return;
		FindPanel();
		if (draggablePanel != null)
			draggablePanel.Drag(delta, Vector3.zero);
	}
}
