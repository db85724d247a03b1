/*
 * Carries payment operations: pay, update, find, delete, plain and paged search, invoice payment
 * sums and payment-method loading. One instance holds every input any of these might use. These
 * are invoice, account, customer, vender and payment ids, an amount, pay type, note, nullable date
 * range, a PaymentDto and a PaymentMethodDto. getSyncEvents lists only Pay among its names.
 */
using RemoteAppEvent.Result;
using RemoteDto;
using System;

namespace RemoteAppEvent.Event
{
    [Serializable]
    public class PaymentEvent : BaseEvent<PaymentEvent>
    {
        public static string Pay = "PaymentEvent.Pay";
        public static string Find = "PaymentEvent.Find";
        public static string FindItemById = "PaymentEvent.FindItemById";
        public static string FindPaymentItemsByInvoiceId = "PaymentEvent.FindPaymentItemsByInvoiceId";
        public static string DeleteById = "PaymentEvent.DeleteById";

        /// <summary>
        /// Searchpage via this event
        /// </summary>
        public static string SearchPagesItems = "PaymentEvent.SearchPagesItems";

        public static string Search = "PaymentEvent.Search";

        public static string FindById = "PaymentEvent.FindById";

        public static string GetInvoicePaymentSum = "PaymentEvent.GetInvoicePaymentSum";
        public static string UpdatePayment = "PaymentEvent.UpdatePayment";
        public string InvoiceId { get; set; }
        public string AccountId { get; set; }
        /// <summary>
        /// Amount is a Decimal, so an unset amount reads as 0 rather than null and can't mark that
        /// no amount was given.
        /// </summary>
        public Decimal Amount { get; set; }
        public string PayType { get; set; }
        public string Note { get; set; }
        /// <summary>
        /// CustId and CustomerId are separate properties; setting one leaves the other null.
        /// </summary>
        public string CustId { get; set; }
        public System.Nullable<System.DateTime> StartDate { get; set; }
        public System.Nullable<System.DateTime> EndDate { get; set; }
        public string CustomerName { get; set; }
        public string CustomerId { get; set; }
        public string VenderId { get; set; }

        public String PaymentId { get; set; }

        public PagedItemListModel<PaymentItem> Page { get; set; }

        public PaymentMethodDto PaymentMethod { get; set; }

        public PaymentDto Payment { get; set; }
        /// <summary>
        /// LoadPaymentMethods sits among the properties, but it is a static name string like the
        /// ones at the top.
        /// </summary>
        public static string LoadPaymentMethods = "PaymentEvent.LoadPaymentMethods";

        public PaymentEvent(string eventName) : base(eventName)
        {

        }

        public PaymentEvent() : base()
        {
        }

        public override IEventResult FaultResult()
        {
            // Only _name is set, to PaymentEventResult.Fault; SuccessResult returns the same type
            // with nothing set.
            return new PaymentEventResult() { _name = PaymentEventResult.Fault };
        }

        public override IEventResult SuccessResult()
        {
            return new PaymentEventResult();
        }

        public override string[] getSyncEvents()
        {
            // Pay is this class's own static "PaymentEvent.Pay", the only name returned here.
            return new string[] { Pay };
        }
    }
}
