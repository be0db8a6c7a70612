/*
 * Mirrors a DnObjectCheckBox on the same object onto target. Start chains onto its onStateChange
 * and applies the current state once. The target is active while the box is selected, or while it
 * is not selected when inverse is set.
 */
using System;
using UnityEngine;

public class DnObjectCheckboxControlledGameObject : MonoBehaviour
{
	public GameObject target;

	public bool inverse;

	private void Start()
	{
		DnObjectCheckBox component = base.GetComponent<DnObjectCheckBox>();
		if (component != null)
		{
			component.onStateChange = (DnObjectCheckBox.OnStateChange)Delegate.Combine(component.onStateChange, new DnObjectCheckBox.OnStateChange(this.OnActivateDelegate));
			this.OnActivateDelegate((component.CheckState == DnObjectCheckBox.ECheckState.eSelect) ? true : false);
		}
	}

	private void OnActivateDelegate(bool isActive)
	{
		if (base.enabled && this.target != null)
		{
			NGUITools.SetActive(this.target, this.inverse ? (!isActive) : isActive);
		}
	}
}
