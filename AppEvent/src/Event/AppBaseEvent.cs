/*
 * Declares the serializable event for the single Prepare name, whose value uses the AppEvent
 * prefix rather than this class's name. It carries an ExpectedDbVersion string and a
 * createSampleData flag. Results come back as AppBaseEventResult, and no name is reported for
 * sync.
 */
using System;
using AppEvent.Result;


namespace AppEvent.Event
{
    [Serializable]
    public class AppBaseEvent : BaseEvent<AppBaseEvent>
    {
        public static String Prepare = "AppEvent.Prepare";
        public string ExpectedDbVersion;
        /// <summary>
        /// Starts false, so sample data stays off unless a sender sets it explicitly.
        /// </summary>
        public bool createSampleData = false;


        public AppBaseEvent()
        {
        }

        public AppBaseEvent(string eventName) : base(eventName)
        {
        }

        public override IEventResult FaultResult()
        {
            return new AppBaseEventResult(EventResult<AppBaseEventResult>.Fault);
        }

        public override IEventResult SuccessResult()
        {
            return new AppBaseEventResult(EventResult<AppBaseEventResult>.Result);
        }

        public override string[] getSyncEvents()
        {
            return new string[0];
        }
    }
}
