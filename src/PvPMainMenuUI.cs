using UnityEngine;

/// <summary>
/// The PvP main menu: the player's tag team, a slot for each of its three characters, with the
/// team's card beside it (TagInfoUI), the PvP tickets left, and the two ways to a match: the tag
/// match (the whole team, every slot filled) and the auto match (the current character alone).
/// A slot asks the menu to put a character in (or, with character 0, to take it out); the server
/// keeps the team, and the slots show it again once it has answered. A match takes a ticket.
/// </summary>
public class PvPMainMenuUI : GeneralUI
{
	public static PvPMainMenuUI Instance { get; private set; }

	public PvPMainMenuUI_SelectedCharSlot[] slots = new PvPMainMenuUI_SelectedCharSlot[PvPUtil.PVP_TAG_MEMBER_COUNT];
	public TagInfoUI tagInfo;
	public UILabel lblTicket;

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
		Task<PvPTask>.Instance.RequestPvpLog( 1 );
	}

	protected override void Close()
	{
		// The team's characters go back to where they stood.
		if( tagInfo != null )
			tagInfo.UnInit();
		base.Close();
	}

	/// <summary>
	/// Shows the team as PvPTask holds it, and the tickets left.
	/// </summary>
	public void RefreshSlots()
	{
		foreach( PvPMainMenuUI_SelectedCharSlot slot in slots )
		{
			if( slot != null )
				slot.Init();
		}

		if( tagInfo != null )
		{
			tagInfo.UnInit();
			tagInfo.Open( true );
		}

		if( lblTicket != null )
			lblTicket.text = string.Format( "{0}/{1}", Task<TimeCountTask>.Instance.GetCurrentCount( eTIME_COUNT.PVP ), Task<TimeCountTask>.Instance.GetMaxCount( eTIME_COUNT.PVP ) );
	}

	/// <summary>
	/// Puts the character in tag slot nIndex (1 to 3); character 0 empties the slot.
	/// </summary>
	public void OnReqChar_PVPAddChar( long nCharacterUnique, byte nIndex )
	{
		Task<PvPTask>.Instance.RequestPVPAddChar( nCharacterUnique, nIndex );
	}

	// The tag match: a ticket, and a character in each slot of the team.
	void OnClickTagMatch()
	{
		if( !HasTicket() )
			return;

		foreach( long nUnique in Task<PvPTask>.Instance.playerTagMatchCharacterUniqueIDs )
		{
			if( nUnique == 0 )
			{
				MessageBoxUI.Show( Singleton<UIStringMng>.Instance.GetString( 130001 ) );
				return;
			}
		}

		Task<PvPTask>.Instance.RequestTagMatch();
	}

	// The auto match: a ticket; the current character fights.
	void OnClickAutoMatch()
	{
		if( HasTicket() )
			Task<PvPTask>.Instance.RequestAutoMatch();
	}

	bool HasTicket()
	{
		if( Task<TimeCountTask>.Instance.GetCurrentCount( eTIME_COUNT.PVP ) > 0 )
			return true;

		MessageBoxUI.Show( Singleton<UIStringMng>.Instance.GetString( 11208 ) );
		return false;
	}
}
