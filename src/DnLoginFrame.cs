using UnityEngine;

/// <summary>
/// The frame of the login scene.
/// </summary>
public class DnLoginFrame : MonoBehaviour
{
	public static DnLoginFrame Instance;

	void Awake()
	{
		Instance = this;
		DnMainFrame.sceneType = DnMainFrame.SceneType.login;
	}

	void OnDestroy()
	{
		if( Instance == this )
			Instance = null;
	}

	// A new account has no character yet: the intro plays before the character is made.
	public void StartIntroMovie()
	{
	}
}
