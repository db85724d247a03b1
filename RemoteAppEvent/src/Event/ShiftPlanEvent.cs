/*
 * Carries shift-plan operations: create, update, delete, find, paged search, and bulk moves,
 * copies and publish toggles. One instance holds every input: a ShiftPlanDto, plan, item and
 * resource ids, search text, page size and number, a page of strings, a count and an
 * include-applied flag. getSyncEvents lists none of its names.
 */
using RemoteAppEvent.Result;
using RemoteDto;
using System;

namespace RemoteAppEvent.Event
{
    [Serializable]
    public class ShiftPlanEvent : BaseEvent<ShiftPlanEvent>
    {
        public static string Create = "ShiftPlanEvent.Create";
        public static string Update = "ShiftPlanEvent.Update";
        public static string DeleteById = "ShiftPlanEvent.DeleteById";
        public static string FindById = "ShiftPlanEvent.FindById";

        public static string SearchPagesItems = "ShiftPlanEvent.SearchPagesItems";

        public static string FindComplexById = "ShiftPlanEvent.FindComplexById";


        public ShiftPlanDto Item { get; set; }

        /// <summary>
        /// The move and copy names come in week and month variants, with a plain Copy and the
        /// PublishAll and UnPublishAll pair alongside.
        /// </summary>
        public static string MoveToPreMonth = "ShiftPlanEvent.MoveToPreMonth";
        public static string MoveToPreWeek = "ShiftPlanEvent.MoveToPreWeek";
        public static string MoveToNextWeek = "ShiftPlanEvent.MoveToNextWeek";
        public static string MoveToNextMonth = "ShiftPlanEvent.MoveToNextMonth";
        public static string CopyToPreMonth = "ShiftPlanEvent.CopyToPreMonth";
        public static string CopyToPreWeek = "ShiftPlanEvent.CopyToPreWeek";
        public static string Copy = "ShiftPlanEvent.Copy";
        public static string CopyToNextWeek = "ShiftPlanEvent.CopyToNextWeek";
        public static string CopyToNextMonth = "ShiftPlanEvent.CopyToNextMonth";
        public static string PublishAll = "ShiftPlanEvent.PublishAll";
        public static string UnPublishAll = "ShiftPlanEvent.UnPublishAll";
        public bool IncludeApplied { get; set; }
        public string PlanId { get; set; }

        public String SearchStr { get; set; }
        /// <summary>
        /// PageSize and PageNum are ints that default to 0 and are separate from the Page model
        /// below; setting one does not fill the other.
        /// </summary>
        public int PageSize { get; set; }
        public int PageNum { get; set; }
        public string ItemId { get; set; }

        public PagedItemListModel<string> Page { get; set; }



        public string ResourceId { get; set; }
        /// <summary>
        /// Count is an int, so an unset count reads as 0.
        /// </summary>
        public int Count { get; set; }

        public ShiftPlanEvent(string eventName) : base(eventName)
        {

        }

        public ShiftPlanEvent() : base()
        {
        }
        public override IEventResult FaultResult()
        {
            // Only _name is set, to ShiftPlanEventResult.Fault; SuccessResult returns the same
            // type with nothing set.
            return new ShiftPlanEventResult() { _name = ShiftPlanEventResult.Fault };
        }

        public override IEventResult SuccessResult()
        {
            return new ShiftPlanEventResult();
        }

        public override string[] getSyncEvents()
        {
            // Returns an empty array rather than null.
            return new string[] { };
        }
    }
}
