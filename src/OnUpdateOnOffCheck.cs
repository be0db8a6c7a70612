using UnityEngine;

/// <summary>
/// Shows whether an account (or the account of a character) is connected: the target sprite
/// is shown while it is, as the friend lists last told (SocialTask), checked once a second.
/// A component without a target looks for the sprite "OnOff" under its object.
/// </summary>
public class OnUpdateOnOffCheck : MonoBehaviour
{
	const float CHECK_INTERVAL = 1f;

	public long AccountUnique = 0;
	public long CharacterUnique = 0;
	public UISprite target;

	float m_fNextCheck = 0f;

	void Start()
	{
		if( target == null )
			target = SundriesFunc.GetComponentInChildren<UISprite>( gameObject, "OnOff", true );
		_Check();
	}

	void Update()
	{
		if( Time.realtimeSinceStartup < m_fNextCheck )
			return;

		_Check();
	}

	void _Check()
	{
		m_fNextCheck = Time.realtimeSinceStartup + CHECK_INTERVAL;
		if( target == null || Task<SocialTask>.Instance == null )
			return;

		SocialTask.AccountInfo info = null;
		if( AccountUnique != 0 )
			info = Task<SocialTask>.Instance.GetAccountInfo( AccountUnique );
		else if( CharacterUnique != 0 )
			info = Task<SocialTask>.Instance.FindAccountInfoFromCharacterUnique( CharacterUnique );

		target.enabled = info != null && Task<SocialTask>.Instance.IsConnected( info.accountUniqueID );
	}
}
