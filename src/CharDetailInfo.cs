using UnityEngine;

/// <summary>
/// The detail of a character's state beside its equipment: name and level, life and mana,
/// defence and critical. SetActor names the character; RefreshText shows its state as it stands
/// (after equipment changed). The labels are the view's (or the children named NameLabel,
/// LevelLabel, HPLabel, MPLabel, DefenceLabel, CriticalLabel).
/// </summary>
public class CharDetailInfo : MonoBehaviour
{
	public UILabel m_lblName;
	public UILabel m_lblLevel;
	public UILabel m_lblHP;
	public UILabel m_lblMP;
	public UILabel m_lblDefence;
	public UILabel m_lblCritical;

	DnActor m_kActor;

	void Awake()
	{
		m_lblName = m_lblName ?? _Find( "NameLabel" );
		m_lblLevel = m_lblLevel ?? _Find( "LevelLabel" );
		m_lblHP = m_lblHP ?? _Find( "HPLabel" );
		m_lblMP = m_lblMP ?? _Find( "MPLabel" );
		m_lblDefence = m_lblDefence ?? _Find( "DefenceLabel" );
		m_lblCritical = m_lblCritical ?? _Find( "CriticalLabel" );
	}

	UILabel _Find( string strName )
	{
		return SundriesFunc.GetComponentInChildren<UILabel>( gameObject, strName, true );
	}

	public void SetActor( DnActor kActor )
	{
		m_kActor = kActor;
		RefreshText();
	}

	public void RefreshText()
	{
		if( m_kActor == null || m_kActor.State == null )
			return;

		DnActorState state = m_kActor.State;
		_Set( m_lblName, state.Name );
		_Set( m_lblLevel, string.Format( "Lv.{0}", state.Level ) );
		_Set( m_lblHP, string.Format( "{0:#,0}/{1:#,0}", state.HP, state.MaxHP ) );
		_Set( m_lblMP, string.Format( "{0:#,0}/{1:#,0}", state.MP, state.MaxMP ) );
		_Set( m_lblDefence, string.Format( "{0:#,0}", state.defence ) );
		_Set( m_lblCritical, string.Format( "{0:#,0}", state.critical ) );
	}

	static void _Set( UILabel label, string strText )
	{
		if( label != null )
			label.text = strText;
	}
}
