/*
 * Describes one treatment request: the static strings name lookups by id, prescription or
 * appointment, list queries, and save and update operations. The fields carry ids, PageCriteria,
 * filters, flags, a TreatmentDto and a summary. The overrides return TreatmentEventResult for
 * fault or success, and getSyncEvents lists no event names.
 */
using AppEvent.Result;
using Common;
using Dto.Treat;

namespace AppEvent.Event {
   [System.Serializable]
   public class TreatmentEvent : BaseEvent<TreatmentEvent> {
      public static string GetById = "TreatmentEvent.GetById";
      public static string GetByPrescId = "TreatmentEvent.GetByPrescId";
      public static string GetList = "TreatmentEvent.GetList";
      /// <summary>
      /// The string value is "TreatmentEvent.GetOtherList", not the field's own name, so a handler
      /// that matches on the text must use that value.
      /// </summary>
      public static string GetCustOtherList = "TreatmentEvent.GetOtherList";
      public static string SaveTreatment = "TreatmentEvent.SaveTreatment";
      public static string UpdateTreatment = "TreatmentEvent.UpdateTreatment";
      public static string UpdateTreatmentSummaryByApptId = "TreatmentEvent.UpdateTreatmentSummaryByApptId";
      public static string GetByApptId = "TreatmentEvent.GetByApptId";

      public string id;
      public string ProcId;
      public string PrescId;
      public string clientId;
      public PageCriteria criteria;
      public string clientName;
      /// <summary>
      /// Both bools default to false when the sender leaves them unset.
      /// </summary>
      public bool isFinished;
      public string refererId;
      public bool readSample;
      public string venderId;
      /// <summary>
      /// A TreatmentDto from Dto.Treat, sent by the save and update operations.
      /// </summary>
      public TreatmentDto treatment;
      public string ApptId;
      /// <summary>
      /// Text that goes with ApptId, by the name UpdateTreatmentSummaryByApptId.
      /// </summary>
      public string summary;
      
      public TreatmentEvent() {
      }
      public TreatmentEvent(string eventName) : base(eventName) {
      }

      public override IEventResult FaultResult() {
         return new TreatmentEventResult(TreatmentEventResult.Fault);
      }


      public override IEventResult SuccessResult() {
         return new TreatmentEventResult(TreatmentEventResult.Result);
      }

      public override string[] getSyncEvents()
      {
         return new string[] { };
      }
   }
}
