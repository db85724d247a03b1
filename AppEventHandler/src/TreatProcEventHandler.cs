/*
 * Serves treatment-course events from TreatService and returns one TreatProcEventResult. The three
 * estimate queries pass predicates over two flags, and these are built so that each estimate
 * matches exactly one of them.
 */
using AppEventHandler.Base;
using AppEvent.Event;
using AppEvent.Result;
using Service;

namespace AppEventHandler.Handler
{
    /// <summary>
    /// Treatment courses: save, find by id (null for none), list by customer, and the estimates
    /// waiting for review, denied or approved.
    /// </summary>
    public class TreatProcEventHandler : IGenericEventHandler<IGenericEvent>
    {
        public TreatService treatService { get; set; }

        public EventResult execute(IGenericEvent Event)
        {
            TreatProcEvent e = Event as TreatProcEvent;
            TreatProcEventResult result = new TreatProcEventResult(EventResult.Result);

            if (Event.getName().Equals(TreatProcEvent.MergeProc))
            {
                treatService.MergeProc(e.TreatProc, e.Op);
                // The result carries the caller's own object as MergeProc left it, not a fresh
                // read.
                result.TreatProc = e.TreatProc;
            }

            if (Event.getName().Equals(TreatProcEvent.GetById))
            {
                result.TreatProc = treatService.FindProcById(e.ProcId);
            }

            if (Event.getName().Equals(TreatProcEvent.GetByCustId))
            {
                result.TreatProcs = treatService.FindProcsByCustId(e.CustId);
            }

            if (Event.getName().Equals(TreatProcEvent.GetEstisForReview))
            {
                // Waiting is checked first: a waiting estimate is listed here whatever IsApproved
                // holds.
                result.Estis = treatService.FindEstis(r => r.IsWaiting);
            }

            if (Event.getName().Equals(TreatProcEvent.GetDeniedEstis))
            {
                // For example, IsWaiting false with IsApproved false makes an estimate denied;
                // with IsApproved true it goes to the approved list instead.
                result.Estis = treatService.FindEstis(r => !r.IsWaiting && !r.IsApproved);
            }

            if (Event.getName().Equals(TreatProcEvent.GetApprovedEstis))
            {
                result.Estis = treatService.FindEstis(r => !r.IsWaiting && r.IsApproved);
            }

            return result;
        }
    }
}
