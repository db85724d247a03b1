/*
 * Carries requests on TreatProcDto and TreatEstiDto records. These look up by appointment,
 * customer, referrer or id, list them with paging, and create, merge, review, unreview or delete
 * an estimate. Other names read or update a TreatProcMedicalRecordDto and fetch sample clients.
 * Each name uses the payload field that matches it, and the rest stay at defaults. The factories
 * wrap EventResult<TreatProcEventResult>'s Fault or Result member in a new TreatProcEventResult.
 * getSyncEvents reports none of the names.
 */
using System;
using AppEvent.Result;
using Common;
using Dto.Treat;


namespace AppEvent.Event
{
    [Serializable]
    public class TreatProcEvent : BaseEvent<TreatProcEvent>
    {
        public static String GetByApptId = "TreatProcEvent.GetByApptId";
        public static String GetAllProc = "TreatProcEvent.GetAllProc";
        public static String GetProcList = "TreatProcEvent.GetProcList";
        public static String GetByCustId = "TreatProcEvent.GetByCustId";


        public static String CreateEsti = "TreatProcEvent.CreateEsti";
        public static String MergeProc = "TreatProcEvent.MergeProc";
        public static String GetEstisForReview = "TreatProcEvent.GetEstisForReview";

        public static String GetDeniedEstis = "TreatProcEvent.GetDeniedEstis";
        public static String GetApprovedEstis = "TreatProcEvent.GetApprovedEstis";
        public static String DeleteEstiById = "TreatProcEvent.DeleteEstiById";
        public static String SetEstiToReview = "TreatProcEvent.SetEstiToReview";
        public static String UnReviewEsti = "TreatProcEvent.UnReviewEsti";


        public static String GetById = "TreatProcEvent.GetById";

        public static String GetLastApptStart = "TreatProcEvent.GetLastApptStart";

        public static String GetByReferId = "TreatProcEvent.GetByReferId";

        public static String GetSampleClients = "TreatProcEvent.GetSampleClients";


        public static String GetEstiById = "TreatProcEvent.GetEstiById";

        public static String GetTreatProcMedicalRecordByProcId = "TreatProcEvent.GetTreatProcMedicalRecordByProcId";
        public static String UpdateTreatProcMedicalRecord = "TreatProcEvent.UpdateTreatProcMedicalRecord";

        public static String GetTreatProcItem = "TreatProcEvent.GetTreatProcItem";


        public string ApptId;
        /// <summary>
        /// Named pageCriteria here, while AccountEvent and ApptEvent name the same type criteria.
        /// </summary>
        public PageCriteria pageCriteria;
        /// <summary>
        /// An int rather than a bool, defaulting to 0 when unset.
        /// </summary>
        public int isFinished;
        public string CustId;
        /// <summary>
        /// Esti and TreatProc carry whole records, while EstiId and ProcId carry only ids.
        /// </summary>
        public TreatEstiDto Esti;
        public string FormEntryId;
        public TreatProcDto TreatProc;
        public string VenderId;
        public string EstiId;
        public string ProcId;
        public string RefererId;
        /// <summary>
        /// Carries the record for UpdateTreatProcMedicalRecord; the matching get name needs only
        /// ProcId.
        /// </summary>
        public TreatProcMedicalRecordDto TreatProcMRDto;


        public TreatProcEvent()
        {
        }

        public TreatProcEvent(string eventName) : base(eventName)
        {
        }

        public override IEventResult FaultResult()
        {
            return new TreatProcEventResult(EventResult<TreatProcEventResult>.Fault);
        }

        public override IEventResult SuccessResult()
        {
            return new TreatProcEventResult(EventResult<TreatProcEventResult>.Result);
        }

        /// <summary>
        /// Builds a new empty array on each call, so none of the many names here is reported.
        /// </summary>
        public override string[] getSyncEvents()
        {
            return new string[0];
        }
    }
}
