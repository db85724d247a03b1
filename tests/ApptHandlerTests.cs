/*
 * Drives the appointment, staff column, billing, sale, invoice, reader and notify handlers end to
 * end through Handlers, as the calendar, appointment and billing screens do. Book saves a new
 * one-hour appointment for a fresh customer, and Step sends a status event by name and returns the
 * bare result so that refusals can be asserted. The mail tests start SmtpListener first, save
 * e-mail settings that point at its port, then book or send the notice and read the listener's
 * Result, which waits for the one SMTP session. The auto-notify tests save the settings again with
 * no customer boxes ticked before reading the mail.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using AppEvent.Event;
using AppEvent.Result;
using AppResource;
using Common;
using Dto;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// What the calendar, the appointment screen, the staff tab and the billing tabs send.
    /// </summary>
    [Collection("Database")]
    public class ApptHandlerTests
    {
        private readonly DatabaseFixture db;

        public ApptHandlerTests(DatabaseFixture db)
        {
            this.db = db;
        }

        /// <summary>
        /// Books a one-hour appointment of the sample service for a new customer in a staff
        /// column, as the appointment screen saves a new one.
        /// </summary>
        private static ApptDto Book(DateTime start, string email = null)
        {
            // Every booking takes the first staff column and the first service, so two bookings
            // whose hours overlap clash as in the double-booking test; each test's Book calls use
            // a day no other test books.
            var staff = Handlers.Run<ColumnEventResult>(new ColumnEvent(ColumnEvent.FindAllByVenderId)).Dtos.First();
            var service = Handlers.Run<MyServEventResult>(new MyServEvent(MyServEvent.FindAll)).Services.First();
            var appt = new ApptDto
            {
                ClientId = Handlers.NewClient(Handlers.Unique("Appt"), email: email), ResourceId = staff.Id,
                ServiceId = service.Id, ServiceName = service.Name, Fee = 30m, StartTime = start, EndTime = start.AddHours(1)
            };
            // Merge is sent without IgnoreConflict, so a clash would leave the appointment
            // unsaved; the fee of 30 reappears later as the sale's unit price and the invoice
            // total.
            Handlers.Run<ApptEventResult>(new ApptEvent(ApptEvent.Merge) { Appt = appt, Op = "admin" });
            return appt;
        }

        private static EventResult Step(string op, string apptId)
        {
            // Send rather than Run, so a step out of its status yields Success false and a Msg for
            // the test to check.
            return Handlers.Send(new ApptEvent(op) { Id = apptId, Op = "admin" });
        }

        /// <summary>
        /// An SMTP server on a free port of this machine: answers one session and gives back the
        /// message it was handed; it gives up after 20 seconds without a word.
        /// </summary>
        private static Task<string> SmtpListener(out int port)
        {
            // Port 0 lets the system choose a free port, which is read back from LocalEndpoint
            // once the listener has started.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            port = ((IPEndPoint)listener.LocalEndpoint).Port;
            // The out port is set before the task runs, so the caller can save it into the
            // settings first and wait on the task's Result afterwards.
            return Task.Run(async () =>
            {
                try
                {
                    // The token cancels the accept after 20000 ms with no client, so a test that
                    // sends nothing fails instead of hanging; ReceiveTimeout bounds each read the
                    // same way.
                    using (var client = await listener.AcceptTcpClientAsync(new CancellationTokenSource(20000).Token))
                    {
                        client.ReceiveTimeout = 20000;
                        var reader = new StreamReader(client.GetStream());
                        // SMTP lines end in CRLF, and AutoFlush sends each reply at once, since
                        // the client waits for it before its next command.
                        var writer = new StreamWriter(client.GetStream()) { NewLine = "\r\n", AutoFlush = true };
                        var data = new StringBuilder();
                        bool inData = false;
                        writer.WriteLine("220 localhost");
                        // Reads until the client closes the connection or says QUIT outside the
                        // message body; a QUIT line inside the body is kept as text.
                        for (string line; (line = reader.ReadLine()) != null && (inData || line != "QUIT");)
                        {
                            // Inside DATA each line before the lone dot is kept as message text;
                            // DATA itself is answered 354, and every other line, including the
                            // ending dot, is answered 250.
                            if (inData && line != ".") data.AppendLine(line);
                            else if (line == "DATA") writer.WriteLine("354 go on");
                            else writer.WriteLine("250 OK");
                            // Body state starts on the DATA line and ends on the dot line: MAIL
                            // and RCPT leave it false, DATA sets it true, header and body lines
                            // keep it true, and "." clears it.
                            inData = inData ? line != "." : line == "DATA";
                        }
                        // Gives back the headers and body as one string; Stop in finally frees the
                        // port whether the session ended or failed.
                        return data.ToString();
                    }
                }
                finally { listener.Stop(); }
            });
        }

        /// <summary>
        /// Turns e-mail on as the notify page saves it, at the given SMTP port of this machine,
        /// with the new-appointment and cancel templates as the template page saves them.
        /// </summary>
        private static void SaveEmailCfg(int port, NotifyTypeCfg cust)
        {
            // The SMTP server is this machine at the listener's port, saved as text; the two
            // templates give the subjects the tests look for, Booked and Cancelled.
            var email = new EmailCfg { IsEnabled = true, SenderName = "Salon", SenderEmail = "salon@example.com", SmtpServer = "localhost", SmtpPort = port.ToString() };
            email.setMsgTmpl(NotifyEventType.ApptNew, new GeneralMsgTmpl { Title = "Booked", Tmpl = "See you" });
            email.setMsgTmpl(NotifyEventType.ApptCancel, new GeneralMsgTmpl { Title = "Cancelled", Tmpl = "Sorry" });
            // Replaces the whole notify settings: the staff part is empty and the customer boxes
            // come from cust.
            Handlers.Run<AppCfgEventResult>(new AppCfgEvent(AppCfgEvent.UpdateNotifyCfg) { NotifyCfg = new NotifyCfg { EmailCfg = email, Resource = new NotifyTypeCfg(), Cust = cust } });
        }

        [Fact]
        public void AppointmentIsBookedCheckedInAndClosed()
        {
            DateTime start = new DateTime(2026, 8, 3, 10, 0, 0);
            var appt = Book(start);

            Assert.True(Handlers.Run<ApptEventResult>(new ApptEvent(ApptEvent.Exist) { Id = appt.Id }).Exist);
            Assert.Equal(ApptStatus.BOOKED, Handlers.Run<ApptEventResult>(new ApptEvent(ApptEvent.GetStatus) { Id = appt.Id }).Status);
            // With both ends of the range at the appointment's start, the query must still find it
            // in its staff column.
            var found = Handlers.Run<ApptEventResult>(new ApptEvent(ApptEvent.FindItems) { StartDate = start, EndDate = start, ColumnId = appt.ResourceId, IncludeSecResource = true }).Items;
            Assert.Equal(appt.ClientId, Assert.Single(found, a => a.Id == appt.Id).ClientId);

            // CheckIn moves the booking into the in-process list for its day.
            Assert.True(Step(ApptEvent.CheckIn, appt.Id).Success);
            var inProcess = Handlers.Run<ApptEventResult>(new ApptEvent(ApptEvent.FindItemsInProcess) { StartDate = start, EndDate = start }).Items;
            Assert.Contains(inProcess, a => a.Id == appt.Id);

            // Close sets CLOSED and CloseAt and leaves a sale record keyed by the appointment id,
            // priced at Book's fee of 30 and sold by its staff column.
            Assert.True(Step(ApptEvent.Close, appt.Id).Success);
            var dto = Handlers.Run<ApptEventResult>(new ApptEvent(ApptEvent.FindDto) { Id = appt.Id }).Dto;
            Assert.Equal(ApptStatus.CLOSED, dto.Status);
            Assert.NotNull(dto.CloseAt);
            var sale = Handlers.Run<SaleEventResult>(new SaleEvent(SaleEvent.FindByOrderId) { OrderId = appt.Id }).SaleRecord;
            Assert.Equal(30m, sale.UnitPrice);
            Assert.Equal(appt.ResourceId, sale.SoldBy);
        }

        [Fact]
        public void StatusStepsAreRefusedOutOfTheirStatus()
        {
            var appt = Book(new DateTime(2026, 8, 4, 10, 0, 0));

            // Close straight from BOOKED is refused with the close error.
            var close = Step(ApptEvent.Close, appt.Id);
            Assert.False(close.Success);
            Assert.StartsWith(SchedulerResource.ErrMsg_Appt_CloseAppt, close.Msg);

            // Cancel is allowed from BOOKED, but CheckIn from the cancelled state is refused.
            Assert.True(Step(ApptEvent.Cancel, appt.Id).Success);
            var checkIn = Step(ApptEvent.CheckIn, appt.Id);
            Assert.False(checkIn.Success);
            Assert.StartsWith(SchedulerResource.ErrMsg_Appt_CheckInAppt, checkIn.Msg);

            // Reopen makes CheckIn possible again, once: a second CheckIn is refused.
            Assert.True(Step(ApptEvent.Reopen, appt.Id).Success);
            Assert.True(Step(ApptEvent.CheckIn, appt.Id).Success);
            Assert.False(Step(ApptEvent.CheckIn, appt.Id).Success);
        }

        /// <summary>
        /// A second appointment of the staff member in the same hour is reported, not saved, until
        /// it is sent again with IgnoreConflict; cancelled appointments hold no slot.
        /// </summary>
        [Fact]
        public void DoubleBookingIsReportedAndSavedOnlyWhenConflictIsIgnored()
        {
            DateTime start = new DateTime(2026, 8, 7, 10, 0, 0);
            var first = Book(start);
            // Same staff column, starting 30 minutes into the first booking's hour, so the two
            // overlap from the half-hour to the hour.
            var second = new ApptDto { ClientId = first.ClientId, ResourceId = first.ResourceId, ServiceId = first.ServiceId, StartTime = start.AddMinutes(30), EndTime = start.AddMinutes(90) };
            // Builds a new event on each call, so the second send starts from a fresh event for
            // the same dto.
            Func<ApptEvent> merge = () => new ApptEvent(ApptEvent.Merge) { Appt = second, Op = "admin" };
            Func<bool> saved = () => Handlers.Run<ApptEventResult>(new ApptEvent(ApptEvent.Exist) { Id = second.Id }).Exist;

            // Without IgnoreConflict the clash is reported and nothing is saved.
            Assert.True(Handlers.Run<ApptEventResult>(merge()).FoundApptConflict);
            Assert.False(saved());

            var ignored = merge();
            ignored.IgnoreConflict = true;
            Assert.False(Handlers.Run<ApptEventResult>(ignored).FoundApptConflict);
            Assert.True(saved());

            // With both bookings cancelled, a third booking in the same hour is saved as BOOKED,
            // so cancelled appointments hold no slot.
            Step(ApptEvent.Cancel, first.Id);
            Step(ApptEvent.Cancel, second.Id);
            Assert.Equal(ApptStatus.BOOKED, Handlers.Run<ApptEventResult>(new ApptEvent(ApptEvent.GetStatus) { Id = Book(start).Id }).Status);
        }

        [Fact]
        public void AppointmentItemsOfADayAreOfTheSignedInStore()
        {
            DateTime start = new DateTime(2026, 8, 10, 10, 0, 0);
            var appt = Book(start);
            // The store id of the admin account, read from a login with the admin name and
            // password the database is expected to accept.
            string venderId = Handlers.Run<AccessEventResult>(new AccessEvent(AccessEvent.Login) { UserName = "admin", Pass = "admin" }).Account.Vender.Id;

            // The calendar loads the day for the store and keeps the items of that store.
            var items = Handlers.Run<ApptEventResult>(new ApptEvent(ApptEvent.FindItems) { StartDate = start, EndDate = start, LocationId = venderId }).Items;

            // Book sets no store, yet the appointment must come back tagged with the signed-in
            // store.
            Assert.Equal(venderId, Assert.Single(items, a => a.Id == appt.Id).VenderId);
        }

        [Fact]
        public void AppointmentLogAnswersWithANoticeList()
        {
            var appt = Book(new DateTime(2026, 8, 11, 10, 0, 0));

            var logs = Handlers.Run<SysLogEventResult>(new SysLogEvent(SysLogEvent.GetByRefId) { RefId = appt.Id });

            // Both lists must be present rather than null; their contents are not checked.
            Assert.NotNull(logs.Logs);
            Assert.NotNull(logs.NotifyLogs);
        }

        [Fact]
        public void StaffColumnIsSavedWithHoursListedAndReordered()
        {
            var staff = new ResourceInfoDto { LastName = Handlers.Unique("Staff"), Title = Handlers.Unique("Title"), IsActive = true };
            // Monday from nine to twelve; by the checks below, the arguments are id, day, start
            // hour and minute, and end hour and minute.
            var monday = new TimeSpanInfoDto(null, DayOfWeek.Monday, 9, 0, 12, 0);
            Handlers.Run<ColumnEventResult>(new ColumnEvent(ColumnEvent.Merge) { Item = staff, TimeSpans = new List<TimeSpanInfoDto> { monday } });

            var all = Handlers.Run<ColumnEventResult>(new ColumnEvent(ColumnEvent.FindAllByVenderId));
            // A new column goes last, and Items lists the columns in the same order as Dtos.
            Assert.Equal(staff.Id, all.Items.Last().Id);
            Assert.Equal(all.Dtos.Select(d => d.Id), all.Items.Select(i => i.Id));
            // The column just above the new one; MoveUp swaps the two and MoveDown swaps them
            // back.
            string above = all.Items[all.Items.Count - 2].Id;

            Handlers.Run<ColumnEventResult>(new ColumnEvent(ColumnEvent.MoveUp) { Id = staff.Id });
            var moved = Handlers.Run<ColumnEventResult>(new ColumnEvent(ColumnEvent.FindAllByVenderId)).Items;
            Assert.Equal(new[] { staff.Id, above }, moved.Skip(moved.Count - 2).Select(i => i.Id));
            Handlers.Run<ColumnEventResult>(new ColumnEvent(ColumnEvent.MoveDown) { Id = staff.Id });
            Assert.Equal(staff.Id, Handlers.Run<ColumnEventResult>(new ColumnEvent(ColumnEvent.FindAllByVenderId)).Items.Last().Id);

            var hours = Handlers.Run<ColumnEventResult>(new ColumnEvent(ColumnEvent.Find) { Id = staff.Id }).Dto.WorkingHours;
            Assert.Equal(12, Assert.Single(hours).EndHour);
            // The ids are joined by a comma and come back in the order written, new column first,
            // although in the stored order it is last.
            Assert.Equal(new[] { staff.Id, above }, Handlers.Run<ColumnEventResult>(new ColumnEvent(ColumnEvent.FindItemsByIds) { ItemIds = staff.Id + "," + above }).Dtos.Select(d => d.Id));
            Assert.Contains(staff.Title, Handlers.Run<ColumnEventResult>(new ColumnEvent(ColumnEvent.FindTitles)).Titles);
            // ResourceDic must hold the new column, although it has no appointments.
            Assert.True(Handlers.Run<ColumnEventResult>(new ColumnEvent(ColumnEvent.FindUsingAppt)).ResourceDic.ContainsKey(staff.Id));

            // This day is a Monday: ten to eleven falls inside the nine-to-twelve span, while one
            // to two, three hours later, lies outside it and is flagged as a working-hour
            // conflict.
            DateTime monday10 = new DateTime(2026, 8, 10, 10, 0, 0);
            Func<DateTime, ResourceInfoDto> avail = start => Handlers.Run<ColumnEventResult>(
                new ColumnEvent(ColumnEvent.FindAvailForAppt) { ApptStart = start, ApptEnd = start.AddHours(1) }).Dtos.Single(d => d.Id == staff.Id);
            Assert.False(avail(monday10).WorkingHourConflict);
            Assert.True(avail(monday10.AddHours(3)).WorkingHourConflict);
        }

        [Fact]
        public void ClosedAppointmentIsUnbilledThenBilledByItsInvoice()
        {
            DateTime start = new DateTime(2026, 8, 5, 10, 0, 0);
            var appt = Book(start);
            Step(ApptEvent.CheckIn, appt.Id);
            Step(ApptEvent.Close, appt.Id);
            // Runs one billing query, named by op, over the booking's day, so the lists can be
            // compared before and after invoicing.
            Func<string, IList<BillingItem>> list = op => Handlers.Run<BillingEventResult>(new BillingEvent(op) { StartDate = start, EndDate = start }).Items;

            // Once closed and not yet invoiced, the appointment is unbilled and in the all list
            // but not billed, and its sale is the customer's only billable record.
            Assert.Contains(list(BillingEvent.GetUnBilledItem), i => i.Id == appt.Id);
            Assert.Contains(list(BillingEvent.GetAllBilllingItem), i => i.Id == appt.Id);
            Assert.DoesNotContain(list(BillingEvent.GetBilledItem), i => i.Id == appt.Id);
            var billable = Handlers.Run<SaleEventResult>(new SaleEvent(SaleEvent.FindBillableItemByClientId) { ClientId = appt.ClientId }).SaleRecords;
            Assert.Equal(appt.Id, Assert.Single(billable).OrderId);

            // Invoicing the appointment id moves it from the unbilled list to the billed list and
            // links the billing item, the appointment and the sale to the invoice.
            var invoice = Handlers.Run<InvoiceEventResult>(new InvoiceEvent(InvoiceEvent.CreateInvoceFromOrderIds)
            { OrderIds = new List<string> { appt.Id }, ShipTo = appt.ClientId, BillTo = appt.ClientId, Op = "admin" }).Invoice.Invoice;

            Assert.DoesNotContain(list(BillingEvent.GetUnBilledItem), i => i.Id == appt.Id);
            Assert.Contains(list(BillingEvent.GetBilledItem), i => i.Id == appt.Id);
            Assert.Equal(invoice.Id, Handlers.Run<BillingEventResult>(new BillingEvent(BillingEvent.GetBillingItemByApptId) { ApptId = appt.Id }).Item.InvoiceId);
            Assert.Equal(appt.Id, Assert.Single(Handlers.Run<ApptEventResult>(new ApptEvent(ApptEvent.FindByInvoice) { InvoiceId = invoice.Id }).Items).Id);
            // The unknown id in the list is passed over: two ids give one record.
            Assert.Single(Handlers.Run<SaleEventResult>(new SaleEvent(SaleEvent.GetSaleItemsByOrderIds) { OrderIds = new List<string> { appt.Id, "none" } }).SaleRecords);
            // The invoiced sale is no longer billable.
            Assert.Empty(Handlers.Run<SaleEventResult>(new SaleEvent(SaleEvent.FindBillableItemByClientId) { ClientId = appt.ClientId }).SaleRecords);
        }

        [Fact]
        public void SaleRecordsOfAPaidInvoiceAreListed()
        {
            string clientId;
            // NewInvoice gives a customer's invoice of 25; after it is paid in full in cash, its
            // single sale record must show up in a sale search over today at that price.
            string invoiceId = Handlers.NewInvoice(25m, out clientId);
            Handlers.Run<PaymentEventResult>(new PaymentEvent(PaymentEvent.Pay) { InvoiceId = invoiceId, AccountId = clientId, Amount = 25m, PayType = "Cash", Op = "admin" });
            var record = Assert.Single(Handlers.Run<InvoiceEventResult>(new InvoiceEvent(InvoiceEvent.Find) { InvoiceId = invoiceId }).Invoice.SaleRecords);

            var items = Handlers.Run<SaleEventResult>(new SaleEvent(SaleEvent.Search) { StartDate = DateTime.Today, EndDate = DateTime.Today }).SaleItems;

            Assert.Equal(25m, Assert.Single(items, i => i.Id == record.Id).UnitPrice);
        }

        [Fact]
        public void ReaderJoinsAnAppointmentWithItsCustomerStaffAndInvoice()
        {
            var appt = Book(new DateTime(2026, 8, 6, 10, 0, 0));
            var second = Handlers.Run<ColumnEventResult>(new ColumnEvent(ColumnEvent.FindAllByVenderId)).Dtos.Last();
            // A second staff column on the same appointment, saved by merging the dto again.
            appt.SecResourceId = second.Id;
            Handlers.Run<ApptEventResult>(new ApptEvent(ApptEvent.Merge) { Appt = appt, Op = "admin" });
            Func<ApptComplex> complex = () => Handlers.Run<ReaderEventResult>(new ReaderEvent(ReaderEvent.GetApptComplex) { Id = appt.Id }).ApptComplexItem;

            var before = complex();
            Assert.Equal(appt.ClientId, before.Client.Id);
            Assert.Equal(appt.ResourceId, before.PriResource.Id);
            Assert.Equal(second.Id, Assert.Single(before.SecResource).Id);
            // Before invoicing, the invoice part is present with a null id, and the status shown
            // is BOOKED.
            Assert.Null(before.InvoiceInfo.InvoiceId);
            Assert.Equal(ApptStatus.BOOKED, before.StatusForDisplay);

            Step(ApptEvent.CheckIn, appt.Id);
            Step(ApptEvent.Close, appt.Id);
            string invoiceId = Handlers.Run<InvoiceEventResult>(new InvoiceEvent(InvoiceEvent.CreateInvoceFromOrderIds)
            { OrderIds = new List<string> { appt.Id }, ShipTo = appt.ClientId, BillTo = appt.ClientId, Op = "admin" }).Invoice.Invoice.Id;

            var after = complex();
            Assert.Equal(invoiceId, after.InvoiceInfo.InvoiceId);
            Assert.Equal(30m, after.InvoiceInfo.InvoiceTotal);
            // After close and invoice, the status shown is Billed rather than CLOSED, and the
            // total is Book's fee of 30.
            Assert.Equal(ApptStatus.Billed, after.StatusForDisplay);
            var byAppt = Handlers.Run<ReaderEventResult>(new ReaderEvent(ReaderEvent.FindInvoiceByAppt) { ApptId = appt.Id }).Invoice;
            Assert.Equal(invoiceId, byAppt.Invoice.Id);
            Assert.Equal(appt.ClientId, byAppt.BillTo.Id);
            Assert.Equal(appt.Id, Assert.Single(byAppt.SaleRecords).OrderId);
            Assert.NotNull(byAppt.Vender);
            Assert.Equal(appt.ClientId, Handlers.Run<ReaderEventResult>(new ReaderEvent(ReaderEvent.FindInvoiceComplex) { InvoiceId = invoiceId }).Invoice.ShipTo.Id);
            Assert.Equal(30m, Handlers.Run<ReaderEventResult>(new ReaderEvent(ReaderEvent.FindInvoiceDto) { InvoiceId = invoiceId }).InvoiceDto.Total);
            Assert.Equal(appt.Id, Handlers.Run<ReaderEventResult>(new ReaderEvent(ReaderEvent.FindApptDto) { ApptId = appt.Id }).Appt.Id);
            Assert.Equal(appt.ClientId, Handlers.Run<ReaderEventResult>(new ReaderEvent(ReaderEvent.FindClientDto) { CustId = appt.ClientId }).Client.Id);
            // An unknown appointment gives a result whose Invoice is null, not a null result.
            Assert.Null(Handlers.Run<ReaderEventResult>(new ReaderEvent(ReaderEvent.FindInvoiceByAppt) { ApptId = "none" }).Invoice.Invoice);
        }

        /// <summary>
        /// The notify dialog's e-mail to the customer of an appointment carries the saved
        /// new-appointment template and the calendar invite to the SMTP server.
        /// </summary>
        [Fact]
        public void AppointmentNoticeMailsTheCustomerTheSavedTemplateWithTheInvite()
        {
            int port;
            // The listener starts before the settings are saved, because its port is only known
            // once it is listening.
            var mail = SmtpListener(out port);
            SaveEmailCfg(port, new NotifyTypeCfg());
            var appt = Book(new DateTime(2026, 8, 12, 10, 0, 0), "cust@example.com");

            // Sent straight to the customer by id rather than through a customer box; the saved
            // title becomes the Subject, and the invite travels as a text/calendar part.
            Handlers.Run<NotifyEventResult>(new NotifyEvent(NotifyEvent.ApptNew) { ApptId = appt.Id, NotifyType = NotifyType.Email, DestId = appt.ClientId });

            // mail.Result blocks until the listener's session ends, or throws after its 20-second
            // waits if no mail came.
            Assert.Contains("To: cust@example.com", mail.Result);
            Assert.Contains("Subject: Booked", mail.Result);
            Assert.Contains("Content-Type: text/calendar", mail.Result);
        }

        /// <summary>
        /// The notify dialog's cancel notice to the staff member of an appointment goes to the
        /// staff member's address.
        /// </summary>
        [Fact]
        public void CancelNoticeMailsTheStaffMember()
        {
            int port;
            var mail = SmtpListener(out port);
            SaveEmailCfg(port, new NotifyTypeCfg());
            var appt = Book(new DateTime(2026, 8, 17, 10, 0, 0));
            var staff = Handlers.Run<ColumnEventResult>(new ColumnEvent(ColumnEvent.Find) { Id = appt.ResourceId }).Dto;
            // The staff column gets an address and is merged back before the notice is sent.
            staff.Email = "staff@example.com";
            Handlers.Run<ColumnEventResult>(new ColumnEvent(ColumnEvent.Merge) { Item = staff });

            var sent = Handlers.Run<NotifyEventResult>(new NotifyEvent(NotifyEvent.ApptCancel) { ApptId = appt.Id, NotifyType = NotifyType.Email, DestId = staff.Id });

            // The result's Msg names the staff member by Display.
            Assert.Contains(staff.Display, sent.Msg);
            Assert.Contains("To: staff@example.com", mail.Result);
        }

        [Fact]
        public void ANewAppointmentIsMailedToTheCustomerWhenTheirBoxIsTicked()
        {
            int port;
            var mail = SmtpListener(out port);
            var cust = new NotifyTypeCfg();
            // Only the new-appointment box is ticked, so Book alone must mail, with no notify
            // event sent.
            cust.AddAutoNotify(NotifyEventType.NewAppt);
            SaveEmailCfg(port, cust);

            Book(new DateTime(2026, 8, 13, 10, 0, 0), "auto@example.com");
            // Unticks the boxes again before reading the mail, so the setting does not carry into
            // other tests on the shared database.
            SaveEmailCfg(port, new NotifyTypeCfg());

            Assert.Contains("To: auto@example.com", mail.Result);
            Assert.Contains("Subject: Booked", mail.Result);
        }

        /// <summary>
        /// Each of the customer's boxes is read for its own notice: with only the cancel box
        /// ticked, booking mails nothing and cancelling mails the cancel notice, whose invite
        /// takes the event off the calendar.
        /// </summary>
        [Fact]
        public void OnlyTheCancelBoxMailsTheCustomerACancelNotice()
        {
            int port;
            var mail = SmtpListener(out port);
            var cust = new NotifyTypeCfg();
            cust.AddAutoNotify(NotifyEventType.Cancel);
            SaveEmailCfg(port, cust);

            // Booking mails nothing with only the cancel box ticked, so the listener's one session
            // is the cancel notice; a booking mail would arrive first and fail the Subject check.
            Step(ApptEvent.Cancel, Book(new DateTime(2026, 8, 14, 10, 0, 0), "cancel@example.com").Id);
            SaveEmailCfg(port, new NotifyTypeCfg());

            Assert.Contains("Subject: Cancelled", mail.Result);
            // Cuts out the calendar part: from the text/calendar header, past the six letters of
            // base64, up to the next "--" boundary, then decodes it as UTF-8 and looks for
            // METHOD:CANCEL.
            string invite = mail.Result.Substring(mail.Result.IndexOf("text/calendar"));
            invite = invite.Substring(invite.IndexOf("base64") + 6);
            Assert.Contains("METHOD:CANCEL", Encoding.UTF8.GetString(Convert.FromBase64String(invite.Substring(0, invite.IndexOf("--")))));
        }
    }
}
