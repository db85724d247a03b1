/*
 * Loads one page of a customer's appointments on a background task and appends them to the
 * parent's MyAppts collection as they arrive. It first dispatches a find event for the page's ids,
 * then fetches each appointment in turn, builds its list description on the UI thread and adds it
 * there. Setting Go to false stops the work at the next check, so a caller can abandon a load that
 * is no longer wanted.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Common.Util;
using MySchedular.Util;
using RemoteAppEvent.Event;
using RemoteAppEvent.Result;
using RemoteDto;

namespace MySchedular.ViewModels
{
    internal class ApptListLoader
    {
        /// <summary>
        /// Checked before the search, before each fetch and right before adding, so once cleared an
        /// item already fetched is dropped rather than added.
        /// </summary>
        public bool Go = true;

        private IList<string> _ids;
        private ManageCustTabViewModel _parent;

        public ApptListLoader(ManageCustTabViewModel parent, string custId,
            int pageNum, int pageSize)
        {
            _parent = parent;

            Task.Factory.StartNew(() =>
            {
                if (!Go) return;

                var findResult = (ApptEventResult)new EventDispatcher().Dispatch(new ApptEvent(ApptEvent.FindItemsByCust)
                {
                    CustId = custId,
                    PageNum = pageNum,
                    PageSize = pageSize
                });

                // A null id list ends the task with nothing added.
                if (findResult.Ids != null)
                {
                    foreach (string id in findResult.Ids)
                    {
                        if (!Go) return;

                        var result = (ReaderEventResult) new EventDispatcher().Dispatch(
                                new ReaderEvent(ReaderEvent.GetApptComplex){Id = id});
                        

                        // Description building and the add run through the WPF dispatcher so the
                        // collection is only touched on the UI thread; Invoke blocks until done,
                        // keeping items in id order.
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            var appt = result.ApptComplexItem;
                            string desc = "[";
                            desc += appt.Appt.ApptNo + "] ["+appt.StatusForDisplayLabel+"] " + appt.Appt.ServiceName + "\r\n";

                            desc += DateUtil.FromUtc(appt.Appt.StartTime, parent.CurrentUser.TimeZone) + " ~ " +
                                 DateUtil.FromUtc(appt.Appt.EndTime, parent.CurrentUser.TimeZone) + "\r\n";

                            desc += appt.PriResource.NameAndNo;

                            if (appt.Remarks.Count > 0 && !string.IsNullOrEmpty(appt.Remarks[0].Msg)) desc += "\r\n" + appt.Remarks[0].Msg;

                            appt.ListDesc = desc;

                            if (!Go) return;

                            // this is to make the earliest one at the top
                            _parent.MyAppts.Add(result.ApptComplexItem);
                        });
                        // Pauses 50 ms per item, so a 20-item page takes at least one second to
                        // fill.
                        Thread.Sleep(50);
                    }
                }
            });
        }
    }
}
