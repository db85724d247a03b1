/*
 * Carries read-only composite lookups, each named by a static string: appointment, invoice, sale
 * and payment complexes and finds of single DTOs. The instance members hold the ids these lookups
 * take: customer, sale, appointment, resource, invoice and payment, plus a generic Id.
 * getSyncEvents lists none of its names.
 */
using RemoteAppEvent.Result;
using System;

namespace RemoteAppEvent.Event
{
    [Serializable]
    public class ReaderEvent : BaseEvent<ReaderEvent>
    {
        //Common event is using copy logic to get composed data in different page(web api service)
        //Warning: Data structure may be different in different apps
        public static string GetApptComplex = "ReaderEvent.GetApptComplex";

        /// <summary>
        /// CustId is a public field while the other ids are properties, so code that reflects over
        /// properties alone misses it.
        /// </summary>
        public string CustId;
        public string SaleId { get; set; }


        public string Id { get; set; }
        public string ApptId { get; set; }
        public string ResourceId { get; set; }
        public string InvoiceId { get; set; }
        public string PaymentId { get; set; }

        /// <summary>
        /// GetInvoiceComplex here and FindInvoiceComplex below are distinct names with distinct
        /// string values.
        /// </summary>
        public static string GetInvoiceComplex = "ReaderEvent.GetInvoiceComplex";

        public static string GetSaleComplex = "ReaderEvent.GetSaleComplex";

        public static string FindSaleDto = "ReaderEvent.FindSaleDto";

        public static string FindApptDto = "ReaderEvent.FindApptDto";
        public static string FindInvoiceByAppt = "ReaderEvent.FindInvoiceByAppt";

        public static string FindClientDto = "ReaderEvent.FindClientDto";

        public static string FindResourceInfo = "ReaderEvent.FindResourceInfo";

        public static string FindInvoiceDto = "ReaderEvent.FindInvoiceDto";
        public static string FindInvoiceComplex = "ReaderEvent.FindInvoiceComplex";
        public static string GetPaymentComplex = "ReaderEvent.GetPaymentComplex";


        public ReaderEvent(string eventName) : base(eventName)
        {

        }

        public ReaderEvent() : base()
        {
        }
        public override IEventResult FaultResult()
        {
            // Only _name is set, to ReaderEventResult.Fault; SuccessResult returns the same type
            // with nothing set.
            return new ReaderEventResult() { _name = ReaderEventResult.Fault };
        }

        public override IEventResult SuccessResult()
        {
            return new ReaderEventResult();
        }
        public override string[] getSyncEvents()
        {
            //possibly no need local save
            return new string[] { };
        }
    }
}
