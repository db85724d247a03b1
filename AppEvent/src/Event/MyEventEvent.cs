/*
 * Carries requests on MyEventDef definitions and MyEvent entries. These load or replace all
 * definitions, merge, delete or find an event, list events, find events in a date range, and parse
 * or fetch parsed events. The factories wrap EventResult<MyEventEventResult>'s Fault or Result
 * member in a new MyEventEventResult. getSyncEvents reports none of the names.
 */
using System;
using System.Collections.Generic;
using AppEvent.Result;
using Dto;

namespace AppEvent.Event
{
    [Serializable]
    public class MyEventEvent : BaseEvent<MyEventEvent>
    {
        public static String LoadAllDefs = "MyEventEvent.LoadAllDefs";
        public static String UpdateAllDefs = "MyEventEvent.UpdateAllDefs";
        public static String MergeEvent = "MyEventEvent.MergeEvent";
        public static String DeleteEventById = "MyEventEvent.DeleteEventById";
        public static String FindEventById = "MyEventEvent.FindEventById";

        public static String FindAll = "MyEventEvent.FindAll";
        public static String FindEventsByDate = "MyEventEvent.FindEventsByDate";


        /// <summary>
        /// Defs carries the whole definition list, while Evnt carries a single MyEvent.
        /// </summary>
        public List<MyEventDef> Defs;
        public MyEvent Evnt;

        public string VernderId;
        public string EventId;
        /// <summary>
        /// Non-nullable, so an unset bound holds DateTime.MinValue.
        /// </summary>
        public DateTime StartDate;
        public DateTime EndDate;
        public string EvntId;
        public string VenderId;

        public static String ParseEvnt = "MyEventEvent.ParseEvnt";
        public static String GetParsedEvnt = "MyEventEvent.GetParsedEvnt";

        public MyEventEvent()
        {
        }

        public MyEventEvent(string eventName) : base(eventName)
        {
        }

        public override IEventResult FaultResult()
        {
            return new MyEventEventResult(EventResult<MyEventEventResult>.Fault);
        }

        public override IEventResult SuccessResult()
        {
            return new MyEventEventResult(EventResult<MyEventEventResult>.Result);
        }

        /// <summary>
        /// Builds a new empty array on each call.
        /// </summary>
        public override string[] getSyncEvents()
        {
            return new string[] { };
        }
    }
}
