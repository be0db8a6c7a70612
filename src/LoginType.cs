/// <summary>
/// How the player signs in: with an ID and password of the game's own, or through the Fenvirio
/// platform SDK.
/// </summary>
public enum LoginType
{
	Normal,
	Fenvirio,
}
