/*
 * Carries a payment request: paying, charging credits, searching and reading payments, summing
 * what was paid on an invoice, and loading, updating, merging, finding or removing payment
 * methods. Searches use the nullable dates and customer fields. Payloads travel in Payment,
 * PaymentMethod and PaymentMethods. Results come back as PaymentEventResult, and getSyncEvents
 * returns only Pay.
 */
using System;
using System.Collections.Generic;
using AppEvent.Result;
using Dto;

namespace AppEvent.Event
{
    [Serializable]
    public class PaymentEvent : BaseEvent<PaymentEvent>
    {
        public static String Pay = "PaymentEvent.Pay";
        public static String ChargeCredits = "PaymentEvent.ChargeCredits";
        public static String Find = "PaymentEvent.Find";
        public static String FindPaymentItemsByInvoiceId = "PaymentEvent.FindPaymentItemsByInvoiceId";
        public static String Search = "PaymentEvent.Search";
        public static String FindById = "PaymentEvent.FindById";
        public static String GetInvoicePaymentSum = "PaymentEvent.GetInvoicePaymentSum";
        public static String UpdatePayment = "PaymentEvent.UpdatePayment";
        public static String LoadPaymentMethods = "PaymentEvent.LoadPaymentMethods";
        public static String UpdatePaymentMethods = "PaymentEvent.UpdatePaymentMethods";
        public static String MergePaymentMethod = "PaymentEvent.MergePaymentMethod";
        public static String FindPaymentMethodById = "PaymentEvent.FindPaymentMethodById";
        public static String RemovePaymentMethodById = "PaymentEvent.RemovePaymentMethodById";

        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public string CustomerName { get; set; }
        public string CustomerId { get; set; }
        public string VenderId { get; set; }
        public string PaymentId { get; set; }
        public string InvoiceId;
        public string AccountId;
        /// <summary>
        /// A decimal keeps money amounts exact in base ten. It reads 0 when unset, so a zero amount
        /// and a missing one look the same.
        /// </summary>
        public decimal Amount;
        public string PayType;
        public string Note;
        public string PaymentMethodId;

        /// <summary>
        /// PaymentMethods holds a list of methods and PaymentMethod holds a single one; both stay
        /// null until set.
        /// </summary>
        public List<PaymentMethodDto> PaymentMethods { get; set; }
        public PaymentMethodDto PaymentMethod { get; set; }
        public PaymentDto Payment { get; set; }

        public PaymentEvent(String eventName) : base(eventName)
        {
        }

        public PaymentEvent()
        {
        }

        public override IEventResult FaultResult()
        {
            return new PaymentEventResult(PaymentEventResult.Fault);
        }

        public override IEventResult SuccessResult()
        {
            return new PaymentEventResult(PaymentEventResult.Result);
        }

        public override string[] getSyncEvents()
        {
            // UpdatePayment, ChargeCredits and the payment-method changes are left out of this
            // list.
            return new[] {Pay};
        }
    }
}
