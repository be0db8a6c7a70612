/// <summary>
/// The theme map of the renewed world map, whose stage buttons (SelectStage_Mini) show the guide
/// effects of the stage to play next through SetEffect, as the older map does.
/// </summary>
public class EnterDungeonThemeUIRE : EnterDungeonThemeUI
{
}
