/*
 * Routes a MyEventEvent by name to one call on the event service. Reads fill Items, Item, Defs or
 * Evnts on the result, while updates, merges and deletes return it unfilled. Each name is tested
 * in its own if, and a name that matches none returns the bare result. myService must be set
 * first.
 */
using System;
using AppEvent.Event;
using AppEvent.Result;
using AppEventHandler.Base;
using Service;

namespace AppEventHandler.Handler
{
	public class MyEventEventHandler : IGenericEventHandler<IGenericEvent>
	{
		private IMyEventService _myService;

		public IMyEventService myService
		{
			get { return _myService; }
			set { _myService = value; }
		}

		public EventResult execute(IGenericEvent Event)
		{
			var evt = Event as MyEventEvent;
			var result = new MyEventEventResult(EventResult.Result);

			if (Event.getName().Equals(MyEventEvent.FindAll))
			{
				result.Items = myService.getAllEvent();
			}
			if (Event.getName().Equals(MyEventEvent.LoadAllDefs))
			{
				result.Defs = myService.getEventDefs();
			}
			if (Event.getName().Equals(MyEventEvent.UpdateAllDefs))
			{
				myService.updateEventDefs(evt.Defs);
			}

			if (Event.getName().Equals(MyEventEvent.MergeEvent))
			{
				myService.CreateOrUpdateEvent(evt.Evnt, evt.Op);
			}

			if (Event.getName().Equals(MyEventEvent.DeleteEventById))
			{
				myService.DeleteEventById(evt.EventId, evt.Op);
			}

			if (Event.getName().Equals(MyEventEvent.FindEventById))
			{
				result.Item = myService.getEventById(evt.EventId);
			}

			if (Event.getName().Equals(MyEventEvent.FindEventsByDate))
			{
				// Here the range is passed as given, whereas the parse branch below widens the
				// end.
				result.Items = myService.getEvents(evt.StartDate,evt.EndDate);
			}

			if (Event.getName().Equals(MyEventEvent.ParseEvnt))
			{
				// The end is moved to midnight after its own day, so a parse ending at 18:00 still
				// covers that whole day.
				result.Evnts = myService.getParsedEvents(evt.EvntId, evt.StartDate, evt.EndDate.Date.AddDays(1));
			}

			return result;
		}
	}
}
