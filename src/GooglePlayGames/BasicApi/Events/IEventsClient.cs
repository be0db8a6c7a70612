/*
 * Client contract that fetches all events or one event by id, answering through a status callback,
 * and increments an event by unsigned steps.
 */
namespace GooglePlayGames.BasicApi.Events
{
	using System;
	using System.Collections.Generic;

	public interface IEventsClient
	{
		void FetchAllEvents(DataSource source, Action<ResponseStatus, List<IEvent>> callback);
		void FetchEvent(DataSource source, string eventId, Action<ResponseStatus, IEvent> callback);
		void IncrementEvent(string eventId, uint stepsToIncrement);
	}
}
