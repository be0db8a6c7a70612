using UnityEngine;

/// <summary>
/// The frame of the first scene: it sets up the game (DnMainFrame.Initialize) and goes on to the
/// login scene.
/// </summary>
public class DnTitleFrame : MonoBehaviour
{
	void Start()
	{
		DnMainFrame.sceneType = DnMainFrame.SceneType.title;
		DnMainFrame.Initialize();
		DnMainFrame.GoLoginScene();
	}
}
