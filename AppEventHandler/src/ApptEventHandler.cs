using System.Linq;
using AppEventHandler.Base;
using AppEvent.Event;
using AppEvent.Result;
using AppResource;
using Common;
using Common.Util;
using Dto;
using Service;

namespace AppEventHandler.Handler
{
    /// <summary>
    /// Appointments of the calendar and the appointment screen: save, find and list, and the
    /// status steps check-in, close, cancel and reopen. A step the appointment's status does not
    /// allow comes back as a fault with the service's message.
    /// </summary>
    public class ApptEventHandler : IGenericEventHandler<IGenericEvent>
    {
        public IApptService apptService { get; set; }
        public TreatService treatService { get; set; }
        public NotifyService notifyService { get; set; }
        public IClientService clientService { get; set; }
        public IResourceService resourceService { get; set; }

        public EventResult execute(IGenericEvent Event)
        {
            ApptEvent e = Event as ApptEvent;
            ApptEventResult result = new ApptEventResult(EventResult.Result);

            // Updates a stored appointment, otherwise books it. A new appointment comes from the
            // screens as New (NEW when copied); the service's steps start from BOOKED, the same
            // state under its own name. Unless IgnoreConflict is set, a slot in which another
            // appointment, not cancelled, holds the same staff member is reported
            // (FoundApptConflict) and nothing is saved.
            if (Event.getName().Equals(ApptEvent.Merge))
            {
                ApptItem item = e.Appt.TranslateTo<ApptItem>();
                if (!e.IgnoreConflict && apptService.findAppts(item.StartTime, item.EndTime, item.ResourceId, null, null, true)
                    .Any(a => a.Id != item.Id && a.Status != ApptStatus.CANCELLED && a.StartTime < item.EndTime && a.EndTime > item.StartTime))
                {
                    result.FoundApptConflict = true;
                    result.Msg = SchedulerResource.C_Appt_Conflict;
                    return result;
                }
                bool stored = apptService.apptExist(item.Id);
                if (stored)
                {
                    apptService.updateAppt(item, e.Op);
                }
                else
                {
                    item.Status = ApptStatus.BOOKED;
                    apptService.createAppt(item, e.Op);
                }
                treatService.SetProcAndPresc(e.Appt, e.ProcId, e.PrescId);
                if (!stored)
                    AutoNotify(NotifyEventType.ApptNew, item.Id);
            }

            // The appointment joined with its medical record; an unknown appointment is a fault.
            if (Event.getName().Equals(ApptEvent.GetMedicalRecordByApptId))
            {
                result.HistoryItem = treatService.GetMedicalRecordByApptId(e.Id);
            }

            if (Event.getName().Equals(ApptEvent.MergeMedicalRecord))
            {
                treatService.MergeMedicalRecord(e.MedicalRecord, e.Op);
            }

            if (Event.getName().Equals(ApptEvent.FindHistoryItemsByCustId))
            {
                result.HistoryItems = treatService.FindHistoryItemsByCustId(e.CustId);
            }

            if (Event.getName().Equals(ApptEvent.FindDto))
            {
                result.Dto = apptService.getApptById(e.Id);
            }

            if (Event.getName().Equals(ApptEvent.Exist))
            {
                result.Exist = apptService.apptExist(e.Id);
            }

            // A missing appointment makes the Status read throw, so the caller gets a fault.
            if (Event.getName().Equals(ApptEvent.GetStatus))
            {
                result.Status = apptService.getApptById(e.Id).Status;
            }

            if (Event.getName().Equals(ApptEvent.FindItems))
            {
                result.Items = apptService.findAppts(e.StartDate, e.EndDate, e.ColumnId, e.CustId, e.Status,
                    e.IncludeSecResource, e.ServiceId, e.CustName, e.CustTelEmail);
            }

            if (Event.getName().Equals(ApptEvent.FindItemsInProcess))
            {
                result.Items = apptService.findApptsInProcessing(e.StartDate, e.EndDate, e.ColumnId, e.CustId);
            }

            if (Event.getName().Equals(ApptEvent.FindByInvoice))
            {
                result.Items = apptService.findApptsByInvoice(e.InvoiceId);
            }

            if (Event.getName().Equals(ApptEvent.CheckIn))
            {
                apptService.CheckInAppt(e.Id, e.Op);
            }

            // Closing also writes the appointment's sale record.
            if (Event.getName().Equals(ApptEvent.Close))
            {
                apptService.CloseAppt(e.Id, e.Op);
            }

            if (Event.getName().Equals(ApptEvent.Cancel))
            {
                apptService.CancelAppt(e.Id, e.Op);
                AutoNotify(NotifyEventType.ApptCancel, e.Id);
            }

            if (Event.getName().Equals(ApptEvent.Reopen))
            {
                apptService.ReopenAppt(e.Id, e.Op);
            }

            return result;
        }

        /// <summary>
        /// The automatic e-mails the notify page's boxes ask for, to the appointment's customer
        /// and staff member. A failed send is logged and reported by NotifyService, anything else
        /// that stops the notice (a missing template) is logged; either leaves the appointment as
        /// stored and saved.
        /// </summary>
        private void AutoNotify(NotifyEventType evnt, string apptId)
        {
            try
            {
                ApptDto appt = apptService.getApptById(apptId);
                notifyService.AutoNotifyAppt(evnt, appt, clientService.FindPatientById(appt.ClientId), resourceService.findResourceById(appt.ResourceId));
            }
            catch (System.Exception ex)
            {
                AppUtil.Log(LogLevel.ERROR, ex.Message, "ApptEventHandler.AutoNotify");
            }
        }
    }
}
