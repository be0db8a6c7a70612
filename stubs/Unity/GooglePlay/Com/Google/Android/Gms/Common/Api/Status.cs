// Stand-in for the Play Games plugin's Android binding of Status: src only names it as the return
// type of Result.getStatus, so it holds nothing.
namespace Com.Google.Android.Gms.Common.Api
{
	public class Status
	{
	}
}
