/*
 * Makes a group of NGUI check boxes behave like radio buttons. Selecting one box resets every
 * other DnObjectCheckBox that shares its rootRatioObject (searched from that object's parent) back
 * to normal. Until Start calls Initialize, a requested state is only stored; after that, Set shows
 * or hides the select and disable objects, then calls onStateChange and sends functionName with
 * IsChecked() to eventReceiver. A disabled box ignores Set until ReleaseDisable is called.
 */
using System.Collections.Generic;
using UnityEngine;

public class DnObjectCheckBox : MonoBehaviour
{
	public enum ECheckState
	{
		eNormal,
		eSelect,
		eDisable,
		eMax
	}

	public delegate void OnStateChange(bool state);

	public GameObject select;

	public GameObject disable;

	public Transform rootRatioObject;

	public GameObject eventReceiver;

	public string functionName = "OnSelectItem";

	/// <summary>
	/// Index 0 holds the widget with the largest local x scale and index 1 the one with the largest
	/// y scale; OnClick uses them to test whether the box is on screen.
	/// </summary>
	private UIWidget[] biggistWidget = new UIWidget[2];

	private bool mInitDone;

	private DnObjectCheckBox.ECheckState meCheckState;

	public bool CanBeNone;

	public DnObjectCheckBox.OnStateChange onStateChange;

	[HideInInspector]
	public bool disableClick;

	public DnObjectCheckBox.ECheckState CheckState
	{
		get
		{
			return this.meCheckState;
		}
		set
		{
			this.Set(value);
		}
	}

	public void ReleaseDisable(DnObjectCheckBox.ECheckState eCheckState = DnObjectCheckBox.ECheckState.eNormal)
	{
		// Setting eMax first gets past the eDisable guard in Set and makes any requested state
		// differ from the current one, so the change goes through even when CanBeNone is false.
		this.meCheckState = DnObjectCheckBox.ECheckState.eMax;
		this.Set(eCheckState);
	}

	private void Start()
	{
		if (this.rootRatioObject == null)
		{
			// With the parent as the default, sibling boxes under one parent form a single group.
			this.rootRatioObject = base.gameObject.transform.parent;
		}
		if (this.eventReceiver == null)
		{
			this.eventReceiver = base.gameObject;
		}
		this.Initialize();
		List<UIWidget> componentsInChildren = SundriesFunc.GetComponentsInChildren<UIWidget>(base.gameObject, null, false);
		Vector2 zero = Vector2.zero;
		foreach (UIWidget current in componentsInChildren)
		{
			// Only active, enabled widgets count. Because the comparison is strict, when two
			// widgets have equal scale the first one found is kept.
			if (current.gameObject.active && current.enabled)
			{
				if (current.transform.localScale.x > zero.x)
				{
					this.biggistWidget[0] = current;
					zero.x = current.transform.localScale.x;
				}
				if (current.transform.localScale.y > zero.y)
				{
					this.biggistWidget[1] = current;
					zero.y = current.transform.localScale.y;
				}
			}
		}
	}

	private void Initialize()
	{
		this.mInitDone = true;
		this.UpdateGameObject(this.meCheckState);
	}

	private void OnClick()
	{
		if (this.disableClick)
		{
			return;
		}
		if (!base.enabled)
		{
			return;
		}
		if (this.CheckState == DnObjectCheckBox.ECheckState.eDisable)
		{
			return;
		}
		UIDraggablePanel uIDraggablePanel = NGUITools.FindInParents<UIDraggablePanel>(base.gameObject);
		// The click is dropped only when both tracked widgets are outside the panel's visible
		// area. If either is null, visibility is not checked.
		if (null != uIDraggablePanel && this.biggistWidget[0] != null && this.biggistWidget[1] != null && !uIDraggablePanel.panel.IsVisible(this.biggistWidget[0]) && !uIDraggablePanel.panel.IsVisible(this.biggistWidget[1]))
		{
			return;
		}
		this.Set(DnObjectCheckBox.ECheckState.eSelect);
		Singleton<EtSoundMng>.Instance.PlaySound2D(Singleton<DnGameAttribute>.Instance.buttonTab, 1f, 1f, 0f, false);
	}

	private void UpdateGameObject(DnObjectCheckBox.ECheckState eCheckState)
	{
		// While the component is disabled the visuals stay as they are, but Set still records the
		// state and fires the callbacks.
		if (!base.enabled)
		{
			return;
		}
		bool selectActive = false;
		bool disableActive = false;
		switch (eCheckState)
		{
		case DnObjectCheckBox.ECheckState.eNormal:
			selectActive = false;
			disableActive = false;
			break;
		case DnObjectCheckBox.ECheckState.eSelect:
			selectActive = true;
			disableActive = false;
			break;
		case DnObjectCheckBox.ECheckState.eDisable:
			selectActive = false;
			disableActive = true;
			break;
		}
		if (null != this.select)
		{
			this.select.SetActiveRecursively(selectActive);
		}
		if (null != this.disable)
		{
			this.disable.SetActiveRecursively(disableActive);
		}
	}

	private void Set(DnObjectCheckBox.ECheckState eCheck)
	{
		if (!this.mInitDone)
		{
			// Before Initialize the state is only stored. Initialize later applies it to the
			// visuals without firing any callbacks.
			this.meCheckState = eCheck;
			return;
		}
		// With CanBeNone false, asking for the current state does nothing, so clicking a box that
		// is already selected sends no events.
		if (this.meCheckState == DnObjectCheckBox.ECheckState.eDisable || (!this.CanBeNone && eCheck == this.CheckState))
		{
			return;
		}
		this.UpdateGameObject(eCheck);
		// The search starts from the parent of rootRatioObject so that it reaches every box
		// sharing that object.
		Transform transform = null == this.rootRatioObject.parent ? this.rootRatioObject : this.rootRatioObject.parent;
		if (eCheck == DnObjectCheckBox.ECheckState.eSelect)
		{
			DnObjectCheckBox[] componentsInChildren = transform.GetComponentsInChildren<DnObjectCheckBox>(true);
			for (int i = 0; i < componentsInChildren.Length; i++)
			{
				DnObjectCheckBox dnObjectCheckBox = componentsInChildren[i];
				// Each matching box gets Set(eNormal), which fires its own callbacks. A box in
				// eDisable returns early from Set and stays disabled.
				if (!(dnObjectCheckBox == this) && !(dnObjectCheckBox.rootRatioObject != this.rootRatioObject))
				{
					dnObjectCheckBox.Set(DnObjectCheckBox.ECheckState.eNormal);
				}
			}
		}
		this.meCheckState = eCheck;
		if (this.onStateChange != null)
		{
			this.onStateChange((this.meCheckState == DnObjectCheckBox.ECheckState.eSelect) ? true : false);
		}
		if (this.eventReceiver)
		{
			this.eventReceiver.SendMessage(this.functionName, this.IsChecked(), SendMessageOptions.DontRequireReceiver);
		}
	}

	public bool IsChecked()
	{
		return (this.meCheckState == DnObjectCheckBox.ECheckState.eSelect) ? true : false;
	}
}
