using UnityEngine;

/// <summary>
/// The frame of the sky island scene: its camera animation object.
/// </summary>
public class DnIslandFrame : MonoBehaviour
{
	public static DnIslandFrame Instance;

	public GameObject AniCam;

	void Awake()
	{
		Instance = this;
	}
}
