using Dto;
using System;
using System.Collections.Generic;

namespace Service
{
    /// <summary>
    /// Contract for invoice payments and the list of payment methods.
    /// </summary>
    public interface IPaymentService
    {
        PaymentDto findById(string id);

        List<PaymentDto> findByInvoiceId(string id);

        /// <summary>
        /// Total of the payments recorded against one invoice.
        /// </summary>
        decimal getInvoicePaymentSum(string invoiceId);


        //Summary:
        //     make a payment for an invoice and update the transaction record.
        //
        // Parameters:
        //   invoiceId:
        //      invoice Id
        //
        //   amount:
        //      amount could be positive or negative
        //
        // Returns: transaction Id
        string makePayment(string clientId, string invoiceId, decimal amount, string transactionType, DateTime transactionDate, string note, string op);

        /// <summary>
        /// Records a payment on an invoice for an account and returns an identifier string.
        /// </summary>
        string PayInvoice(string invoiceId, string accountId, decimal amount, string paymentType, DateTime paymentDate, string paymentNote, string op);


        /// <summary>
        /// Every filter is optional; a null date leaves that end of the range open.
        /// </summary>
        IList<PaymentItem> search(DateTime? startDate, DateTime? endDate, string customerName, string customerId, string op);
        void updatePayment(PaymentDto paymentDto, string p);

        IList<PaymentMethodDto> getAllPaymentMethods();
        /// <summary>
        /// Saves the whole list of payment methods in a single call.
        /// </summary>
        void updatePaymentMethods(IList<PaymentMethodDto> data, string op);
    }
}
