using UnityEngine;

/// <summary>
/// One slot of the items that can be used as the dungeon starts: an item the bag holds (item, its
/// stacks together counted in Count) with its icon and count; a click tells the screen that holds
/// it (eventReceiver) with OnSelectItem.
/// </summary>
public class DungeonStartItemUseItem : MonoBehaviour
{
	[HideInInspector]
	public GameObject eventReceiver;

	public UISprite sprIcon;
	public UILabel lblCount;

	public DnItem item { get; private set; }
	public int Count { get; private set; }

	public void SetItem( DnItem kItem, int nCount )
	{
		item = kItem;
		Count = nCount;
		if( sprIcon != null )
			sprIcon.spriteName = kItem.m_IconName;
		if( lblCount != null )
			lblCount.text = nCount.ToString();
	}

	void OnClick()
	{
		if( eventReceiver != null )
			eventReceiver.SendMessage( "OnSelectItem", this, SendMessageOptions.DontRequireReceiver );
	}
}
