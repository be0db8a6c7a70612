using UnityEngine;

/// <summary>
/// The common frame of a full screen (UIManager's common part Sub_Frame): the back button, the
/// background of a kind, and the top bar's gold and cash shown over the screen while it is
/// open (SetPosition) and put back when it closes (SetOrigin).
/// </summary>
public class Sub_Frame : MonoBehaviour
{
	// The background the frame shows.
	public enum BGOption
	{
		NONE,
		DUNGEON,
	}

	Callback m_kOnBack;
	BGOption m_eBG = BGOption.NONE;
	bool m_bShowMoney = false;

	/// <summary>
	/// The back button calls onBack; the background of eBG shows; with bShowMoney the top bar's
	/// gold and cash come over the screen at SetPosition.
	/// </summary>
	public void Init( Callback onBack, BGOption eBG, bool bShowMoney )
	{
		m_kOnBack = onBack;
		m_eBG = eBG;
		m_bShowMoney = bShowMoney;

		// The backgrounds are the children named "BG_<option>"; the one of the option shows.
		foreach( Transform child in transform )
		{
			if( child.name.StartsWith( "BG_" ) )
				child.gameObject.SetActive( child.name == "BG_" + m_eBG );
		}
	}

	/// <summary>
	/// The screen opened: the top bar's gold and cash come in front of it.
	/// </summary>
	public void SetPosition()
	{
		if( m_bShowMoney && HUD_MoneyUI.Instance != null )
			HUD_MoneyUI.Instance.SetAnchorDepth( -0.5f );
	}

	/// <summary>
	/// The screen closed: the top bar goes back to its own depth.
	/// </summary>
	public void SetOrigin()
	{
		if( m_bShowMoney && HUD_MoneyUI.Instance != null )
			HUD_MoneyUI.Instance.SetAnchorDepth( DnGameAttribute.HUD_GOLDCASH_DEPTH );
	}

	// The back button (UIButtonMessage).
	void OnBack()
	{
		if( m_kOnBack != null )
			m_kOnBack();
	}
}
