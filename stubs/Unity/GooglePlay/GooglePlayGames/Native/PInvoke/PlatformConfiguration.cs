// Stand-in for the Play Games plugin's native PlatformConfiguration: src only names it as the
// return type of IClientImpl.CreatePlatformConfiguration, so it holds nothing.
namespace GooglePlayGames.Native.PInvoke
{
	public class PlatformConfiguration
	{
	}
}
