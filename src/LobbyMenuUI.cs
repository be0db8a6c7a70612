using UnityEngine;

/// <summary>
/// The base of the lobby's full screens (character info, skills, friends, ranking, crafting,
/// monster collection) that the lobby menu opens one at a time. Open registers the screen with
/// the lobby menu, which closes the other lobby screens and folds its button group; the lobby
/// menu counts the screens that are open. The screens show and hide themselves in their own
/// Open and Close.
/// </summary>
public class LobbyMenuUI : MonoBehaviour
{
	bool m_bMenuOpen = false;

	protected virtual void Awake()
	{
	}

	public virtual void Open()
	{
		if( HUD_LobbyMenuUI._IS_INSTANCED )
		{
			HUD_LobbyMenuUI.Instance.Close_OpenBtn( this );

			// Open runs again on a screen that shows already: it counts once.
			if( !m_bMenuOpen )
				HUD_LobbyMenuUI.Instance.SetCurOpenMenuUICount( 1 );
		}
		m_bMenuOpen = true;
	}

	public virtual void Close()
	{
		if( m_bMenuOpen && HUD_LobbyMenuUI._IS_INSTANCED )
			HUD_LobbyMenuUI.Instance.SetCurOpenMenuUICount( -1 );
		m_bMenuOpen = false;
	}
}
