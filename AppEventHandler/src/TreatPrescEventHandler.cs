/*
 * Reads prescriptions through TreatService and returns them in one TreatPrescEventResult; neither
 * branch writes anything.
 */
using AppEventHandler.Base;
using AppEvent.Event;
using AppEvent.Result;
using Service;

namespace AppEventHandler.Handler
{
    /// <summary>
    /// The prescriptions a course carries, and one prescription with its doctor (null for none).
    /// </summary>
    public class TreatPrescEventHandler : IGenericEventHandler<IGenericEvent>
    {
        public TreatService treatService { get; set; }

        public EventResult execute(IGenericEvent Event)
        {
            TreatPrescEvent e = Event as TreatPrescEvent;
            TreatPrescEventResult result = new TreatPrescEventResult(EventResult.Result);

            if (Event.getName().Equals(TreatPrescEvent.GetByProcId))
            {
                // The prescriptions of the course given by ProcId go into TreatPrescs exactly as
                // FindPrescsByProcId returns them.
                result.TreatPrescs = treatService.FindPrescsByProcId(e.ProcId);
            }

            if (Event.getName().Equals(TreatPrescEvent.GetPrescItemById))
            {
                // One prescription, found by PrescId, goes into TreatPrescItem, while TreatPrescs
                // stays unset for this event.
                result.TreatPrescItem = treatService.FindPrescItemById(e.PrescId);
            }

            return result;
        }
    }
}
