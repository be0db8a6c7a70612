/// <summary>
/// The camera that shows the village's farm, moved freely by the player.
/// </summary>
public class DnFarmFreeCamera : DnCamera
{
}
