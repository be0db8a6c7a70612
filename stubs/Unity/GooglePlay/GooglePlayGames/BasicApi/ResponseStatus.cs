// Stand-in for the Play Games plugin's ResponseStatus: src only names it in the callback types of
// IEventsClient and reads no value of it, so the enum has no members.
namespace GooglePlayGames.BasicApi
{
	public enum ResponseStatus
	{
	}
}
