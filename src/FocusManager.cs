using System.Collections.Generic;

/// <summary>
/// Which of the player's heroes are marked for attention (something to put on or to improve): the
/// replies that change items name the heroes they touch (DnHeroFocusInfo), and the hero lists show
/// the mark.
/// </summary>
public class FocusManager
{
	// By character unique.
	private Dictionary<long, bool> m_dicFocus = new Dictionary<long, bool>();

	public void SetFocusInfo( DnHeroFocusInfo[] kInfos )
	{
		if( kInfos == null )
			return;
		foreach( DnHeroFocusInfo kInfo in kInfos )
		{
			if( kInfo != null )
				m_dicFocus[kInfo.m_nCharacterUnique] = kInfo.m_bFocus;
		}
	}

	public bool IsFocus( DnActor kActor )
	{
		bool bFocus;
		return kActor != null && m_dicFocus.TryGetValue( kActor.UniqueID, out bFocus ) && bFocus;
	}
}
