/// <summary>
/// The workshop (HUD_LobbyMenuUI.OnClickWorkshop): its button opens the craft screen (CraftInfoUI),
/// where items are crafted by recipe and broken up.
/// </summary>
public class Craft_MainUI : GeneralUI
{
	void OnClickCraft()
	{
		if( CraftInfoUI.Instance != null )
			CraftInfoUI.Instance.Open();
	}
}
