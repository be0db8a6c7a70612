using UnityEngine;

/// <summary>
/// The arrow of the dungeon's start items that points at the chosen slot: it follows the slot's
/// position across; with no slot chosen it stays where it is.
/// </summary>
public class DungeonStartItemUseArrow : MonoBehaviour
{
	[HideInInspector]
	public DungeonStartItemUseItem currentItem;

	void LateUpdate()
	{
		if( currentItem == null )
			return;

		Vector3 pos = transform.position;
		pos.x = currentItem.transform.position.x;
		transform.position = pos;
	}
}
