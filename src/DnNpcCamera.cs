/// <summary>
/// The camera that shows an NPC of the village as it talks.
/// </summary>
public class DnNpcCamera : DnCamera
{
}
