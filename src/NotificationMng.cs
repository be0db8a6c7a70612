/// <summary>
/// The device's push notifications. There is no device service here: the manager keeps whether
/// the player wants pushes, as GameSetting applies it.
/// </summary>
public class NotificationMng : Singleton<NotificationMng>
{
	public bool IsPush { get; private set; }

	private NotificationMng()
	{
	}

	public void Initialize()
	{
		IsPush = true;
	}

	public void SetPush( bool bPush )
	{
		IsPush = bPush;
	}
}
