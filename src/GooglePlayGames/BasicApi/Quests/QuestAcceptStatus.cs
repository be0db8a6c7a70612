/*
 * Quest accept outcomes, with Success at zero followed by six failure reasons.
 */
namespace GooglePlayGames.BasicApi.Quests
{
	using System.Runtime.CompilerServices;

	public enum QuestAcceptStatus
	{
		Success,
		BadInput,
		InternalError,
		NotAuthorized,
		Timeout,
		QuestNoLongerAvailable,
		QuestNotStarted
	}
}
