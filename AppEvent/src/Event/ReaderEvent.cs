/*
 * Carries read-only lookup requests. Each name fetches one appointment, invoice, client, resource
 * or vender record by a matching id field, or a client by WeOpenId. The factories wrap
 * EventResult<ReaderEventResult>'s Fault or Result member in a new ReaderEventResult.
 * getSyncEvents reports none of the names.
 */
using System;
using AppEvent.Result;
using Common;
using Dto;


namespace AppEvent.Event
{
    [Serializable]
    public class ReaderEvent : BaseEvent<ReaderEvent>
    {
        public static String GetApptComplex = "ReaderEvent.GetApptComplex";

        public static String FindApptDto = "ReaderEvent.FindApptDto";
        public static String FindInvoiceByAppt = "ReaderEvent.FindInvoiceByAppt";
        public static String FindInvoiceComplex = "ReaderEvent.FindInvoiceComplex";
        public static String FindClientDto = "ReaderEvent.FindClientDto";
        public static String FindClientDtoByWeOpenId = "ReaderEvent.FindClientDtoByWeOpenId";
        public static String FindResourceInfo = "ReaderEvent.FindResourceInfo";
        public static String FindInvoiceDto = "ReaderEvent.FindInvoiceDto";
        public static String FindVenderDto = "ReaderEvent.FindVenderDto";

        /// <summary>
        /// There is one id string per lookup kind, plus a general Id; each stays null until a
        /// sender sets the one its name needs.
        /// </summary>
        public string Id;
        public string ApptId;
        public string CustId;
        public string WeOpenId;
        public string ResourceId;
        public string InvoiceId;
        public string VenderId;

        public ReaderEvent()
        {
        }

        public ReaderEvent(string eventName) : base(eventName)
        {
        }

        public override IEventResult FaultResult()
        {
            return new ReaderEventResult(EventResult<ReaderEventResult>.Fault);
        }

        public override IEventResult SuccessResult()
        {
            return new ReaderEventResult(EventResult<ReaderEventResult>.Result);
        }

        public override string[] getSyncEvents()
        {
            // Builds a new empty array on each call.
            return new string[0];
        }
    }
}
