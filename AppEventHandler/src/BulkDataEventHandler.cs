/*
 * Loads everything the ColumnsAndAppts event needs in one pass: appointments in the date range,
 * all resources as columns, parsed events and resource titles. All four service properties must be
 * set first, and the event must be a BulkDataEvent so its dates can be read.
 */
using System;
using AppEvent.Event;
using AppEvent.Result;
using AppEventHandler.Base;
using Service;

namespace AppEventHandler.Handler
{
	/// <summary>
	///   事件处理方法：处理批量业务数据加载事件
	/// </summary>
	public class BulkDataEventHandler : IGenericEventHandler<IGenericEvent>
	{
		private IApptService _apptService;
		private IClientService _clientService;
		private IMyEventService _eventService;
		private IResourceService _resourceService;

		public NotifyService notifyService = new NotifyService();

		public IApptService apptService
		{
			get { return _apptService; }
			set { _apptService = value; }
		}

		public IClientService clientService
		{
			get { return _clientService; }
			set { _clientService = value; }
		}

		public IResourceService resourceService
		{
			get { return _resourceService; }
			set { _resourceService = value; }
		}

		public IMyEventService eventService
		{
			get { return _eventService; }
			set { _eventService = value; }
		}

		/// <summary>
		/// 具体的处理方法
		/// </summary>
		public EventResult execute(IGenericEvent Event)
		{
			var evt = Event as BulkDataEvent;
			var result = new BulkDataEventResult(EventResult.Result);

			if (Event.getName().Equals(BulkDataEvent.ColumnsAndAppts))
			{
				// The cast selects the findAppts overload whose third parameter is a string and
				// passes null for it. Appointments get the start and end exactly as given.
				result.Appts = apptService.findAppts(evt.StartDate, evt.EndDate, (string)null);
				result.Columns = resourceService.getAllResources();
				// The end is cut to midnight and moved one day on, so events anywhere on the last
				// day fall inside the range: an end of 14:30 becomes 00:00 of the following day.
				result.Evnts = eventService.getParsedEvents((DateTime)evt.StartDate, ((DateTime)evt.EndDate).Date.AddDays(1));
				result.Titles = resourceService.getTitles();
			}

			return result;
		}
	}
}
