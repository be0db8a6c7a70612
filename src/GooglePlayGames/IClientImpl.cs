/*
 * Internal client contract that builds a platform configuration and a token client, and loads
 * player stats for a native client pointer.
 */
namespace GooglePlayGames
{
	internal interface IClientImpl
	{
		GooglePlayGames.Native.PInvoke.PlatformConfiguration CreatePlatformConfiguration();
		TokenClient CreateTokenClient();
		void GetPlayerStats(System.IntPtr apiClient, System.Action<GooglePlayGames.BasicApi.CommonStatusCodes, PlayGamesLocalUser.PlayerStats> callback);
	}
	/// <summary>
	/// Progress reporter for an id, answered through a boolean callback.
	/// </summary>
	internal delegate void ReportProgress(string id, double progress, System.Action<bool> callback);
}
