/*
 * Fills report data for the event's date range. ARReport gets summary items and payment sums, and
 * CustReferral gets its referral items. reportService must be set and the event must be a
 * ReportEvent.
 */
using System;
using AppEvent.Event;
using AppEvent.Result;
using AppEventHandler.Base;
using Service;

namespace AppEventHandler.Handler
{
    /// <summary>
    /// 各种报表处理方法
    /// </summary>
	public class ReportEventHandler : IGenericEventHandler<IGenericEvent>
	{
		/// <summary>
		/// 报表数据Service
		/// </summary>
		private IReportService _reportService;
		public IReportService reportService
		{
			get { return _reportService; }
			set { _reportService = value; }
		}

		public EventResult execute(IGenericEvent Event)
		{
			var evt = Event as ReportEvent;
			var result = new ReportEventResult(EventResult.Result);

		    if (Event.getName().Equals(ReportEvent.ARReport))
		    {
		        // Two separate service calls on the same StartDate and EndDate fill the two parts
		        // of this report.
		        result.ARReportAItems = reportService.getDataForARSumReport(evt.StartDate, evt.EndDate);
                result.PaySums = reportService.getPaySumsForARSumReport(evt.StartDate, evt.EndDate);
		    }

			if (Event.getName().Equals(ReportEvent.CustReferral))
			{
			    result.CustReferralItems = reportService.getDataForCustReferral(evt.StartDate, evt.EndDate);
			}



			return result;


		}
	}
}
