/// <summary>
/// The camera that shows the gacha machine.
/// </summary>
public class DnGachaCamera : DnCamera
{
}
