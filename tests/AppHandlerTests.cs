/*
 * Drives the backend's event handlers through Handlers against the one database the Database
 * collection shares, so every test sees the data of the others. Names and ids come from
 * Handlers.Unique, and the info test compares counts before and after, so results hold whatever
 * earlier tests left behind. Most writes go through events; appointments are saved straight
 * through ApptDao inside DatabaseFixture.InUnitOfWork.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AppEvent.Event;
using AppEvent.Result;
using AppResource;
using Common;
using Common.Util;
using Dao;
using Dto;
using Service;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// What the calendar, the messages, the logs and the start screens send.
    /// </summary>
    [Collection("Database")]
    public class AppHandlerTests
    {
        /// <summary>
        /// The collection's single fixture: its database lives for all tests in the collection, not
        /// per test.
        /// </summary>
        private readonly DatabaseFixture db;

        /// <summary>
        /// xUnit passes in the collection fixture; creating it has already prepared the database
        /// with sample data.
        /// </summary>
        public AppHandlerTests(DatabaseFixture db)
        {
            this.db = db;
        }

        /// <summary>
        /// A one-hour event of the given kind, as the event screen saves it.
        /// </summary>
        private static MyEvent NewCalendarEvent(MyEventDef def, string attendees, DateTime start)
        {
            // Start and event range coincide, so a 9:00 start gives an event and range of 9:00 to
            // 10:00 with no recurrence.
            return new MyEvent
            {
                EventDefId = def.Id, Subject = def.Name, Attendees = attendees, Recur = "NONE",
                StartFrom = start, EndAt = start.AddHours(1), EventRangeStart = start, EventRangeEnd = start.AddHours(1)
            };
        }

        /// <summary>
        /// Covers merge, find, list and delete of an event, then adding a kind through the
        /// full-list update.
        /// </summary>
        [Fact]
        public void CalendarEventIsSavedFoundAndDeletedAndDefinitionsAreKept()
        {
            // The kind is never saved; only its unique name is used as the subject.
            var evnt = NewCalendarEvent(new MyEventDef { Name = Handlers.Unique("Meeting") }, "col1", new DateTime(2026, 5, 4, 9, 0, 0));

            // The test reads evnt.Id afterwards, so it expects the merge to set the id on the
            // object it was given.
            Handlers.Run<MyEventEventResult>(new MyEventEvent(MyEventEvent.MergeEvent) { Evnt = evnt, Op = "admin" });

            Assert.Equal(evnt.Subject, Handlers.Run<MyEventEventResult>(new MyEventEvent(MyEventEvent.FindEventById) { EventId = evnt.Id }).Item.Subject);
            Assert.Contains(Handlers.Run<MyEventEventResult>(new MyEventEvent(MyEventEvent.FindAll)).Items, e => e.Id == evnt.Id);

            Handlers.Run<MyEventEventResult>(new MyEventEvent(MyEventEvent.DeleteEventById) { EventId = evnt.Id, Op = "admin" });
            // Finding a deleted id still succeeds; only its Item is null.
            Assert.Null(Handlers.Run<MyEventEventResult>(new MyEventEvent(MyEventEvent.FindEventById) { EventId = evnt.Id }).Item);

            var defs = Handlers.Run<MyEventEventResult>(new MyEventEvent(MyEventEvent.LoadAllDefs)).Defs.ToList();
            var def = new MyEventDef { Name = Handlers.Unique("Training"), BkColor = "#FF00FF00" };
            // The update takes the whole list, so the existing kinds are sent back with the new
            // one appended.
            Handlers.Run<MyEventEventResult>(new MyEventEvent(MyEventEvent.UpdateAllDefs) { Defs = defs.Concat(new[] { def }).ToList() });
            var back = Handlers.Run<MyEventEventResult>(new MyEventEvent(MyEventEvent.LoadAllDefs)).Defs;
            // Exactly one more kind shows the update kept the old ones and did not duplicate any.
            Assert.Equal(defs.Count + 1, back.Count);
            Assert.Equal("#FF00FF00", Assert.Single(back, d => d.Id == def.Id).BkColor);
        }

        [Fact]
        public void LogsOfAnEventAreReadByItsId()
        {
            // A different day from the test above, so the two events do not share a slot.
            var evnt = NewCalendarEvent(new MyEventDef { Name = Handlers.Unique("Meeting") }, "col1", new DateTime(2026, 5, 5, 9, 0, 0));
            Handlers.Run<MyEventEventResult>(new MyEventEvent(MyEventEvent.MergeEvent) { Evnt = evnt, Op = "admin" });

            // Exactly one log is expected for the merge, written under the operator passed in Op.
            var logs = Handlers.Run<SysLogEventResult>(new SysLogEvent(SysLogEvent.GetByRefId) { RefId = evnt.Id }).Logs;
            var all = Handlers.Run<SysLogEventResult>(new SysLogEvent(SysLogEvent.GetAll)).Logs;

            var log = Assert.Single(logs);
            Assert.Equal("admin", log.CreatedBy);
            Assert.Equal(LogType.Event, log.LogType);
            Assert.Contains(evnt.Subject, log.Msg);
            Assert.Contains(all, l => l.Id == log.Id);
        }

        /// <summary>
        /// Before the notify page is first saved, and while its e-mail box is off.
        /// </summary>
        [Fact]
        public void EmailNotifyIsRefusedWhileEmailIsNotEnabled()
        {
            // Sent through Send rather than Run, since a failed result is expected and Run would
            // assert success.
            Func<EventResult> notify = () => Handlers.Send(new NotifyEvent(NotifyEvent.ApptNew) { ApptId = "none", NotifyType = NotifyType.Email, DestId = "none" });
            // Dropping the collection in the secondary LiteDB file puts the notify page back to
            // never saved.
            using (var store = new LiteDB.LiteDatabase(AppUtil.DBSecFilePath)) store.DropCollection("NotifyCfg");

            // With no saved page the refusal message is the same as with e-mail switched off.
            Assert.Equal(SchedulerResource.Err_EmailNotifyNotEnabled, notify().Msg);

            // Saves a page whose e-mail box is off, the second case.
            new AppMainService().updateNotifyCfg(new NotifyCfg { EmailCfg = new EmailCfg { IsEnabled = false } });
            var result = notify();

            Assert.False(result.Success);
            Assert.Equal(SchedulerResource.Err_EmailNotifyNotEnabled, result.Msg);
        }

        [Fact]
        public void MessagesForAnAccountAreListedAndDeleted()
        {
            // Three copies of one unique text go to this account, to no account and to another
            // account.
            string accountId = Handlers.Unique("acc");
            string content = Handlers.Unique("Backup done");
            var msgs = new MsgService();
            msgs.Info(accountId, null, "System", content);
            msgs.Info(null, null, "System", content);
            msgs.Info(Handlers.Unique("other"), null, "System", content);

            // Filtering by the text keeps messages from other tests out of the count.
            var listed = Handlers.Run<MsgEventResult>(new MsgEvent(MsgEvent.LoadAllByAccountId) { AccountId = accountId }).Msgs.Where(m => m.Content == content).ToList();

            // An account sees its own messages and those with no destination, but not another
            // account's.
            Assert.Equal(2, listed.Count);
            Assert.Contains(listed, m => m.DestId == accountId);
            Assert.Contains(listed, m => m.DestId == null);

            string mine = listed.Single(m => m.DestId == accountId).Id;
            Handlers.Run<MsgEventResult>(new MsgEvent(MsgEvent.DeleteMsgById) { MsgId = mine });
            var left = Handlers.Run<MsgEventResult>(new MsgEvent(MsgEvent.LoadAllByAccountId) { AccountId = accountId }).Msgs.Where(m => m.Content == content);
            // Deleting the account's own copy leaves only the one with no destination.
            Assert.Null(Assert.Single(left).DestId);
        }

        [Fact]
        public void LicenseIsStoredAndLoadedBack()
        {
            // Two keys joined by a comma, stored and read back as one string.
            string license = Handlers.Unique("KEY-") + "," + Handlers.Unique("KEY-");

            Handlers.Run<LicenseEventResult>(new LicenseEvent(LicenseEvent.Update) { LicenseStr = license });

            Assert.Equal(license, Handlers.Run<LicenseEventResult>(new LicenseEvent(LicenseEvent.Load)).LicenseStr);
        }

        [Fact]
        public void AppInfoCountsCustomersAndAppointments()
        {
            // Totals are taken before, as the shared database already holds sample and test data.
            var before = Handlers.Run<AppInfoEventResult>(new AppInfoEvent(AppInfoEvent.GetInfo));
            // One new customer should raise TotalCuts by one.
            Handlers.NewClient(Handlers.Unique("Info"));
            var appt = new Appt { ApptNo = 910001, Status = ApptStatus.New, Fee = 45m, StartTime = new DateTime(2026, 6, 1, 9, 0, 0), EndTime = new DateTime(2026, 6, 1, 10, 0, 0) };
            // Saved straight through the DAO, so the unit of work must be opened here.
            DatabaseFixture.InUnitOfWork(() => new ApptDao().Save(appt));

            var after = Handlers.Run<AppInfoEventResult>(new AppInfoEvent(AppInfoEvent.GetInfo));

            Assert.Equal(before.TotalCuts + 1, after.TotalCuts);
            Assert.Equal(before.TotalAppts + 1, after.TotalAppts);
            // The fee is 45, so the appointment value grows by exactly 45.
            Assert.Equal(before.ApptValue + 45m, after.ApptValue);
        }

        [Fact]
        public void CalendarDayBringsColumnsAppointmentsAndEvents()
        {
            DateTime day = new DateTime(2026, 7, 6);
            // Fetched first only to learn a column id to put the appointment and events under.
            var columns = Handlers.Run<BulkDataEventResult>(new BulkDataEvent(BulkDataEvent.ColumnsAndAppts) { StartDate = day, EndDate = day }).Columns;
            string resourceId = columns.First().Id;
            string clientId = Handlers.NewClient(Handlers.Unique("Cal"));
            // Appointment from 10:00 to 11:00 on 6 July.
            var appt = new Appt { ApptNo = 910002, Status = ApptStatus.New, Fee = 20m, ClientId = clientId, ResourceId = resourceId, StartTime = day.AddHours(10), EndTime = day.AddHours(11) };
            DatabaseFixture.InUnitOfWork(() => new ApptDao().Save(appt));
            var def = new MyEventDef { Name = Handlers.Unique("Break"), BkColor = "#FFFF0000" };
            var defs = Handlers.Run<MyEventEventResult>(new MyEventEvent(MyEventEvent.LoadAllDefs)).Defs;
            Handlers.Run<MyEventEventResult>(new MyEventEvent(MyEventEvent.UpdateAllDefs) { Defs = defs.Concat(new[] { def }).ToList() });
            // Attendees carry the column id, which comes back as the event's ColumnId.
            var evnt = NewCalendarEvent(def, resourceId, day.AddHours(14));
            Handlers.Run<MyEventEventResult>(new MyEventEvent(MyEventEvent.MergeEvent) { Evnt = evnt, Op = "admin" });
            // Same subject as the kind's name but no EventDefId.
            var untyped = NewCalendarEvent(def, resourceId, day.AddHours(16));
            untyped.EventDefId = null;
            Handlers.Run<MyEventEventResult>(new MyEventEvent(MyEventEvent.MergeEvent) { Evnt = untyped, Op = "admin" });
            // Starts 29 June at 8:00, one week before the day asked for.
            var weekly = NewCalendarEvent(def, resourceId, day.AddDays(-7).AddHours(8));
            weekly.Recur = "WEEKLY:1";
            // The range runs to 7 July, so the weekly occurrence on 6 July at 8:00 falls inside
            // it.
            weekly.RangeEnd = weekly.EventRangeEnd = day.AddDays(1);
            Handlers.Run<MyEventEventResult>(new MyEventEvent(MyEventEvent.MergeEvent) { Evnt = weekly, Op = "admin" });

            var result = Handlers.Run<BulkDataEventResult>(new BulkDataEvent(BulkDataEvent.ColumnsAndAppts) { StartDate = day, EndDate = day });

            var item = Assert.Single(result.Appts, a => a.Id == appt.Id);
            Assert.Equal(clientId, item.ClientId);
            Assert.Equal(resourceId, item.ResourceId);
            // Events come back as keyed objects rather than MyEvent, so fields are read by name.
            var parsed = Assert.Single(result.Evnts, e => (string)e["Id"] == evnt.Id);
            Assert.Equal(resourceId, parsed["ColumnId"]);
            Assert.Equal(day.AddHours(14), parsed["StartDate"]);
            Assert.Equal("#FFFF0000", parsed["BkColor"]);
            // An event saved with no kind takes the colour of the kind its subject names.
            Assert.Equal("#FFFF0000", Assert.Single(result.Evnts, e => (string)e["Id"] == untyped.Id)["BkColor"]);
            // A weekly event saved with no range start recurs from the week it starts.
            Assert.Equal(day.AddHours(8), Assert.Single(result.Evnts, e => (string)e["Id"] == weekly.Id)["StartDate"]);
            Assert.Contains(result.Columns, c => c.Id == resourceId);
        }
    }
}
