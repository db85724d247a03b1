/*
 * Carries out payment events through the payment and in-store credit services: paying an invoice,
 * charging credits, finding payments by invoice or id, searching, summing an invoice's payments,
 * and reading or updating payments and payment methods. Each name check is a separate if, and the
 * one result object is returned at the end.
 */
using System;
using Common;
using AppResource;
using AppEventHandler.Base;
using AppEvent.Event;
using AppEvent.Result;
using Dto;
using Service;

namespace AppEventHandler.Handler
{
    public class PaymentEventHandler : IGenericEventHandler<IGenericEvent>
    {
        public IPaymentService paymentService { get; set; }
        public InStoreCreditService creditService { get; set; }


        public EventResult execute(IGenericEvent Event)
        {
            // Expects a PaymentEvent; with another event type e is null and a matching branch
            // throws.
            PaymentEvent e = Event as PaymentEvent;
            PaymentEventResult result = new PaymentEventResult(AppEvent.Event.EventResult.Result);

            if (Event.getName().Equals(PaymentEvent.Pay))
            {
                // The payment time is DateTime.Now on the handling machine, not a value from the
                // event; the new payment's id comes back in result.Id.
                result.Id = paymentService.PayInvoice(e.InvoiceId, e.AccountId, e.Amount, e.PayType, DateTime.Now, e.Note, e.Op);
            }

            // Charges (a positive Amount) or refunds (a negative one) the in-store credit of the
            // customer AccountId, and returns the transaction with the balance before and after.
            if (Event.getName().Equals(PaymentEvent.ChargeCredits))
            {
                result.InStoreTransaction = creditService.Charge(e.AccountId, e.Amount, e.PayType, e.Note, e.VenderId, e.Op);
            }

            if (Event.getName().Equals(PaymentEvent.Find))
            {
                result.Payments = paymentService.findByInvoiceId(e.InvoiceId);
            }

            if (Event.getName().Equals(PaymentEvent.FindById))
            {
                result.Payment = paymentService.findById(e.PaymentId);
            }

            if (Event.getName().Equals(PaymentEvent.Search))
            {
                // Filters go through as given: date range, customer name, customer id and Op.
                result.PaymentItems = paymentService.search(e.StartDate, e.EndDate,e.CustomerName,  e.CustomerId, e.Op);
            }

            if (Event.getName().Equals(PaymentEvent.GetInvoicePaymentSum))
            {
                result.PaymentSum = paymentService.getInvoicePaymentSum(e.InvoiceId);
            }

            if (Event.getName().Equals(PaymentEvent.UpdatePayment))
            {
                paymentService.updatePayment(e.Payment, e.Op);
            }

            if (Event.getName().Equals(PaymentEvent.LoadPaymentMethods))
            {
                result.PaymentMethods = paymentService.getAllPaymentMethods();
            }

            if (Event.getName().Equals(PaymentEvent.UpdatePaymentMethods))
            {
                paymentService.updatePaymentMethods(e.PaymentMethods, e.Op);
            }

            return result;
        }


    }
}
