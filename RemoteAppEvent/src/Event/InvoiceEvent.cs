/*
 * Carries invoice requests. Each invoice operation has a static name of the form
 * "InvoiceEvent.<Action>". The instance fields and properties hold the inputs any of those
 * operations may read. Two methods build the result objects that report success or fault. Because
 * the names are static, they belong to the class and are not part of a serialized instance; only
 * the input fields and properties are. getSyncEvents returns two of those names, DeleteById and
 * Create, out of the full set.
 */
using RemoteAppEvent.Result;
using RemoteDto;
using System;
using System.Collections.Generic;

namespace RemoteAppEvent.Event
{
    [Serializable]
    public class InvoiceEvent : BaseEvent<InvoiceEvent>
    {
        // CUST_Id is included in invoice.it's friendly to filter invoice by customer.
        public string CustId;
        public static string Find = "InvoiceEvent.Find";
        public static string FindByCust = "InvoiceEvent.FindByCust";
        public static string Search = "InvoiceEvent.Search";
        public static string FindForPayment = "InvoiceEvent.FindForPayment";
        public static string FindPaymentInfo = "InvoiceEvent.FindPaymentInfo";
        public static string DeleteById = "InvoiceEvent.DeleteById";
        public static string FindByInvoiceNo = "InvoiceEvent.FindByInvoiceNo";
        public static string FindByAppt = "InvoiceEvent.FindByAppt";
        public static string Create = "InvoiceEvent.Create";

        /// <summary>
        /// Searchpage via this event
        /// </summary>
        public static string SearchPagesItems = "InvoiceEvent.SearchPagesItems";
        public static string GetAllInvoiceItem = "InvoiceEvent.GetAllInvoiceItem";
        public static string GetPaidItem = "InvoiceEvent.GetPaidItem";
        public static string GetItemWithBalance = "InvoiceEvent.GetItemWithBalance";
        public static string GetItemByInvoiceId = "InvoiceEvent.GetItemByInvoiceId";

        public static string GetInvoiceInfo = "InvoiceEvent.GetInvoiceInfo";
        /// <summary>
        /// Both constructors only call the base, so every input starts at its default: null for
        /// references, 0 for InvoiceNo and false for WithBalanceOnly.
        /// </summary>
        public InvoiceEvent(string eventName) : base(eventName)
        {

        }

        public string SearchStr;
        public string InvoiceId { get; set; }
        public string RefId { get; set; }

        /// <summary>
        /// StartDate and EndDate are nullable, so an unset date reads as null rather than
        /// DateTime.MinValue.
        /// </summary>
        public System.Nullable<DateTime> StartDate { get; set; }

        public System.Nullable<DateTime> EndDate { get; set; }

        public IList<string> SaleRecordIds { get; set; }
        public IList<string> OrderIds { get; set; }
        public string VenderId { get; set; }
        /// <summary>
        /// InvoiceNo is a plain int, so an unset value reads as 0 and can't be told apart from an
        /// explicitly set 0.
        /// </summary>
        public int InvoiceNo { get; set; }
        public string Comment { get; set; }
        public string ApptId { get; set; }
        public string ShipTo { get; set; }
        public string BillTo { get; set; }
        public List<InvoiceLineDto> InvoiceLines { get; set; }
        public string Remark { get; set; }
        public bool WithBalanceOnly { get; set; }
        public PagedItemListModel<InvoiceItem> Page { get; set; }

        public InvoiceEvent() : base()
        {
        }

        /// <summary>
        /// Only _name is set, to InvoiceEventResult.Fault; SuccessResult builds the same type with
        /// nothing set, so the two results differ here only in that name.
        /// </summary>
        public override IEventResult FaultResult()
        {
            return new InvoiceEventResult() { _name = InvoiceEventResult.Fault };
        }

        public override IEventResult SuccessResult()
        {
            return new InvoiceEventResult();
        }

        public override string[] getSyncEvents()
        {
            // DeleteById is read unqualified and Create through the class name; both read the same
            // static fields of this class.
            return new string[] { DeleteById, InvoiceEvent.Create };
        }
    }
}
