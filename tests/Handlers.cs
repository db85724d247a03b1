using System;
using System.Collections.Generic;
using AppEvent.Event;
using AppEvent.Result;
using AppEventHandler.Base;
using Dto;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// Sends events the way the programs do, through a new EventController each time.
    /// </summary>
    internal static class Handlers
    {
        public static EventResult Send(IGenericEvent ev)
        {
            return new EventController().processEvent(ev);
        }

        /// <summary>
        /// Sends the event and asserts that it succeeded with a result of type R.
        /// </summary>
        public static R Run<R>(IGenericEvent ev) where R : EventResult
        {
            EventResult result = Send(ev);
            Assert.True(result.Success, result.Msg);
            return Assert.IsType<R>(result);
        }

        public static string Unique(string prefix)
        {
            return prefix + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        /// <summary>
        /// Adds a customer as the patient screen does and returns its id.
        /// </summary>
        public static string NewClient(string lastName, string referredBy = null, string email = null)
        {
            var cust = new ClientDto { FirstName = "test", LastName = lastName, ReferredBy = referredBy, Email = email, IsActive = true };
            Run<CustEventResult>(new CustEvent(CustEvent.Create) { Cust = cust, Op = "admin" });
            return cust.Id;
        }

        /// <summary>
        /// Creates an invoice for a new customer with one sale record of the given price and
        /// quantity, taxed when a tax name is given, as the return screen does, and returns the
        /// invoice id.
        /// </summary>
        public static string NewInvoice(decimal price, out string clientId, string taxName = null, decimal taxRate = 0, int qty = 1)
        {
            clientId = NewClient(Unique("Inv"));
            var sale = new SaleRecordDto { ProductName = "Cut", UnitPrice = price, Qty = qty, ClientId = clientId };
            if (taxName != null) sale.AddTax(taxName, taxRate);
            var result = Run<InvoiceEventResult>(new InvoiceEvent(InvoiceEvent.Create)
            {
                SaleRecords = new List<SaleRecordDto> { sale },
                ShipTo = clientId,
                BillTo = clientId,
                Op = "admin"
            });
            return result.Id;
        }
    }
}
