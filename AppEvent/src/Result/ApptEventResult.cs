/*
 * Result carrying one ApptDto, an item array, a status, two flags and history entries; each field
 * stays at its default (null or false) unless a handler sets it.
 */
using AppEvent.Event;
using Common;
using Dto;

namespace AppEvent.Result {
   [System.Serializable]
   public class ApptEventResult : EventResult<ApptEventResult> {
      #region Constructor
      public ApptEventResult() { }
      public ApptEventResult(string eventName) : base(eventName) { }
      #endregion Constructor

      #region Properties
      public ApptDto Dto { get; set; }
      public ApptItem[] Items { get; set; }
      public ApptStatus Status { get; set; }
      public bool Exist { get; set; }
      public bool FoundApptConflict { get; set; }
      public ApptHistoryItem HistoryItem { get; set; }
      public System.Collections.Generic.IList<ApptHistoryItem> HistoryItems { get; set; }
      #endregion Properties
   }
}
