/*
 * Sends billing events through Handlers against the shared database. Invoices are made by
 * Handlers.NewInvoice for a fresh customer. The tests also cover payments against them,
 * pre-purchased items, an appointment's checkout into a sale record, and the AR, payment-type and
 * referral reports. Every test in the Database collection writes to the same database. So each
 * test works from its own customer and its own unique pay type, tax or referrer name, and report
 * totals are taken as the difference between readings before and after its own writes. Events
 * whose refusal is the point are sent with Handlers.Send, the rest with Run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AppEvent.Event;
using AppEvent.Result;
using AppResource;
using Dto;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// What the billing screens send: invoices, payments, pre-purchased items and the reports
    /// over them.
    /// </summary>
    [Collection("Database")]
    public class SaleHandlerTests
    {
        /// <summary>
        /// Held so xUnit injects the collection fixture with the prepared database.
        /// </summary>
        private readonly DatabaseFixture db;

        public SaleHandlerTests(DatabaseFixture db)
        {
            this.db = db;
        }

        [Fact]
        public void InvoiceCreatedFromSaleRecordsIsOpenedThenDeleted()
        {
            string clientId;
            // Price 40, quantity 2 and 5% GST give a subtotal of 80, tax of 4 on the line, and a
            // total of 84.
            string invoiceId = Handlers.NewInvoice(40m, out clientId, "GST", 5m, 2);

            var found = Handlers.Run<InvoiceEventResult>(new InvoiceEvent(InvoiceEvent.Find) { InvoiceId = invoiceId }).Invoice;

            Assert.Equal(84m, found.Invoice.Total);
            var line = Assert.Single(found.Invoice.Lines);
            Assert.Equal("Cut", line.Name);
            Assert.Equal(2, line.Qty);
            Assert.Equal(4m, Assert.Single(line.TaxItems).Amount);
            Assert.Equal(clientId, found.BillTo.Id);
            Assert.Equal(clientId, found.ShipTo.Id);
            Assert.Equal("GST", Assert.Single(Assert.Single(found.SaleRecords).TaxItems).Name);
            // Paid is 0 because no payment has been made yet.
            Assert.Equal(0m, found.Paid);

            // The delete carries a comment, and its message is filled with the invoice number read
            // above.
            var deleted = Handlers.Run<InvoiceEventResult>(new InvoiceEvent(InvoiceEvent.DeleteById) { InvoiceId = invoiceId, Comment = "wrong", Op = "admin" });

            Assert.Equal(string.Format(SchedulerResource.Msg_DeleteInvoiceSuccess, found.Invoice.InvoiceNo), deleted.Msg);
            // After the delete, Find still succeeds, but its inner Invoice is null.
            Assert.Null(Handlers.Run<InvoiceEventResult>(new InvoiceEvent(InvoiceEvent.Find) { InvoiceId = invoiceId }).Invoice.Invoice);
        }

        [Fact]
        public void PaymentOnAnInvoiceIsListedSummedSearchedAndEdited()
        {
            string clientId;
            // No tax name, so one line of 50 without tax.
            string invoiceId = Handlers.NewInvoice(50m, out clientId);

            // A partial payment of 20 on an invoice of 50. Pay returns the new payment's id.
            var paid = Handlers.Run<PaymentEventResult>(new PaymentEvent(PaymentEvent.Pay) { InvoiceId = invoiceId, AccountId = clientId, Amount = 20m, PayType = "Cash", Note = "first", Op = "admin" });
            var payments = Handlers.Run<PaymentEventResult>(new PaymentEvent(PaymentEvent.Find) { InvoiceId = invoiceId }).Payments;
            var sum = Handlers.Run<PaymentEventResult>(new PaymentEvent(PaymentEvent.GetInvoicePaymentSum) { InvoiceId = invoiceId }).PaymentSum;

            Assert.Equal(paid.Id, Assert.Single(payments).Id);
            Assert.Equal(20m, payments[0].Amount);
            // With one payment, the invoice's payment sum equals its amount.
            Assert.Equal(20m, sum);

            var client = Handlers.Run<CustEventResult>(new CustEvent(CustEvent.FindById) { CustId = clientId }).Client;
            // Searches today's payments by the customer's last name, which is unique, so exactly
            // one is expected.
            var listed = Handlers.Run<PaymentEventResult>(new PaymentEvent(PaymentEvent.Search) { StartDate = DateTime.Today, EndDate = DateTime.Today, CustomerName = client.LastName }).PaymentItems;
            // AccountName has the form last name, comma, first name, then the patient number in
            // brackets; for patient 12 it ends in "test (12)".
            Assert.Equal(client.LastName + ", " + client.FirstName + " (" + client.PatientNo + ")", Assert.Single(listed).AccountName);

            var payment = Handlers.Run<PaymentEventResult>(new PaymentEvent(PaymentEvent.FindById) { PaymentId = paid.Id }).Payment;
            payment.Note = "corrected";
            // The payment read by id is changed and sent back whole; the next read shows the new
            // note.
            Handlers.Run<PaymentEventResult>(new PaymentEvent(PaymentEvent.UpdatePayment) { Payment = payment, Op = "admin" });
            Assert.Equal("corrected", Handlers.Run<PaymentEventResult>(new PaymentEvent(PaymentEvent.FindById) { PaymentId = paid.Id }).Payment.Note);
        }

        [Fact]
        public void PrePurchasedItemsAreAddedListedEditedAndRemoved()
        {
            string clientId = Handlers.NewClient(Handlers.Unique("Pre"));
            var item = new PrePurchasedItemDto { ClientId = clientId, Name = "Five cuts", ItemValue = 100m };

            Handlers.Run<PrePurchasedItemEventResult>(new PrePurchasedItemEvent(PrePurchasedItemEvent.AddBatchItems) { Items = new List<PrePurchasedItemDto> { item }, Op = "admin" });

            // A new item appears both in the full view list and in the consumable list.
            Assert.Equal(item.Id, Assert.Single(Handlers.Run<PrePurchasedItemEventResult>(new PrePurchasedItemEvent(PrePurchasedItemEvent.FindAllItemsByClientId) { ClientId = clientId }).ViewItems).Id);
            Assert.Equal(item.Id, Assert.Single(Handlers.Run<PrePurchasedItemEventResult>(new PrePurchasedItemEvent(PrePurchasedItemEvent.FindConsumableItemsByClientId) { ClientId = clientId }).Items).Id);

            var stored = Handlers.Run<PrePurchasedItemEventResult>(new PrePurchasedItemEvent(PrePurchasedItemEvent.GetItemById) { ItemId = item.Id }).Item;
            stored.Name = "Six cuts";
            // The stored item is renamed and sent back whole with UpdateItem.
            Handlers.Run<PrePurchasedItemEventResult>(new PrePurchasedItemEvent(PrePurchasedItemEvent.UpdateItem) { Item = stored, Op = "admin" });
            Assert.Equal("Six cuts", Handlers.Run<PrePurchasedItemEventResult>(new PrePurchasedItemEvent(PrePurchasedItemEvent.GetItemById) { ItemId = item.Id }).Item.Name);

            Handlers.Run<PrePurchasedItemEventResult>(new PrePurchasedItemEvent(PrePurchasedItemEvent.DeleteItemById) { ItemId = item.Id });
            // After DeleteItemById the customer's full list is empty.
            Assert.Empty(Handlers.Run<PrePurchasedItemEventResult>(new PrePurchasedItemEvent(PrePurchasedItemEvent.FindAllItemsByClientId) { ClientId = clientId }).ViewItems);
        }

        [Fact]
        public void ReportsCountTodaysInvoicesPaymentsAndReferrals()
        {
            DateTime today = DateTime.Today;
            // Reads the AR report for today only. It is taken before and after the test's writes
            // so that other tests' invoices cancel out.
            Func<ReportEventResult> arReport = () => Handlers.Run<ReportEventResult>(new ReportEvent(ReportEvent.ARReport) { StartDate = today, EndDate = today });
            // A missing key counts as 0, as on a day without earlier invoices.
            Func<Dictionary<string, decimal>, string, decimal> amount = (items, key) => items.ContainsKey(key) ? items[key] : 0m;
            var before = arReport();
            string payType = Handlers.Unique("Card");
            string referrer = Handlers.Unique("Friend");
            string taxName = Handlers.Unique("Tax");

            string clientId;
            // Price 30, quantity 1 and 10% tax give a subtotal of 30, tax of 3 and a total of 33.
            string invoiceId = Handlers.NewInvoice(30m, out clientId, taxName, 10m);
            Handlers.Run<PaymentEventResult>(new PaymentEvent(PaymentEvent.Pay) { InvoiceId = invoiceId, AccountId = clientId, Amount = 12m, PayType = payType, Op = "admin" });
            // A second customer is referred by the unique referrer name, for the referral report.
            Handlers.NewClient(Handlers.Unique("Ref"), referrer);
            var after = arReport();
            var referrals = Handlers.Run<ReportEventResult>(new ReportEvent(ReportEvent.CustReferral) { StartDate = today, EndDate = today }).CustReferralItems;

            // The difference isolates this invoice: 33 more in total and 30 more in subtotal.
            Assert.Equal(33m, amount(after.ARReportAItems, "InvoiceTotal") - amount(before.ARReportAItems, "InvoiceTotal"));
            Assert.Equal(30m, amount(after.ARReportAItems, "InvoiceSubTotal") - amount(before.ARReportAItems, "InvoiceSubTotal"));
            // The tax name is unique to this test, so its entry is exactly this invoice's 3, read
            // without a before value.
            Assert.Equal(3m, after.ARReportAItems[taxName]);
            Assert.Equal(12m, amount(after.ARReportAItems, "InvoicePaid") - amount(before.ARReportAItems, "InvoicePaid"));
            // The unique pay type likewise sums only this payment of 12.
            Assert.Equal(12m, after.PaySums[payType]);
            // Referral counts are keyed by referrer name, and one customer names this referrer.
            Assert.Equal(1, Assert.Single(referrals, r => r.Key == referrer).Value);
        }

        /// <summary>
        /// What the shell's sale-record export and the customer workspace's transactions read.
        /// </summary>
        [Fact]
        public void TodaysSaleRecordsAreExportedAndTheInvoiceIsAmongTheCustomersTransactions()
        {
            string clientId;
            // Price 21, quantity 3, no tax.
            string invoiceId = Handlers.NewInvoice(21m, out clientId, qty: 3);

            var records = Handlers.Run<SaleEventResult>(new SaleEvent(SaleEvent.GetSaleRecordForExport) { StartDate = DateTime.Today, EndDate = DateTime.Today.AddDays(1) }).Records;
            var transactions = Handlers.Run<CustEventResult>(new CustEvent(CustEvent.FindTranItemsByCustId) { CustId = clientId }).TranItems;

            // The record is matched by price and quantity, not by id, among all records in the
            // export window.
            Assert.Contains(records, r => r.UnitPrice == 21m && r.Qty == 3);
            // The customer is new, so this invoice is its only transaction.
            Assert.Equal(invoiceId, Assert.Single(transactions).Id);
        }

        /// <summary>
        /// An appointment's checkout as the wizard reaches the sale: the closed appointment's
        /// record is the customer's billable item, of the store, and is invoiced from there.
        /// </summary>
        [Fact]
        public void ClosedAppointmentsSaleRecordIsTheCustomersBillableItemOfTheStore()
        {
            DateTime start = new DateTime(2026, 9, 7, 10, 0, 0);
            // Any service and the first column are used; the appointment only needs valid ids.
            var service = Handlers.Run<MyServEventResult>(new MyServEvent(MyServEvent.FindAll)).Services.First();
            var appt = new ApptDto
            {
                ClientId = Handlers.NewClient(Handlers.Unique("Sale")), ResourceId = Handlers.Run<ColumnEventResult>(new ColumnEvent(ColumnEvent.FindAllByVenderId)).Dtos.First().Id,
                ServiceId = service.Id, ServiceName = service.Name, Fee = 25m, StartTime = start, EndTime = start.AddHours(1)
            };
            // Merge creates the appointment, and CheckIn then Close move it on. After the close, a
            // sale record is billable for the customer.
            Handlers.Run<ApptEventResult>(new ApptEvent(ApptEvent.Merge) { Appt = appt, Op = "admin" });
            Handlers.Run<ApptEventResult>(new ApptEvent(ApptEvent.CheckIn) { Id = appt.Id, Op = "admin" });
            Handlers.Run<ApptEventResult>(new ApptEvent(ApptEvent.Close) { Id = appt.Id, Op = "admin" });

            // Exactly one billable record, because the customer is new.
            var billable = Assert.Single(Handlers.Run<SaleEventResult>(new SaleEvent(SaleEvent.FindBillableItemByClientId) { ClientId = appt.ClientId }).SaleRecords);
            // The invoice is built from that record's id and uses the record's VenderId as its
            // store.
            var invoice = Handlers.Run<InvoiceEventResult>(new InvoiceEvent(InvoiceEvent.CreateInvoceFromSaleRecords)
            { SaleRecordIds = new List<string> { billable.Id }, ShipTo = appt.ClientId, BillTo = appt.ClientId, VenderId = billable.VenderId, Op = "admin" }).Invoice;

            Assert.Equal(appt.ClientId, billable.ClientId);
            Assert.Equal(invoice.Vender.Id, billable.VenderId);
            Assert.False(string.IsNullOrEmpty(billable.VenderId));
            Assert.Equal(25m, invoice.Invoice.Total);
            // Once invoiced, the record is no longer billable.
            Assert.Empty(Handlers.Run<SaleEventResult>(new SaleEvent(SaleEvent.FindBillableItemByClientId) { ClientId = appt.ClientId }).SaleRecords);
        }

        /// <summary>
        /// What the in-store item screen and the sale wizard read: the master list and the store's.
        /// </summary>
        [Fact]
        public void AvailableServicesComeWithBothLists()
        {
            var result = Handlers.Run<MyServEventResult>(new MyServEvent(MyServEvent.FindAvailByVender));

            // The master list is empty while the store's own list is not.
            Assert.Empty(result.MasterServices);
            Assert.NotEmpty(result.Services);
        }

        /// <summary>
        /// The refund screen loads the original invoice by its number.
        /// </summary>
        [Fact]
        public void InvoiceIsFoundByItsNumber()
        {
            string clientId;
            string invoiceId = Handlers.NewInvoice(15m, out clientId);
            // The number is read from the invoice just made, then used alone to find it again.
            int invoiceNo = Handlers.Run<InvoiceEventResult>(new InvoiceEvent(InvoiceEvent.Find) { InvoiceId = invoiceId }).Invoice.Invoice.InvoiceNo;

            var found = Handlers.Run<InvoiceEventResult>(new InvoiceEvent(InvoiceEvent.Find) { InvoiceNo = invoiceNo }).Invoice;

            Assert.Equal(invoiceId, found.Invoice.Id);
            Assert.Equal(clientId, found.BillTo.Id);
            // The refund screen loads it only for the signed-in user's store.
            Assert.Equal(Handlers.Run<AccessEventResult>(new AccessEvent(AccessEvent.Login) { UserName = "admin", Pass = "admin" }).Account.VenderId, found.Invoice.VenderId);
        }

        /// <summary>
        /// A payment by the in-store method takes its amount from the customer's credit; one above
        /// the credit is refused and leaves both the credit and the invoice as they were.
        /// </summary>
        [Fact]
        public void InStorePaymentLowersTheCreditAndOneAboveItIsRefused()
        {
            string clientId;
            string invoiceId = Handlers.NewInvoice(50m, out clientId);
            // ChargeCredits puts 30 on the customer's credit before any in-store payment.
            Handlers.Run<PaymentEventResult>(new PaymentEvent(PaymentEvent.ChargeCredits) { AccountId = clientId, Amount = 30m, PayType = "CASH", Op = "admin" });
            // Send rather than Run, because the second payment is expected to fail.
            Func<string, decimal, EventResult> pay = (type, amount) => Handlers.Send(new PaymentEvent(PaymentEvent.Pay) { InvoiceId = invoiceId, AccountId = clientId, Amount = amount, PayType = type, Op = "admin" });
            Func<decimal> credit = () => Handlers.Run<InStoreEventResult>(new InStoreEvent(InStoreEvent.GetCreditByCustId) { CustId = clientId }).CustCredit;
            var methods = Handlers.Run<PaymentEventResult>(new PaymentEvent(PaymentEvent.LoadPaymentMethods)).PaymentMethods;

            // The INSTORE method is tied to credit through AssoTo.
            Assert.Equal(Common.InStoreType.Credit.ToString(), Assert.Single(methods, m => m.Name == "INSTORE").AssoTo);
            // Paying 20 from a credit of 30 leaves 10.
            Assert.True(pay("INSTORE", 20m).Success);
            Assert.Equal(10m, credit());
            // Another 20 exceeds the 10 left and is refused. The credit stays 10, and the
            // invoice's payment sum stays at the first 20.
            Assert.False(pay("INSTORE", 20m).Success);
            Assert.Equal(10m, credit());
            Assert.Equal(20m, Handlers.Run<PaymentEventResult>(new PaymentEvent(PaymentEvent.GetInvoicePaymentSum) { InvoiceId = invoiceId }).PaymentSum);
        }
    }
}
