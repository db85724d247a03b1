using AppEventHandler.Base;
using AppEvent.Event;
using AppEvent.Result;
using Service;

namespace AppEventHandler.Handler
{
    /// <summary>
    /// The treatment of an appointment: read it (null for none), and write its summary. Its course
    /// and prescription are set as the appointment is saved (ApptEvent.Merge).
    /// </summary>
    public class TreatmentEventHandler : IGenericEventHandler<IGenericEvent>
    {
        public TreatService treatService { get; set; }

        public EventResult execute(IGenericEvent Event)
        {
            TreatmentEvent e = Event as TreatmentEvent;
            TreatmentEventResult result = new TreatmentEventResult(EventResult.Result);

            if (Event.getName().Equals(TreatmentEvent.GetByApptId))
            {
                result.treatment = treatService.FindTreatmentByApptId(e.ApptId);
            }

            if (Event.getName().Equals(TreatmentEvent.UpdateTreatmentSummaryByApptId))
            {
                treatService.UpdateSummaryByApptId(e.ApptId, e.summary);
            }

            return result;
        }
    }
}
