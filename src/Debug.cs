/// <summary>
/// The game's log: every call goes to the engine's log. Files of the global namespace reach this
/// class before UnityEngine.Debug.
/// </summary>
public static class Debug
{
	public static void Log( object message )
	{
		UnityEngine.Debug.Log( message );
	}

	public static void LogWarning( object message )
	{
		UnityEngine.Debug.LogWarning( message );
	}

	public static void LogError( object message )
	{
		UnityEngine.Debug.LogError( message );
	}
}
