/*
 * Answers the GetInfo event with three summary figures: appointment count and value from the
 * appointment service, and client count from the client service. Both service properties must be
 * set before execute runs.
 */
using System;
using AppEvent.Event;
using AppEvent.Result;
using AppEventHandler.Base;
using Service;

namespace AppEventHandler.Handler
{
	/// <summary>
	/// 事件处理方法：处理获取相关应用信息的事件
	/// </summary>
	public class AppInfoEventHandler : IGenericEventHandler<IGenericEvent>
	{

		private IApptService _apptService;
		private IClientService _clientService;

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

		/// <summary>
		/// 具体的执行方法，根据传入的相关应用信息的事件的相关信息处理。
		/// </summary>
		public EventResult execute(IGenericEvent Event)
		{
			var evt = Event as AppInfoEvent;
			var result = new AppInfoEventResult(EventResult.Result);

			// Only this name fills the figures; any other name returns the result with its fields
			// unset.
			if (Event.getName().Equals(AppInfoEvent.GetInfo))
			{
				result.TotalAppts = apptService.getApptCount();
				result.TotalCuts = clientService.getClientCount();
				result.ApptValue = apptService.getApptValue();
			}

			return result;
		}
	}
}
