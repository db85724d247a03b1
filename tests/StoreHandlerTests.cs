/*
 * Drives the handlers behind the LiteDB-only features through the same event objects the screens
 * send. Small helpers create a product, save or act on an inventory slip, read a product's stock,
 * and book an hour-long appointment for a new client. Each test builds its own records and picks
 * them out by id with Assert.Single predicates, so data left by other tests sharing the Database
 * fixture does not disturb the checks. Results are then read back through the matching find
 * events. AssertFault checks that a failure comes with a message.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using AppEvent.Event;
using AppEvent.Result;
using Dto;
using Dto.Form;
using Dto.Form.Fields;
using Dto.Treat;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// What the screens send for the features whose data only the LiteDB store keeps: stock
    /// slips, convertor rules, payouts, treatments, medical records, comments, forms and in-store
    /// credit; and the invoice info the calendar reads.
    /// </summary>
    [Collection("Database")]
    public class StoreHandlerTests
    {
        private readonly DatabaseFixture db;

        public StoreHandlerTests(DatabaseFixture db)
        {
            this.db = db;
        }

        /// <summary>
        /// Merges an active product priced 8 as admin and returns the same object; callers read its
        /// Id after the merge.
        /// </summary>
        private static MyProductDto NewProduct()
        {
            var product = new MyProductDto { Name = Handlers.Unique("Oil"), Price = 8m, IsActive = true };
            Handlers.Run<ProductEventResult>(new ProductEvent(ProductEvent.Merge) { product = product, Op = "admin" });
            return product;
        }

        /// <summary>
        /// Builds a receive slip (true) or a return slip (false) for provider Acme and warehouse
        /// Main, with one line at unit price 2, and saves it as admin. The tests expect saving
        /// alone to leave stock unchanged until the slip is merged in.
        /// </summary>
        private static InventoryTransactionDto Slip(bool receive, string prodId, decimal qty)
        {
            var slip = new InventoryTransactionDto { IsReceive = receive, Provider = "Acme", Warehouse = "Main", OriDate = DateTime.Today };
            slip.Items = new List<InventoryTransactionItemDto> { new InventoryTransactionItemDto { ProdId = prodId, Quantity = qty, UnitPrice = 2m } };
            Handlers.Run<InventoryEventResult>(new InventoryEvent(InventoryEvent.CreateOrUpdateTransaction) { dto = slip, Op = "admin" });
            return slip;
        }

        /// <summary>
        /// Sends any inventory operation for one slip id as operator keeper and returns the raw
        /// result, so callers can check either success or a fault; keeper later appears as the
        /// product's MergedInBy.
        /// </summary>
        private static EventResult Slip(string op, string id)
        {
            return Handlers.Send(new InventoryEvent(op) { itemId = id, Op = "keeper" });
        }

        private static MyProductDto Stock(string prodId)
        {
            return Handlers.Run<ProductEventResult>(new ProductEvent(ProductEvent.FindById) { ProductId = prodId }).Product;
        }

        private static ApptDto Book(string procId = null, string prescId = null)
        {
            // Uses a fixed start time so that tests which don't care about the date get a stable
            // slot.
            return Book(new DateTime(2026, 9, 1, 10, 0, 0), procId, prescId);
        }

        /// <summary>
        /// Books one hour from start for a new client, against the first staff column and the first
        /// service, with fee 30. IgnoreConflict lets repeated bookings in the same slot go through.
        /// procId and prescId, when given, tie the appointment to a treatment course and
        /// prescription.
        /// </summary>
        private static ApptDto Book(DateTime start, string procId = null, string prescId = null)
        {
            var staff = Handlers.Run<ColumnEventResult>(new ColumnEvent(ColumnEvent.FindAllByVenderId)).Dtos.First();
            var service = Handlers.Run<MyServEventResult>(new MyServEvent(MyServEvent.FindAll)).Services.First();
            var appt = new ApptDto
            {
                ClientId = Handlers.NewClient(Handlers.Unique("Store")), ResourceId = staff.Id,
                ServiceId = service.Id, ServiceName = service.Name, Fee = 30m, StartTime = start, EndTime = start.AddHours(1)
            };
            Handlers.Run<ApptEventResult>(new ApptEvent(ApptEvent.Merge) { Appt = appt, ProcId = procId, PrescId = prescId, IgnoreConflict = true, Op = "admin" });
            return appt;
        }

        private static void AssertFault(EventResult result)
        {
            Assert.False(result.Success);
            Assert.False(string.IsNullOrEmpty(result.Msg));
        }

        [Fact]
        public void PostedSlipsMakeTheProductsStock()
        {
            var product = NewProduct();
            var slip = Slip(true, product.Id, 5m);
            var returned = Slip(false, product.Id, 2m);
            // A slip saved right after another gets the next record number.
            Assert.Equal(slip.RecordNo + 1, returned.RecordNo);
            // Both slips are only saved, not merged, so the product's stock is still zero.
            Assert.Equal(0m, Stock(product.Id).Quantity);

            Assert.True(Slip(InventoryEvent.MergeInTransaction, slip.Id).Success);
            Assert.True(Slip(InventoryEvent.MergeInTransaction, returned.Id).Success);

            // Receiving 5 and then returning 2 gives 5 - 2 = 3 once both slips are merged.
            Assert.Equal(3m, Stock(product.Id).Quantity);
            Assert.Equal("keeper", Stock(product.Id).MergedInBy);
            var listed = Handlers.Run<InventoryEventResult>(new InventoryEvent(InventoryEvent.FindAllTransaction)).items;
            // Only the merged receive slip is picked out of the full list, and it must be flagged
            // IsMerged.
            Assert.True(Assert.Single(listed, s => s.Id == slip.Id).IsMerged);
            var lists = Handlers.Run<InventoryEventResult>(new InventoryEvent(InventoryEvent.FindProvidersAndWarehouses));
            // Both slips name Acme and Main, yet each list holds one entry, so the lists are
            // distinct values.
            Assert.Equal(new[] { "Acme" }, lists.Providers);
            Assert.Equal(new[] { "Main" }, lists.Warehouses);
        }

        [Fact]
        public void VoidedSlipNoLongerCountsAndUnknownIdsAreFaults()
        {
            var product = NewProduct();
            var slip = Slip(true, product.Id, 4m);
            // The slip is voided before it is ever merged, so it never adds to stock.
            Assert.True(Slip(InventoryEvent.VoidTransaction, slip.Id).Success);

            Assert.True(Handlers.Run<InventoryEventResult>(new InventoryEvent(InventoryEvent.FindTransactionById) { itemId = slip.Id }).Dto.IsVoid);
            // Merging a voided slip is a fault.
            AssertFault(Slip(InventoryEvent.MergeInTransaction, slip.Id));
            // Saving a voided slip again is a fault.
            AssertFault(Handlers.Send(new InventoryEvent(InventoryEvent.CreateOrUpdateTransaction) { dto = slip }));
            Assert.Equal(0m, Stock(product.Id).Quantity);

            // From here, each feature is given an id that does not exist and must answer with a
            // fault carrying a message, not an empty success.
            AssertFault(Slip(InventoryEvent.FindTransactionById, "none"));
            AssertFault(Slip(InventoryEvent.VoidTransaction, "none"));
            AssertFault(Handlers.Send(new ItemConvertorEvent(ItemConvertorEvent.DeleteById) { Id = "none" }));
            AssertFault(Handlers.Send(new PayoutEvent(PayoutEvent.DeleteById) { ItemId = "none" }));
            AssertFault(Handlers.Send(new TreatmentEvent(TreatmentEvent.UpdateTreatmentSummaryByApptId) { ApptId = "none", summary = "x" }));
            AssertFault(Handlers.Send(new ApptEvent(ApptEvent.GetMedicalRecordByApptId) { Id = "none" }));
            AssertFault(Handlers.Send(new InvoiceInfoEvent(InvoiceInfoEvent.GetInfo) { ApptId = "none" }));
            // Truncated XML for a form import is a fault rather than an exception.
            AssertFault(Handlers.Send(new MyFormEvent(MyFormEvent.ImportForm) { FormData = Encoding.UTF8.GetBytes("<form") }));
            // An unknown card number is not a fault; the lookup simply returns no dto.
            Assert.Null(Handlers.Run<MyCardEventResult>(new MyCardEvent(MyCardEvent.GetByCardNo) { CardNo = "none" }).dto);
        }

        [Fact]
        public void ConvertorRuleIsSavedListedWithItsItemsAndDeleted()
        {
            var product = NewProduct();
            var service = Handlers.Run<MyServEventResult>(new MyServEvent(MyServEvent.FindAll)).Services.First();
            // The rule links the product to a service with a conversion factor of 2.
            var rule = new ItemConvertorDto { ProdId = product.Id, Ref = service.Id, Convt = 2m };
            Handlers.Run<ItemConvertorEventResult>(new ItemConvertorEvent(ItemConvertorEvent.CreateOrUpdate) { Dto = rule, Op = "admin" });

            var listed = Assert.Single(Handlers.Run<ItemConvertorEventResult>(new ItemConvertorEvent(ItemConvertorEvent.FindAll)).Dtos, r => r.Id == rule.Id);
            // The listing fills in the full product and destination service objects, not just
            // their ids.
            Assert.Equal(product.Name, listed.Product.Name);
            Assert.Equal(service.Id, listed.DestService.Id);

            Handlers.Run<ItemConvertorEventResult>(new ItemConvertorEvent(ItemConvertorEvent.DeleteById) { Id = rule.Id });
            Assert.DoesNotContain(Handlers.Run<ItemConvertorEventResult>(new ItemConvertorEvent(ItemConvertorEvent.FindAll)).Dtos, r => r.Id == rule.Id);
        }

        [Fact]
        public void PayoutIsSavedFoundListedAndDeleted()
        {
            // GetItemById is sent without an id, and the vender it returns supplies the payout's
            // VenderId.
            var vender = Handlers.Run<VenderCfgEventResult>(new VenderCfgEvent(VenderCfgEvent.GetItemById)).Item;
            var payout = new PayoutDto { VenderId = vender.Id, PayoutDate = DateTime.Now, Amount = 12.5m, Title = Handlers.Unique("Rent") };
            Handlers.Run<PayoutEventResult>(new PayoutEvent(PayoutEvent.Merge) { Item = payout, Op = "admin" });

            var listed = Assert.Single(Handlers.Run<PayoutEventResult>(new PayoutEvent(PayoutEvent.FindItems) { VenderId = vender.Id }).Items, p => p.Id == payout.Id);
            // Listing by vender fills VenderName on each payout.
            Assert.Equal(vender.Name, listed.VenderName);
            Assert.Equal(12.5m, Handlers.Run<PayoutEventResult>(new PayoutEvent(PayoutEvent.FindById) { ItemId = payout.Id }).Item.Amount);

            Handlers.Run<PayoutEventResult>(new PayoutEvent(PayoutEvent.DeleteById) { ItemId = payout.Id });
            // After the delete, FindById returns a null item without failing, unlike DeleteById on
            // an unknown id.
            Assert.Null(Handlers.Run<PayoutEventResult>(new PayoutEvent(PayoutEvent.FindById) { ItemId = payout.Id }).Item);
        }

        [Fact]
        public void CourseWithItsPrescriptionIsReadByCustomerAndByAppointment()
        {
            var staff = Handlers.Run<ColumnEventResult>(new ColumnEvent(ColumnEvent.FindAllByVenderId)).Dtos.First();
            string custId = Handlers.NewClient(Handlers.Unique("Treat"));
            var presc = new TreatPrescDto { ResourceId = staff.Id, SuggestCount = 10, Conclusion = "rest" };
            // A course for the new client holds one prescription for the first staff member, with
            // 10 suggested sessions.
            var proc = new TreatProcDto { CustId = custId, Title = "Knee", Prescs = new List<TreatPrescDto> { presc } };
            Handlers.Run<TreatProcEventResult>(new TreatProcEvent(TreatProcEvent.MergeProc) { TreatProc = proc, Op = "admin" });

            // The course can be read back both by customer and, through its prescription, by
            // course id.
            Assert.Equal("Knee", Assert.Single(Handlers.Run<TreatProcEventResult>(new TreatProcEvent(TreatProcEvent.GetByCustId) { CustId = custId }).TreatProcs).Title);
            Assert.Equal(presc.Id, Assert.Single(Handlers.Run<TreatPrescEventResult>(new TreatPrescEvent(TreatPrescEvent.GetByProcId) { ProcId = proc.Id }).TreatPrescs).Id);
            var item = Handlers.Run<TreatPrescEventResult>(new TreatPrescEvent(TreatPrescEvent.GetPrescItemById) { PrescId = presc.Id }).TreatPrescItem;
            // The prescription item resolves its staff resource and includes the conclusion text
            // in Desc.
            Assert.Equal(staff.Id, item.Resource.Id);
            Assert.Contains("rest", item.Desc);
            // GetById with no id set returns a null course.
            Assert.Null(Handlers.Run<TreatProcEventResult>(new TreatProcEvent(TreatProcEvent.GetById)).TreatProc);

            // Booking with the course and prescription ids lets the appointment's treatment carry
            // them.
            var appt = Book(proc.Id, presc.Id);
            Handlers.Run<TreatmentEventResult>(new TreatmentEvent(TreatmentEvent.UpdateTreatmentSummaryByApptId) { ApptId = appt.Id, summary = "went well" });
            var treatment = Handlers.Run<TreatmentEventResult>(new TreatmentEvent(TreatmentEvent.GetByApptId) { ApptId = appt.Id }).treatment;
            // The treatment read by appointment carries the course and prescription ids given at
            // booking and the summary written afterwards.
            Assert.Equal(new[] { proc.Id, presc.Id, "went well" }, new[] { treatment.ProcId, treatment.PrescId, treatment.Summary });
        }

        [Fact]
        public void AppointmentsMedicalRecordAndRemarkAreMergedAndRead()
        {
            // The appointment is booked a day back, and its history item is read again after each
            // change.
            var appt = Book(DateTime.Today.AddDays(-1));
            Func<ApptHistoryItem> read = () => Handlers.Run<ApptEventResult>(new ApptEvent(ApptEvent.GetMedicalRecordByApptId) { Id = appt.Id }).HistoryItem;
            // Before any record exists, the history item has no RecordId but already shows the
            // appointment's service.
            Assert.Null(read().RecordId);
            Assert.Equal(appt.ServiceName, read().ServiceName);

            var record = new MedicalRecordDto { ApptId = appt.Id, CustId = appt.ClientId, Presentation = "cough" };
            Handlers.Run<ApptEventResult>(new ApptEvent(ApptEvent.MergeMedicalRecord) { MedicalRecord = record, Op = "admin" });
            record.Presentation = "fever";
            // The same record object is merged twice, which updates it: presentation changes from
            // cough to fever.
            Handlers.Run<ApptEventResult>(new ApptEvent(ApptEvent.MergeMedicalRecord) { MedicalRecord = record, Op = "admin" });
            var item = read();
            Assert.Equal(new[] { appt.Id, record.Id, "fever" }, new[] { item.Id, item.RecordId, item.Presentation });
            var history = Handlers.Run<ApptEventResult>(new ApptEvent(ApptEvent.FindHistoryItemsByCustId) { CustId = appt.ClientId }).HistoryItems;
            // The customer's history lists a single entry, tied to the merged record.
            Assert.Equal(record.Id, Assert.Single(history).RecordId);

            var remark = new MyCommentDto { ItemId = appt.Id, Msg = "first" };
            Handlers.Run<MyCommentEventResult>(new MyCommentEvent(MyCommentEvent.Merge) { myComment = remark, Op = "admin" });
            remark.Msg = "second";
            // Merging the same comment object twice leaves a single comment holding the latest
            // message.
            Handlers.Run<MyCommentEventResult>(new MyCommentEvent(MyCommentEvent.Merge) { myComment = remark, Op = "admin" });
            Assert.Equal("second", Assert.Single(Handlers.Run<MyCommentEventResult>(new MyCommentEvent(MyCommentEvent.GetByItemId) { ItemId = appt.Id }).myComments).Msg);
        }

        [Fact]
        public void InvoicedAppointmentGivesItsInvoiceInfo()
        {
            var appt = Book();
            // The appointment is checked in and closed before an invoice is made from its id.
            Handlers.Run<ApptEventResult>(new ApptEvent(ApptEvent.CheckIn) { Id = appt.Id, Op = "admin" });
            Handlers.Run<ApptEventResult>(new ApptEvent(ApptEvent.Close) { Id = appt.Id, Op = "admin" });
            var invoice = Handlers.Run<InvoiceEventResult>(new InvoiceEvent(InvoiceEvent.CreateInvoceFromOrderIds)
            { OrderIds = new List<string> { appt.Id }, ShipTo = appt.ClientId, BillTo = appt.ClientId, Op = "admin" }).Invoice.Invoice;
            Handlers.Run<PaymentEventResult>(new PaymentEvent(PaymentEvent.Pay) { InvoiceId = invoice.Id, AccountId = appt.ClientId, Amount = 10m, PayType = "Cash", Op = "admin" });

            var info = Handlers.Run<InvoiceInfoEventResult>(new InvoiceInfoEvent(InvoiceInfoEvent.GetInfo) { ApptId = appt.Id }).InvoiceInfo;

            Assert.Equal(invoice.Id, info.InvoiceId);
            Assert.Equal(invoice.InvoiceNo, info.InvoiceNo);
            // The fee is 30 and 10 is paid in cash, so the balance is 30 - 10 = 20.
            Assert.Equal(20m, info.Balance);
            // Paying also links a sale record to the invoice info.
            Assert.NotNull(info.SaleRecordId);
        }

        [Fact]
        public void CreditIsChargedAndRefundedWithinItsBalance()
        {
            string custId = Handlers.NewClient(Handlers.Unique("Credit"));
            // Positive amounts add in-store credit and negative ones refund it; each result
            // carries an InStoreTransaction with before and after amounts.
            Func<decimal, EventResult> charge = amount => Handlers.Send(new PaymentEvent(PaymentEvent.ChargeCredits) { AccountId = custId, Amount = amount, PayType = "Cash", Op = "admin" });

            var top = Assert.IsType<PaymentEventResult>(charge(50m)).InStoreTransaction;
            var refund = Assert.IsType<PaymentEventResult>(charge(-20m)).InStoreTransaction;

            // Charging 50 takes the credit from 0 to 50, then refunding 20 takes it from 50 to 30.
            Assert.Equal(new[] { 0m, 50m, 50m, 30m }, new[] { top.AmountBefore, top.AmountAfter, refund.AmountBefore, refund.AmountAfter });
            Assert.Equal(30m, Handlers.Run<CustEventResult>(new CustEvent(CustEvent.FindById) { CustId = custId }).Client.InStoreCredit);
            // The balance of 30 matches on the customer record and through the in-store lookup.
            Assert.Equal(30m, Handlers.Run<InStoreEventResult>(new InStoreEvent(InStoreEvent.GetCreditByCustId) { CustId = custId }).CustCredit);
            // Refunding 40 from a balance of 30 would go below zero and is a fault.
            AssertFault(charge(-40m));
            // Charging an unknown account is a fault.
            AssertFault(Handlers.Send(new PaymentEvent(PaymentEvent.ChargeCredits) { AccountId = "none", Amount = 5m }));
        }

        [Fact]
        public void FormIsImportedFromTheEditorsXml()
        {
            var form = new MyFormDto { Title = Handlers.Unique("Intake") };
            form.AddField(new ParagraphFieldDto());
            var xml = new MemoryStream();
            // XmlSerializer is given the field subtypes so that the form's field list, declared as
            // a base type, can be written out with a ParagraphFieldDto in it.
            new XmlSerializer(typeof(MyFormDto), new[] { typeof(ParagraphFieldDto), typeof(SingleLineFieldDto) }).Serialize(xml, form);

            // The serialized bytes are imported as admin. There is no assertion of its own: the
            // test depends on Run accepting the result.
            Handlers.Run<MyFormEventResult>(new MyFormEvent(MyFormEvent.ImportForm) { FormData = xml.ToArray(), Op = "admin" });
        }
    }
}
