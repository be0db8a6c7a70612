using UnityEngine;

/// <summary>
/// One slot of the items that can be used as the dungeon starts; a click tells the screen that
/// holds it (eventReceiver) with OnSelectItem.
/// </summary>
public class DungeonStartItemUseItem : MonoBehaviour
{
	[HideInInspector]
	public GameObject eventReceiver;

	void OnClick()
	{
		if( eventReceiver != null )
			eventReceiver.SendMessage( "OnSelectItem", this, SendMessageOptions.DontRequireReceiver );
	}
}
