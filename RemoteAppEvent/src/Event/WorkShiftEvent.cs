/*
 * Carries work-shift operations: create, update, delete, batch remove, finds and searches, and
 * time-span add, update, get and remove. It also names publish toggles and moves and copies across
 * weeks and months. One instance holds the inputs: a WorkShiftDto, a TimeSpanInfoDto and their
 * ids, location, resource, plan and item ids, and a nullable start and end. getSyncEvents lists
 * none of its names.
 */
using RemoteAppEvent.Result;
using RemoteDto;
using System;

namespace RemoteAppEvent.Event
{
    [Serializable]
    public class WorkShiftEvent : BaseEvent<WorkShiftEvent>
    {
        public static string Create = "WorkShiftEvent.Create";
        public static string Update = "WorkShiftEvent.Update";
        public static string DeleteById = "WorkShiftEvent.DeleteById";
        public static string FindById = "WorkShiftEvent.FindById";
        public static string Search = "WorkShiftEvent.Search";
        public static string SearchPagesItems = "WorkShiftEvent.SearchPagesItems";
        public static string Find = "WorkShiftEvent.Find";
        public static string BatchRemove = "WorkShiftEvent.BatchRemove";
        public static string FindFixedWorhHour = "WorkShiftEvent.FindFixedWorhHour";

        public static string AddTimeSpan = "WorkShiftEvent.AddTimeSpan";
        public static string UpdateTimeSpan = "WorkShiftEvent.UpdateTimeSpan";

        public static string GetTimeSpan = "WorkShiftEvent.GetTimeSpan";

        public static string RemoveTimeSpan = "WorkShiftEvent.RemoveTimeSpan";

        public static string FindComplexById = "WorkShiftEvent.FindComplexById";
        public static string PublishItem = "WorkShiftEvent.PublishItem";
        public static string UnPublishItem = "WorkShiftEvent.UnPublishItem";
        public static string MoveToNextMonth = "WorkShiftEvent.MoveToNextMonth";
        public static string MoveToNextWeek = "WorkShiftEvent.MoveToNextWeek";
        public static string CopyToWeek = "WorkShiftEvent.CopyToWeek";
        public static string CopyToMonth = "WorkShiftEvent.CopyToMonth";



        public WorkShiftDto WorkShift { get; set; }
        public string WorkShiftId { get; set; }
        public String LocationId { get; set; }
        public String ResourceId { get; set; }

        /// <summary>
        /// Start and End are nullable, so an unset bound is null rather than DateTime.MinValue.
        /// </summary>
        public System.Nullable<DateTime> Start { get; set; }

        public System.Nullable<DateTime> End { get; set; }
        public String PlanId { get; set; }

        /// <summary>
        /// TimeSpanInfo holds a whole TimeSpanInfoDto, while TimeSpanInfoId is a separate string;
        /// neither is derived from the other here.
        /// </summary>
        public TimeSpanInfoDto TimeSpanInfo { get; set; }
        public string TimeSpanInfoId { get; set; }
        public string ItemId { get; set; }

        /// <summary>
        /// Both constructors only call the base, so no input is set at construction.
        /// </summary>
        public WorkShiftEvent(string eventName) : base(eventName)
        {

        }


        public WorkShiftEvent() : base()
        {

        }

        public override IEventResult FaultResult()
        {
            // Only _name is set, to WorkShiftEventResult.Fault; SuccessResult returns the same
            // type with nothing set.
            return new WorkShiftEventResult() { _name = WorkShiftEventResult.Fault };
        }

        public override IEventResult SuccessResult()
        {
            return new WorkShiftEventResult();
        }

        public override string[] getSyncEvents()
        {
            // Returns an empty array rather than null.
            return new string[] { };
        }
    }
}
