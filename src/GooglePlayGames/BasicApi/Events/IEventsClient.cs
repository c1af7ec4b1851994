/*
 * Fetches all events or one by id from the chosen DataSource, passing a ResponseStatus with the
 * results to a callback. It also increments an event by a uint step count.
 */
using System.Collections.Generic;
using GooglePlayGames.OurUtils;

namespace GooglePlayGames.BasicApi.Events
{
    public interface IEventsClient
    {
        void FetchAllEvents(DataSource source, System.Action<ResponseStatus, List<IEvent>> callback);

        void FetchEvent(DataSource source, string eventId, System.Action<ResponseStatus, IEvent> callback);

        void IncrementEvent(string eventId, uint stepsToIncrement);
    }
}
