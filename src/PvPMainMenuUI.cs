using UnityEngine;

/// <summary>
/// The PvP main menu: the player's tag team, a slot for each of its three characters. A slot asks
/// the menu to put a character in (or, with character 0, to take it out); the server keeps the
/// team, and the slots show it again once it has answered.
/// </summary>
public class PvPMainMenuUI : GeneralUI
{
	public static PvPMainMenuUI Instance { get; private set; }

	public PvPMainMenuUI_SelectedCharSlot[] slots = new PvPMainMenuUI_SelectedCharSlot[PvPUtil.PVP_TAG_MEMBER_COUNT];

	protected override void Awake()
	{
		Instance = this;
		base.Awake();
	}

	void OnDestroy()
	{
		if( Instance == this )
			Instance = null;
	}

	public override void Open()
	{
		base.Open();
		RefreshSlots();
	}

	/// <summary>
	/// Shows the team as PvPTask holds it.
	/// </summary>
	public void RefreshSlots()
	{
		foreach( PvPMainMenuUI_SelectedCharSlot slot in slots )
		{
			if( slot != null )
				slot.Init();
		}
	}

	/// <summary>
	/// Puts the character in tag slot nIndex (1 to 3); character 0 empties the slot.
	/// </summary>
	public void OnReqChar_PVPAddChar( long nCharacterUnique, byte nIndex )
	{
		Task<PvPTask>.Instance.RequestPVPAddChar( nCharacterUnique, nIndex );
	}
}
