/*
 * Pages a horizontal grid of cloned nodes left and right. AddItem clones ProtoNode into the grid,
 * then recomputes how many cells fit and the last index. The arrow handlers move CurrentIndex by
 * PageSize. Update then slides the panel and its clip range together toward the new index over a
 * timed lerp.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UIListPanel : UIDraggablePanel
{
	Transform cachedTransform;
	public Transform trans { get { if (cachedTransform == null) cachedTransform = transform; return cachedTransform; } }
	
	
	public UIGrid Grid;
	protected GameObject ProtoNode;

	protected List<UIDragPanelContents> Nodes = new List<UIDragPanelContents>();
	
	public bool Draggable;
	
	UIPanel m_Panel;
	
	float MoveTime	= 0.33f;
	float MoveSpeed = 5.0f;
	
	bool Moving = false;
	protected int PageSize		= 3;
	int MaxIndex 			= 0;
	int PageViewNodeCount 	= 0;
	int CurrentIndex		= 0;
	
	bool RemainNode			= false;
	float RemainSize 		= 0f;
	
	float MoveStartPosition;
	float MoveStartTime;
	
	
	public override void Awake()
	{
		base.Awake();

		SetInstance();
		
		Grid.Reposition();
	}
	
	public void OnLeftArrowClick()
	{
		MoveNode(-PageSize);
	}
	
	public void OnRightArrowClick()
	{
		MoveNode(PageSize);
	}
	
	void CheckPosition()
	{
	}
	
	public void MoveNode(int Move)
	{
		int MoveOldIndex = CurrentIndex;
		bool isOldRemain = RemainNode;
		
		ChangeCurrentIndex(Move);
		
		// No slide starts when neither the index nor the remainder offset changed, for example
		// when pressing right while already at the end.
		if(MoveOldIndex == CurrentIndex && isOldRemain == RemainNode)
			return;
		
		Moving = true;
		MoveStartTime = Time.time;
		// The panel moves opposite to its content, so the start is stored as a positive scroll
		// distance.
		MoveStartPosition = -trans.localPosition.x;
	}
	
	void ChangeCurrentIndex(int Move)
	{
		CurrentIndex += Move;
		if(Move < 0)
		{
			if(0 > CurrentIndex)
			{
				CurrentIndex = 0;
				// RemainNode tracks the partial cell at the right edge. Reaching the end adds
				// RemainSize to the target, and clamping at index 0 drops it.
				if(RemainSize > 0f)
				{
					RemainNode = false;
				}
			}
		}
		else
		{
			if(MaxIndex < CurrentIndex)
			{
				CurrentIndex = MaxIndex;
				if(RemainSize > 0f)
				{
					RemainNode = true;
				}
			}
			
			CurrentIndex = Mathf.Min(MaxIndex, CurrentIndex);
		}
	}
	
	void Update()
	{
		if(Moving == false)
			return;

		float fRemain = MathEx.GetLerpRatio(Time.time, MoveStartTime, MoveTime, MoveSpeed, true);
		
		if(fRemain >= 1.0f)
		{
			Moving = false;
		}
		
		float posX = (CurrentIndex * Grid.cellWidth);
		float moveX = (posX - MoveStartPosition);
		
		//남은 칸이 있다면
		if(RemainNode == true)
		{
			moveX += RemainSize;
		}
		
		moveX *= fRemain;
		moveX = MoveStartPosition + moveX;
		
		trans.localPosition	= new Vector3(-moveX, 
		                                  trans.localPosition.y, 
		                                  trans.localPosition.z);
		
		// The clip center shifts by the same amount the panel moved, which keeps the visible
		// window over the same screen area.
		Vector4 cr = m_Panel.clipRange;
		cr.x = moveX;
		m_Panel.clipRange = cr;
	}
	
	void SettingListPanel()
	{
		float areaWidth = m_Panel.clipRange.z;
		
		// For example, a clip width of 350 and cell width of 100 give 3 visible cells. With 6
		// nodes, MaxIndex is 2, and RemainSize is 100 - 0.5*100 = 50.
		PageViewNodeCount = (int)(areaWidth / Grid.cellWidth);

		MaxIndex = 0;

		if(Nodes.Count > PageViewNodeCount)
		{
			MaxIndex = Nodes.Count - PageViewNodeCount - 1;
		}
		
		Debug.Log(MaxIndex);
		
		float listX = m_Panel.clipRange.z / Grid.cellWidth;
		
		if(PageViewNodeCount < Nodes.Count)
		{
			RemainSize = Grid.cellWidth - ((listX - (int)listX) * Grid.cellWidth);
		}
	}
	
	protected virtual void AddProtoItem()
	{
		
	}
	
	public UIDragPanelContents AddItem()
	{
		SetInstance();

		GameObject item		= DnGUITools.AddChildItem(Grid.gameObject, ProtoNode, "Node" + Nodes.Count);
		item.transform.localPosition = new Vector3(item.transform.localPosition.x, item.transform.localPosition.y, -3f);
		UIDragPanelContents comp = SundriesFunc.GetComponentInChildren<UIDragPanelContents>(item);
		Nodes.Add(comp);
		
		SettingListPanel();
		
		return comp;
	}
	
	void SetInstance()
	{
		if(m_Panel == null)
		{
			m_Panel = SundriesFunc.GetComponent<UIPanel>(gameObject);
		}
		
		if(Grid == null)
		{
			Grid = SundriesFunc.GetComponentInChildren<UIGrid>(gameObject);
		}
		
		if(ProtoNode == null)
		{
			// AddProtoItem is the hook for setting ProtoNode; the base version does nothing.
			AddProtoItem();
		}
	}
	
	public override void Press (bool pressed)
	{
		if(!Draggable)
			return;
		
		base.Press(pressed);
	}
}
