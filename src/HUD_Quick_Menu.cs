/// <summary>
/// The lobby's quick menu under its newer name: HUD_LobbyMenuUI, the menu with the open button
/// (IsOpen, Open_OpenBtn, Close_OpenBtn), loaded and reached as that class is.
/// </summary>
public class HUD_Quick_Menu : HUD_LobbyMenuUI
{
}
