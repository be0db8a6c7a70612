// Stand-in for the Play Games plugin's Android binding of PendingResult<R>: src only names it as
// the return type of Stats.loadPlayerStats, so it holds nothing.
namespace Com.Google.Android.Gms.Common.Api
{
	public class PendingResult<R>
	{
	}
}
