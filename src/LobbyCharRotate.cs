/*
 * Forwards drag deltas from a touch area to the LobbyCharInfo object, which rotates the current
 * local actor.
 */
using UnityEngine;

public class LobbyCharRotate : MonoBehaviour 
{
    LobbyCharInfo mLobbyCharFrame = null;

	// Use this for initialization
	void Start () 
    {
        // Looks up LobbyCharInfo by object name once at start; drags are ignored if it was not
        // found.
        mLobbyCharFrame = SundriesFunc.GetComponent<LobbyCharInfo>( GameObject.Find( "LobbyCharInfo") );
	}

    public void OnDrag(Vector2 delta)
    {
        if( mLobbyCharFrame != null )
            mLobbyCharFrame.OnCharDrag(delta);
    }
}
