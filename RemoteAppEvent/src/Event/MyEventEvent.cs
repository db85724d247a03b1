/*
 * Carries calendar-event operations such as merge, delete, find by id or date and load
 * definitions. The inputs are a MyEventDto, several ids, a start and end date and a time zone.
 * getSyncEvents lists none of its names.
 */
using RemoteAppEvent.Result;
using RemoteDto;
using System;

namespace RemoteAppEvent.Event
{
    [Serializable]
    public class MyEventEvent : BaseEvent<MyEventEvent>
    {
        public static string MergeEvent = "MyEventEvent.MergeEvent";
        public static string DeleteEventById = "MyEventEvent.DeleteEventById";
        public static string FindEventById = "MyEventEvent.FindEventById";
        public static string FindAll = "MyEventEvent.FindAll";

        // use this event in calendar control display
        public static string FindEventsByDate = "MyEventEvent.FindEventsByDate";
        public static string GetParsedEvnt = "MyEventEvent.GetParsedEvnt";
        public static string LoadAllDefs = "MyEventEvent.LoadAllDefs";


        public MyEventDto Evnt { get; set; }

        /// <summary>
        /// VernderId and VenderId are two distinct properties, as are EventId and EvntId below;
        /// setting one of a pair leaves the other null.
        /// </summary>
        public string VernderId { get; set; }

        public string EventId { get; set; }

        /// <summary>
        /// StartDate and EndDate are non-nullable DateTime, so an unset value is DateTime.MinValue,
        /// never null, unlike the nullable dates in InvoiceEvent.
        /// </summary>
        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }

        public string TimeZone { get; set; }

        public string EvntId { get; set; }

        public string VenderId { get; set; }

        public MyEventEvent(string eventName) : base(eventName)
        {

        }

        public MyEventEvent() : base()
        {

        }
        public override IEventResult FaultResult()
        {
            // Only _name is set, to MyEventEventResult.Fault; the success result below is a bare
            // new instance.
            return new MyEventEventResult() { _name = MyEventEventResult.Fault };
        }

        public override IEventResult SuccessResult()
        {
            return new MyEventEventResult();
        }

        public override string[] getSyncEvents()
        {
            //possibly no need local save
            return new string[] { };
        }
    }
}
