/// <summary>
/// The map view of the sky island (UIList.SkyIslandUI_MapView), which the island shows once its
/// camera animation is over. DnMainFrame's back key leads to the quit box while it is open.
/// </summary>
public class SkyIslandUI_MapView : GeneralUI
{
}
