/// <summary>
/// The popup in which the player picks one of its characters for a slot of its PvP tag team. It is
/// the character picker (CharSelectPopUI); the character picked reaches the slot as its item.
/// </summary>
public class PvPCharSelectPopUI : CharSelectPopUI
{
	public delegate void SelectCharacterDelegate( CharDragItem item );

	SelectCharacterDelegate m_kSelectDelegate;

	/// <summary>
	/// Fills the list and sets what the pick goes to.
	/// </summary>
	public void SetDelegate( SelectCharacterDelegate kDelegate )
	{
		Set();
		m_kSelectDelegate = kDelegate;
		onOkCB = OnPicked;
	}

	void OnPicked( long nCharacterUnique )
	{
		if( m_kSelectDelegate == null || loadSlot == null )
			return;

		foreach( CharDragItem item in loadSlot.GetComponentsInChildren<CharDragItem>( true ) )
		{
			if( item.actor != null && item.actor.UniqueID == nCharacterUnique )
			{
				m_kSelectDelegate( item );
				break;
			}
		}
		m_kSelectDelegate = null;
	}
}
