/*
 * Request event for the ColumnEvent names below: availability lookups, finds by title or id, paged
 * search, Enable and Disable, Merge, Delete, and reordering with MoveUp and MoveDown. It carries a
 * ResourceInfoDto, ids (Id, SecId, VenderId, ItemIds), two pairs of dates and paging values. Its
 * results are ColumnEventResult objects whose fault form differs only in _name, and the empty sync
 * list makes isAsync true for each name.
 */
using Common;
using RemoteDto;
using System;

namespace RemoteAppEvent.Event
{
    [Serializable]
    public class ColumnEvent : BaseEvent<ColumnEvent>
    {
        public static String FindAvailForAppt = "ColumnEvent.FindAvailForAppt";
        public static String FindAvail = "ColumnEvent.FindAvail";
        public static String FindTitles = "ColumnEvent.FindTitles";
        public static String FindAllByVenderId = "ColumnEvent.FindAllByVenderId";
        public static String FindItemsByIds = "ColumnEvent.FindItemsByIds";
        public static String Find = "ColumnEvent.Find";
        public static String FindComplex = "ColumnEvent.FindComplex";
        public static String SearchPagesItems = "ColumnEvent.SearchPagesItems";
        public static String Enable = "ColumnEvent.Enable";
        public static String Disable = "ColumnEvent.Disable";
        public static String Merge = "ColumnEvent.Merge";
        public static String MoveDown = "ColumnEvent.MoveDown";
        public static String Delete = "ColumnEvent.Delete";
        public static String MoveUp = "ColumnEvent.MoveUp";

        /// <summary>
        /// These four dates are non-nullable, so an unset date arrives as DateTime.MinValue and
        /// cannot be told apart from a real MinValue.
        /// </summary>
        public DateTime ApptStart { get; set; }
        public DateTime ApptEnd { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public string VenderId { get; set; }
        public string ItemIds { get; set; }
        public string Id { get; set; }
        public string SecId { get; set; }
        public ResourceInfoDto Item { get; set; }
        public bool ActiveOnly { get; set; }
        /// <summary>
        /// These are plain properties that default to 0, unlike ApptEvent's 1 and 30, so an event
        /// that skips them sends zeros.
        /// </summary>
        public int PageSize { get; set; }
        public int PageNum { get; set; }
        public ColumnEvent() : base() { }
        public ColumnEvent(string eventName) : base(eventName) { }
        public override IEventResult FaultResult()
        {
            return new RemoteAppEvent.Result.ColumnEventResult() { _name = EventResult<RemoteAppEvent.Result.ColumnEventResult>.Fault };
        }

        public override IEventResult SuccessResult()
        {
            return new RemoteAppEvent.Result.ColumnEventResult();
        }

        public override String[] getSyncEvents()
        {
            return new String[] { };
        }
    }
}
