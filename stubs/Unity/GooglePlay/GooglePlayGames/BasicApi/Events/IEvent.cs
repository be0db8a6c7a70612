// Stand-in for the Play Games plugin's IEvent: src only names it in the callback types of
// IEventsClient, so the interface declares nothing.
namespace GooglePlayGames.BasicApi.Events
{
	public interface IEvent
	{
	}
}
