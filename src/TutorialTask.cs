/// <summary>
/// The task of the tutorial: the state machine of the tutorial's scene (which the scene sets), and
/// whether the tutorial is being played, while which the screens it goes through take no choices
/// of the player's own.
/// </summary>
public class TutorialTask : Task<TutorialTask>
{
	public PlayMakerFSM currentFSM;

	bool m_bTutorialFlag = false;

	public TutorialTask()
	{
		Instance = this;
	}

	public override void Initialize()
	{
		currentFSM = null;
		m_bTutorialFlag = false;
	}

	/// <summary>
	/// True in the tutorial's scene, or while the tutorial's flow says it is being played.
	/// </summary>
	public bool tutorialFlag
	{
		get { return m_bTutorialFlag || DnMainFrame.sceneType == DnMainFrame.SceneType.tutorial; }
		set { m_bTutorialFlag = value; }
	}
}
