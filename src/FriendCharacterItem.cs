using UnityEngine;

/// <summary>
/// Empty component; Awake does nothing, so adding it to a row has no effect yet.
/// </summary>
public class FriendCharacterItem : MonoBehaviour {

	// Use this for initialization
	void Awake () {
	
	}
}
