/*
 * Contract for handlers that take one event and return its result.
 */
using AppEvent.Event;

namespace AppEventHandler.Base
{
    public interface IGenericEventHandler<TEvent> where TEvent : IGenericEvent
    {
        EventResult execute(TEvent myEvent);
    }
}
