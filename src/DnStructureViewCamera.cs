/// <summary>
/// The camera that shows a building of the village.
/// </summary>
public class DnStructureViewCamera : DnCamera
{
}
