/*
 * Carries an invoice request. It covers finding invoices by dates, number or appointment, reading
 * their items and payment info, creating them directly or from sale records or order ids, and
 * deleting or invalidating them. Results come back as InvoiceEventResult. getSyncEvents lists
 * DeleteById and two of the three create operations, leaving out CreateInvoceFromSaleRecords and
 * InvalidateInvoice.
 */
using System;
using System.Collections.Generic;
using AppEvent.Result;
using Dto;

namespace AppEvent.Event
{
    [Serializable]
    public class InvoiceEvent : BaseEvent<InvoiceEvent>
    {
        public static String Find = "InvoiceEvent.Find";
        public static String FindForPayment = "InvoiceEvent.FindForPayment";
        public static String FindPaymentInfo = "InvoiceEvent.FindPaymentInfo";
        public static String DeleteById = "InvoiceEvent.DeleteById";
        public static String FindByInvoiceNo = "InvoiceEvent.FindByInvoiceNo";
        public static String FindByAppt = "InvoiceEvent.FindByAppt";
        public static String Create = "InvoiceEvent.Create";
        public static String InvalidateInvoice = "InvoiceEvent.InvalidateInvoice";
        public static String GetAllInvoiceItem = "InvoiceEvent.GetAllInvoiceItem";
        public static String GetPaidItem = "InvoiceEvent.GetPaidItem";
        public static String GetItemWithBalance = "InvoiceEvent.GetItemWithBalance";
        public static String GetItemByInvoiceId = "InvoiceEvent.GetItemByInvoiceId";
        public static String GetInvoiceInfo = "InvoiceEvent.GetInvoiceInfo";
        public static String CreateInvoceFromSaleRecords = "InvoiceEvent.CreateInvoceFromSaleRecords";
        public static String CreateInvoceFromOrderIds = "InvoiceEvent.CreateInvoceFromOrderIds";

        /// <summary>
        /// These are nullable, so an unset date stays null instead of DateTime.MinValue, which
        /// keeps "not given" distinct from any real date.
        /// </summary>
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        /// <summary>
        /// These are lists of ids, whereas SaleRecords below holds full SaleRecordDto objects.
        /// </summary>
        public IList<string> SaleRecordIds { get; set; }
        public IList<string> OrderIds { get; set; }
        public string VenderId { get; set; }
        public string Comment { get; set; }

        public string InvoiceId;
        public string RefId;
        /// <summary>
        /// NeedLogo is false unless a caller sets it.
        /// </summary>
        public bool NeedLogo;
        /// <summary>
        /// InvoiceNo is an int, so it reads 0 when unset, while the string InvoiceId reads null.
        /// </summary>
        public int InvoiceNo;
        public string ApptId;
        public string AssoFrom;
        public string ShipTo;
        public string BillTo;
        public IList<SaleRecordDto> SaleRecords;

        public InvoiceEvent()
        {
        }

        public InvoiceEvent(String eventName) : base(eventName)
        {
        }

        public override IEventResult FaultResult()
        {
            return new InvoiceEventResult(InvoiceEventResult.Fault);
        }

        public override IEventResult SuccessResult()
        {
            return new InvoiceEventResult(InvoiceEventResult.Result);
        }

        public override string[] getSyncEvents()
        {
            // A new array is built on each call.
            return new[] {DeleteById, CreateInvoceFromOrderIds, Create};
        }
    }
}
