/// <summary>
/// Connection states, from NONE at zero to DUNGEON at four.
/// </summary>
public enum eCONNECT_STATE
{
	NONE,
	DISCONNECT,
	CONNECT,
	VILLAGE,
	DUNGEON
}
