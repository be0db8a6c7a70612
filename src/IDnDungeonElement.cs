using System.Collections.Generic;

/// <summary>
/// A piece of a dungeon's map (a block or a room): it holds troops and props, and shows itself only
/// while the player is near it.
/// </summary>
public interface IDnDungeonElement
{
	// The troops (their unique IDs) that wait in this piece.
	List<long> GetTroopList();

	// Whether the props of this piece are shown.
	bool enableProp { get; set; }

	// Turns the piece off while the player is far from it.
	void CheckBlockDistance();
}
