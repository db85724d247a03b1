/*
 * Declares event storage and expansion: MyEvent queries by date range or id, create-or-update and
 * delete, event definitions, and Parse, which turns events plus a definition dictionary into rows
 * over a date range. getParsedEvents returns rows of that same Dictionary<string, object> shape.
 */
using System;
using System.Collections.Generic;

using Dao;
using Dao.Generic;
using Dto;

namespace Service
{
    public interface IMyEventService
    {
        IList<MyEvent> getEvents(DateTime start, DateTime end);

        List<Dictionary<string, object>> getParsedEvents(DateTime start, DateTime end);

        IList<Dictionary<string, object>> getParsedEvents(string evntId, DateTime start, DateTime end);

        void DeleteEventById(string eventId, string op);

        void CreateOrUpdateEvent(MyEvent evnt, string op);

        MyEvent getEventById(string id);

        IList<MyEventDef> getEventDefs();
        void updateEventDefs(List<MyEventDef> defs);

        List<Dictionary<string, object>> Parse(Dictionary<string, MyEventDef> defs, IList<MyEvent> evnts, DateTime startDate, DateTime endDate);
        IList<MyEvent> getAllEvent();
    }
}
