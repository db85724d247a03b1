/*
 * Carries TreatPrescDto requests. These merge, delete, cancel or recover a prescription, and fetch
 * by id, by prescription-item id, by ProcId, or by ProcId with a type and date. The factories wrap
 * EventResult<TreatPrescEventResult>'s Fault or Result member in a new TreatPrescEventResult.
 * getSyncEvents reports none of the names.
 */
using System;
using AppEvent.Result;
using Dto.Treat;

namespace AppEvent.Event
{
    [Serializable]
    public class TreatPrescEvent : BaseEvent<TreatPrescEvent>
    {

        public static String MergePresc = "TreatPrescEvent.MergePresc";
        public static String DeletePrescById = "TreatPrescEvent.DeletePrescById";
        public static String GetById = "TreatPrescEvent.GetById";
        public static String GetPrescItemById = "TreatPrescEvent.GetPrescItemById";
        public static String GetByProcAndTypeAndDate = "TreatPrescEvent.GetByProcAndTypeAndDate";
        public static String GetByProcId = "TreatPrescEvent.GetByProcId";


        public static String CancelPresc = "TreatPrescEvent.CancelPresc";


        public static String RecoveryPresc = "TreatPrescEvent.RecoveryPresc";

        public TreatPrescDto Presc;
        public String PrescId;
        /// <summary>
        /// Fully qualified because this file imports Common.Form nowhere.
        /// </summary>
        public Common.Form.PrescType precType;
        /// <summary>
        /// Non-nullable, so an unset date holds DateTime.MinValue.
        /// </summary>
        public DateTime date;
        public String ProcId;


        public TreatPrescEvent()
        {
        }

        public TreatPrescEvent(string eventName) : base(eventName)
        {
        }

        public override IEventResult FaultResult()
        {
            return new TreatPrescEventResult(EventResult<TreatPrescEventResult>.Fault);
        }

        public override IEventResult SuccessResult()
        {
            return new TreatPrescEventResult(EventResult<TreatPrescEventResult>.Result);
        }

        public override string[] getSyncEvents()
        {
            return new string[0];
        }
    }
}
