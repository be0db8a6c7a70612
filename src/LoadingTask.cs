using UnityEngine;

/// <summary>
/// The task of scene loading: LoadScene starts a load and loadingComplete turns true once the new
/// scene is in. Setting forceCancelLoading (DnMainFrame.GoCheckNetworkScene) stops a load and goes
/// to the network check instead.
/// </summary>
public class LoadingTask : Task<LoadingTask>
{
	public bool loadingComplete = true;
	public bool forceCancelLoading = false;

	private string m_szLoadingScene;

	public LoadingTask()
	{
		Instance = this;
	}

	public void LoadScene( string szSceneName )
	{
		loadingComplete = false;
		m_szLoadingScene = szSceneName;
		DnMainFrame.sceneType = DnMainFrame.SceneType.loading;
		Application.LoadLevel( szSceneName );
	}

	public override void Process()
	{
		if( forceCancelLoading )
		{
			forceCancelLoading = false;
			loadingComplete = true;
			Application.LoadLevel( "NetworkFailedScene" );
			return;
		}

		if( !loadingComplete && Application.loadedLevelName == m_szLoadingScene )
			loadingComplete = true;
	}
}
