using UnityEngine;

/// <summary>
/// The map of the dungeon in the corner of the screen. The screen of the dungeon's result hides
/// it through Instance.
/// </summary>
public class DungeonMinimap : MonoBehaviour
{
	/// <summary>
	/// The minimap of the dungeon being played; null outside a dungeon.
	/// </summary>
	public static DungeonMinimap Instance { get; private set; }

	void Awake()
	{
		Instance = this;
	}

	void OnDestroy()
	{
		if( Instance == this )
			Instance = null;
	}
}
