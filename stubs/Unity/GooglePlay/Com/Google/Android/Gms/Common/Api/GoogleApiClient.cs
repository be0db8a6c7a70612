// Stand-in for the Play Games plugin's Android binding of GoogleApiClient: src only names it as a
// parameter type (Stats.loadPlayerStats), so it holds nothing.
namespace Com.Google.Android.Gms.Common.Api
{
	public class GoogleApiClient
	{
	}
}
