using UnityEngine;

/// <summary>
/// The joint between the game and the platform SDK (sign-in, banners, the platform's exit popup).
/// The SDK is not here, so the parts that would ask it stand in for it and answer as an SDK with
/// no one signed in and no banner would: isLogin is false, userKey is empty and CloseFullBanner
/// has nothing to close; the player signs in with the game's own ID and password. The game's own
/// parts are real: the exit popup is the game's quit box, and Logout and OnFailedNetwork lead where
/// the game goes after the SDK has answered.
/// </summary>
public class SDKHelper : MonoSingleton<SDKHelper>
{
	/// <summary>
	/// Whether a player is signed in through the SDK (stand-in: never).
	/// </summary>
	public static bool isLogin = false;

	/// <summary>
	/// The SDK's key of the signed-in player (stand-in: none).
	/// </summary>
	public static string userKey = string.Empty;

	/// <summary>
	/// Closes the full-screen banner if one is open; true when it closed one (stand-in: there is
	/// none).
	/// </summary>
	public bool CloseFullBanner()
	{
		return false;
	}

	/// <summary>
	/// The back key's question whether to quit: the game's own quit box.
	/// </summary>
	public void ShowExitPopup()
	{
		DnMainFrame.Instance.ShowApplicationQuitMessageBox();
	}

	/// <summary>
	/// Signs the player out (stand-in: no one is signed in) and goes back to the login scene,
	/// logged out of the web server too.
	/// </summary>
	public void Logout()
	{
		isLogin = false;
		userKey = string.Empty;

		Singleton<PmNetworkManager>.Instance.IsLoginWeb = false;
		DnMainFrame.GoLoginScene();
	}

	/// <summary>
	/// A web request failed for good: the game goes to the network check, logged out of the web
	/// server.
	/// </summary>
	public void OnFailedNetwork()
	{
		DnMainFrame.GoCheckNetworkScene();
		Singleton<PmNetworkManager>.Instance.IsLoginWeb = false;
	}
}
