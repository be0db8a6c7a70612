using UnityEngine;

/// <summary>
/// A slot list that loads more as the player drags it to an end (a page at a time): BaseSetting
/// hooks OnDragFinished to the end of each drag, and Init starts the list over, so that the next
/// load is the first one again (isFirstLoaded).
/// </summary>
public class DynamicLoadSlot : LoadSlot
{
	protected bool isFirstLoaded = false;

	/// <summary>
	/// LoadSlot's setting, and the end of each drag calls OnDragFinished.
	/// </summary>
	protected override void BaseSetting()
	{
		base.BaseSetting();

		if( dragPanal != null )
			dragPanal.onDragFinished = OnDragFinished;
	}

	public virtual void Init()
	{
		isFirstLoaded = false;
	}

	/// <summary>
	/// A drag of the list ended; a subclass asks here for the page past the end it reached.
	/// </summary>
	public virtual void OnDragFinished()
	{
	}
}
