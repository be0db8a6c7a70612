/// <summary>
/// The camera that shows the village's farm from above.
/// </summary>
public class DnFarmCamera : DnCamera
{
}
