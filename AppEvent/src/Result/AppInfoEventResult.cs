/*
 * Result carrying two integer counts, a decimal value and a list of DbBkItem records back to the
 * caller; the class names itself as its base's type argument.
 */
using System.Collections.Generic;
using AppEvent.Event;
using Dto;

namespace AppEvent.Result {
   [System.Serializable]
   public class AppInfoEventResult : EventResult<AppInfoEventResult> {
      #region Constructor
      public AppInfoEventResult() { }
      public AppInfoEventResult(string eventName) : base(eventName) { }
      #endregion Constructor

      #region Properties
      public int TotalAppts { get; set; }
      public int TotalCuts { get; set; }
      public decimal ApptValue { get; set; }
      public IList<DbBkItem> BkItems { get; set; }
      #endregion Properties
   }
}
