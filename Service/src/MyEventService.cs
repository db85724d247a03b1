/*
 * Stores calendar events and their definitions in a LiteDB file and turns stored events into flat
 * per-attendee maps for a date window. Each public method opens the database at
 * AppUtil.DBSecFilePath, does its work and closes it in a using block, so no connection is shared
 * between calls. getParsedEvents loads candidate events with getEvents, builds an id-to-definition
 * map from getEventDefs and hands both to Parse. Parse clips each event to the window, repeats
 * weekly-recurring events day by day, and emits one map per attendee with the colour of the
 * event's definition.
 */
using System;
using System.Data;
using System.Collections.Generic;
using LiteDB;
using AppResource;
using Common.Util;
using Dto;
using System.Linq;
using DDay.iCal;
using DDay.iCal.Serialization.iCalendar;
using Common;

namespace Service
{
    public class MyEventService : BaseService, IMyEventService
    {
        /// <summary>
        /// Collection names inside the LiteDB file; events and their definitions live in separate
        /// collections of the same database.
        /// </summary>
        private string MyEventDB = "MyEvent";
        private string MyEventDefDB = "MyEventDef";

        public IList<MyEvent> getEvents(DateTime start, DateTime end)
        {
            using (var db = new LiteDatabase(AppUtil.DBSecFilePath))
            {
                var col = db.GetCollection<MyEvent>(MyEventDB);
                // The list is built while the database is still open, before the using block
                // disposes it. Open-ended events (no EventRangeEnd) match if they start before
                // end, so recurring events whose range never closes are always candidates and
                // Parse does the exact filtering.
                var results = col.Find(x =>
                           // condition - single day
                            ((x.EventRangeStart < end && x.EventRangeEnd == null) ||
                                // condition - multi days
                            (x.EventRangeStart < end && x.EventRangeEnd != null && x.EventRangeEnd > start))).ToList();

                return results;
            }
        }

        public List<Dictionary<string, object>> getParsedEvents(DateTime start, DateTime end)
        {
            var evnts = getEvents(start, end);
            var defs = getEventDefs();
            // Dictionary.Add throws ArgumentException if two stored definitions share an Id.
            Dictionary<string, MyEventDef> defMap = new Dictionary<string, MyEventDef>();
            foreach (var def in defs)
                defMap.Add(def.Id, def);
            return Parse(defMap, evnts, start, end);
        }

        public IList<Dictionary<string, object>> getParsedEvents(string evntId, DateTime start, DateTime end)
        {
            var evnt = getEventById(evntId);
            // An unknown id yields an empty list rather than null.
            if (evnt == null)
                return new List<Dictionary<string, object>>();

            var evnts = new List<MyEvent>();
            evnts.Add(evnt);
            var defs = getEventDefs();
            Dictionary<string, MyEventDef> defMap = new Dictionary<string, MyEventDef>();
            foreach (var def in defs)
                defMap.Add(def.Id, def);
            return Parse(defMap, evnts, start, end);
        }

        public void DeleteEventById(string eventId, string op)
        {
            using (var db = new LiteDatabase(AppUtil.DBSecFilePath))
            {
                var col = db.GetCollection<MyEvent>(MyEventDB);
                var evnt = col.FindById(eventId);
                if (evnt != null) {
                    // Deletion and the log entry happen only when the event exists; an unknown id
                    // is silently ignored.
                    col.Delete(eventId);
                    logger.Log(SchedulerResource.Log_Event_Delete + " [" + evnt.ToString() + "]", op, LogType.Event, eventId);
                }
            }
        }

        public void CreateOrUpdateEvent(MyEvent evnt, string op)
        {
            using (var db = new LiteDatabase(AppUtil.DBSecFilePath))
            {
                var col = db.GetCollection<MyEvent>(MyEventDB);
                // An event whose Id is not yet stored is inserted with CreatedAt; otherwise the
                // whole stored document is replaced with evnt and UpdatedAt is set.
                var old = col.FindById(evnt.Id);
                if (old == null) {
                    evnt.CreatedBy = op;
                    evnt.CreatedAt = DateTime.Now;
                    col.Insert(evnt);
                } else {
                    evnt.CreatedBy = op;
                    evnt.UpdatedAt = DateTime.Now;
                    col.Update(evnt);
                }
                // The log entry is written for both insert and update, using the event's state
                // after the timestamps were set.
                logger.Log(SchedulerResource.Log_Event_CreateUpdate + " [" + evnt.ToString() + "]", op, LogType.Event, evnt.Id);
            }
        }

        public MyEvent getEventById(string id)
        {
            using (var db = new LiteDatabase(AppUtil.DBSecFilePath))
            {
                var col = db.GetCollection<MyEvent>(MyEventDB);
                return col.FindById(id);
            }
        }

        public IList<MyEventDef> getEventDefs()
        {
            using (var db = new LiteDatabase(AppUtil.DBSecFilePath))
            {
                var col = db.GetCollection<MyEventDef>(MyEventDefDB);
                return col.FindAll().ToList();
            }
        }

        public void updateEventDefs(List<MyEventDef> defs)
        {
            using (var db = new LiteDatabase(AppUtil.DBSecFilePath))
            {
                var col = db.GetCollection<MyEventDef>(MyEventDefDB);
                // remove all exists items
                var existings = col.FindAll().ToList();
                foreach (var existing in existings) {
                    col.Delete(existing.Id);
                }
                // add all thing into db
                foreach (var def in defs)
                    col.Insert(def);
            }
        }

        /// <summary>
        /// Returns one map per attendee per occurrence overlapping [startDate, endDate). An event's
        /// own StartFrom–EndAt occurrence is checked first, then recurring copies are generated;
        /// maps carry Id, ColumnId, StartDate, EndDate, Subject, Detail and BkColor.
        /// </summary>
        public List<Dictionary<string, object>> Parse(Dictionary<string, MyEventDef> defs, IList<MyEvent> evnts, DateTime startDate, DateTime endDate)
        {
            var results = new List<Dictionary<string, object>>();
            foreach (var evnt in evnts) {
                // The definition is looked up by EventDefId first; if that is null or unknown, the
                // first definition whose Name equals the event's Subject is used, and with no
                // match the colour falls back to opaque white.
                var def = evnt.EventDefId != null && defs.ContainsKey(evnt.EventDefId) ? defs[evnt.EventDefId] : null;
                if (def == null) {
                    foreach (var ed in defs.Values) {
                        if (ed.Name != null && ed.Name.Equals(evnt.Subject)) {
                            def = ed;
                            break;
                        }
                    }
                }
                var start = evnt.StartFrom;
                var end = evnt.EndAt;
                // Duration is taken from the raw times before any all-day rounding and reused for
                // every recurring copy.
                var mins = end.Subtract(start).TotalMinutes;
                if (evnt.AllDayEvent) {
                    start = start.Date;
                    // All-day events are widened to whole days: StartFrom 3 Mar 14:00 to EndAt 4
                    // Mar 10:00 becomes 3 Mar 00:00 to 5 Mar 00:00.
                    end = end.Date.AddDays(1);
                }
                // Half-open overlap test: an occurrence ending exactly at startDate or starting
                // exactly at endDate is excluded.
                if (!(start >= endDate || end <= startDate)) {
                    if (evnt.Attendees == null)
                        continue;

                    // Attendees is a comma-separated list of column ids; empty pieces such as the
                    // middle one in "a,,b" are skipped.
                    foreach (var colId in evnt.Attendees.Split(new char[]{','})) {
                        if (String.IsNullOrEmpty(colId))
                            continue;

                        var map = new Dictionary<string, object>();
                        map.Add("Id", evnt.Id);
                        map.Add("ColumnId", colId);
                        map.Add("StartDate", start);
                        map.Add("EndDate", end);
                        map.Add("Subject", evnt.Subject);
                        map.Add("Detail", evnt.Details);
                        map.Add("BkColor", def == null ? "#FFFFFFFF" : def.BkColor);

                        results.Add(map);
                    }
                }
                //  recurring event
                if ("NONE".Equals(evnt.Recur))
                    continue;
                
                // A recurring event with no RangeStart ranges from StartFrom's day. If RangeStart
                // falls on the same day as StartFrom, expansion starts the next day, because that
                // day was already emitted above. The time of day comes from StartFrom: StartFrom
                // 3 Mar 09:30 and RangeStart 3 Mar give 4 Mar 09:30.
                start = evnt.RangeStart==null||evnt.RangeStart.Value.Date.Equals(evnt.StartFrom.Date) ? evnt.StartFrom.Date.AddDays(1).AddMinutes(evnt.StartFrom.TimeOfDay.TotalMinutes) : evnt.RangeStart.Value.Date.AddMinutes(evnt.StartFrom.TimeOfDay.TotalMinutes);
                // For all-day events the copies begin at midnight.
                if (evnt.AllDayEvent)
                    start = start.Date;
                var rcount = 0;
                // The loop has no upper bound of its own; it ends when a copy reaches endDate,
                // RangeEnd or RecurCount.
                for (int i = 0; ; i ++) {
                    var st = start.AddDays(i);
                    var ed = st.AddMinutes(mins);
                    if (evnt.AllDayEvent)
                        ed = ed.Date.AddDays(1);
                    if (st >= endDate)
                        break;
                    if (evnt.RangeEnd != null && st >= evnt.RangeEnd)
                        break;
                    if (evnt.RecurCount > 0 && rcount >= evnt.RecurCount)
                        break;
                    // Recur lists the allowed weekdays as digits from DayOfWeekToIndex, so "135"
                    // repeats on Monday, Wednesday and Friday; other days are skipped and not
                    // counted.
                    if (!evnt.Recur.Contains(DayOfWeekToIndex(st.DayOfWeek)+""))
                        continue;
                    // The count includes matching days before startDate, so with RecurCount 3 and
                    // two matching days before the window only one copy can appear in it.
                    rcount++;
                    if (st >= endDate || ed <= startDate)
                        continue;
                    if (evnt.Attendees == null)
                        continue;
                    foreach (var colId in evnt.Attendees.Split(new char[]{','})) {
                        if (String.IsNullOrEmpty(colId))
                            continue;
                        
                        var map = new Dictionary<string, object>();
                        map.Add("Id", evnt.Id);
                        map.Add("ColumnId", colId);
                        map.Add("StartDate", st);
                        map.Add("EndDate", ed);
                        map.Add("Subject", evnt.Subject);
                        map.Add("Detail", evnt.Details);
                        map.Add("BkColor", def == null ? "#FFFFFFFF" : def.BkColor);

                        results.Add(map);
                    }
                }
            }
            return results;
        }

        /// <summary>
        /// Maps a weekday to the digit used in Recur: Sunday 0 through Saturday 6; -1 is returned
        /// only for a value outside the seven named days.
        /// </summary>
        int DayOfWeekToIndex(DayOfWeek dow)
        {
            if (dow.Equals(DayOfWeek.Friday))
                return 5;
            if (dow.Equals(DayOfWeek.Monday))
                return 1;
            if (dow.Equals(DayOfWeek.Saturday))
                return 6;
            if (dow.Equals(DayOfWeek.Sunday))
                return 0;
            if (dow.Equals(DayOfWeek.Thursday))
                return 4;
            if (dow.Equals(DayOfWeek.Tuesday))
                return 2;
            if (dow.Equals(DayOfWeek.Wednesday))
                return 3;
            
            return -1;
        }
        public IList<MyEvent> getAllEvent()
        {
            using (var db = new LiteDatabase(AppUtil.DBSecFilePath))
            {
                var col = db.GetCollection<MyEvent>(MyEventDB);
                // Returns every stored event, most recently updated first.
                return col.FindAll().OrderByDescending(x => x.UpdatedAt).ToList();
            }
        }
    }
}
