/// <summary>
/// The camera that shows the rest area of the characters in the village.
/// </summary>
public class DnRestAreaCamera : DnCamera
{
}
