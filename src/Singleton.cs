using System;

/// <summary>
/// The one instance of a manager class, made on first use through its private constructor. It
/// derives from UnityEngine.Object so that managers call Object's statics (DontDestroyOnLoad)
/// without naming the class.
/// </summary>
public class Singleton<T> : UnityEngine.Object where T : class
{
	private static T m_Instance;

	public static T Instance
	{
		get
		{
			if( m_Instance == null )
				m_Instance = (T)Activator.CreateInstance( typeof(T), true );
			return m_Instance;
		}
	}
}
