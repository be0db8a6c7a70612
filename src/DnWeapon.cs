/// <summary>
/// The weapon an actor holds (a player's equipped weapon, a monster's from its table).
/// </summary>
public class DnWeapon : DnItem
{
}
