using UnityEngine;

/// <summary>
/// The one instance of a scene component that lives across scene loads. The first use finds it in
/// the scene, or makes an object of the class's name that holds it.
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
	private static T m_Instance;

	public static T instance
	{
		get
		{
			if( m_Instance == null )
			{
				m_Instance = (T)FindObjectOfType( typeof(T) );
				if( m_Instance == null )
					m_Instance = new GameObject( typeof(T).Name ).AddComponent<T>();
				DontDestroyOnLoad( m_Instance.gameObject );
			}
			return m_Instance;
		}
	}
}
