/*
 * Mirrors a UICheckbox on the same object onto target through DnGUITools.SetActiveEnabled. Start
 * chains onto onStateChange and applies isChecked once; inverse flips the result.
 */
using System;
using UnityEngine;

public class DnUICheckboxControlledGameObjectChildEnabled : MonoBehaviour
{
	public GameObject target;

	public bool inverse;

	private bool mUsingDelegates;

	private void Start()
	{
		UICheckbox component = base.GetComponent<UICheckbox>();
		if (component != null)
		{
			this.mUsingDelegates = true;
			component.onStateChange = (UICheckbox.OnStateChange)Delegate.Combine(component.onStateChange, new UICheckbox.OnStateChange(this.OnActivateDelegate));
			this.OnActivateDelegate(component.isChecked);
		}
	}

	private void OnActivateDelegate(bool isActive)
	{
		if (base.enabled && this.target != null)
		{
			DnGUITools.SetActiveEnabled(this.target, this.inverse ? (!isActive) : isActive, true, false);
		}
	}

	/// <summary>
	/// This acts only when Start found no UICheckbox, so a state already delivered through the
	/// delegate is not applied a second time.
	/// </summary>
	private void OnActivate(bool isActive)
	{
		if (!this.mUsingDelegates)
		{
			this.OnActivateDelegate(isActive);
		}
	}
}
